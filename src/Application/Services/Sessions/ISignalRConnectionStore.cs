/*
 * Declares a store where SignalR connections are added with their granted divisions, removed by
 * connection id, and listed read-only.
 */
using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Application.Services.Sessions
{
	public interface ISignalRConnectionStore
	{
		void AddConnection(string connectionId, IEnumerable<string> grantedDivisions);

		void RemoveConnection(string connectionId);

		IReadOnlyList<SignalRConnection> GetAll();
	}
}

using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Application.Services.Sessions
{
	/// <summary>
	/// A connected real-time client and the divisions its caller is granted.
	/// </summary>
	public class SignalRConnection
	{
		public SignalRConnection(string connectionId, IReadOnlyList<string> grantedDivisions)
		{
			ConnectionId = connectionId;
			GrantedDivisions = grantedDivisions;
		}

		public string ConnectionId { get; }

		public IReadOnlyList<string> GrantedDivisions { get; }
	}
}

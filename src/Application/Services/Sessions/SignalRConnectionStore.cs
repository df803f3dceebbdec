/*
 * Keeps the live real-time connections by connection id in a concurrent dictionary; the hubs add
 * them on connect and remove them on disconnect, and GetAll returns a snapshot list.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Ixdalin.Ams.Api.Application.Services.Sessions
{
	/// <inheritdoc cref="ISignalRConnectionStore"/>
	/// <remarks>Thread-safe; one instance serves both hubs.</remarks>
	public class SignalRConnectionStore : ISignalRConnectionStore
	{
		private readonly ConcurrentDictionary<string, SignalRConnection> _connections = new ConcurrentDictionary<string, SignalRConnection>();

		public void AddConnection(string connectionId, IEnumerable<string> grantedDivisions)
		{
			// ToList evaluates the caller's claim values once; a repeated id replaces the old
			// entry.
			_connections[connectionId] = new SignalRConnection(connectionId, grantedDivisions.ToList());
		}

		public void RemoveConnection(string connectionId)
		{
			_connections.TryRemove(connectionId, out _);
		}

		public IReadOnlyList<SignalRConnection> GetAll() => _connections.Values.ToList();
	}
}

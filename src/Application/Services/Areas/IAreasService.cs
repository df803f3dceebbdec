/*
 * Declares area checks on entity ids for a user. One narrows a set of ids to a list, and the other
 * tests a single id and returns a bool.
 */
using Ixdalin.MessageBroker.Contracts.Payloads;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services.Areas
{
	public interface
		IAreasService
	{
		Task<List<string>> FilterAreaIdsAsync(IEnumerable<string> entityIds, UserContext userContext, CancellationToken cancellationToken = default);

		Task<bool> IsAreaIdAsync(string entityId, UserContext userContext, CancellationToken cancellationToken = default);
	}
}

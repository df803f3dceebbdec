/*
 * Declares checks on entity ids for integration entities. One filters a set of ids to a list, and
 * the other tests a single id, where the user context defaults to null.
 */
using Ixdalin.MessageBroker.Contracts.Payloads;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services.Entities
{
	public interface IEntitiesService
	{
		Task<List<string>> FilterIntegrationEntitiesAsync(IEnumerable<string> entityIds, UserContext userContext, CancellationToken cancellationToken = default);

		Task<bool> IsIntegrationEntityAsync(string entityId, UserContext userContext = null, CancellationToken cancellationToken = default);
	}
}

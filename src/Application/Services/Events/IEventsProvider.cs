/*
 * Declares the query contract for access events: a domain query and a user context go in, and a
 * response comes out.
 */
using Ixdalin.Ams.Api.Models.Events;
using Ixdalin.MessageBroker.Contracts.Payloads;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services.Events
{
	public interface IEventsProvider
	{
		Task<AcsEventDomainQueryResponse> QueryAsync(AcsEventDomainQuery query, UserContext userContext, CancellationToken cancellationToken = default);
	}
}

/*
 * Declares the query contract for event types: a domain query and the caller's user context go in,
 * and an event type response comes out.
 */
using Ixdalin.Ams.Api.Models;
using Ixdalin.Ams.Api.Models.Events;
using Ixdalin.MessageBroker.Contracts.Payloads;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services.EventTypes
{
	public interface IEventTypeProvider
	{
		Task<EventTypeDomainQueryResponse> QueryAsync(EventTypeDomainQuery query, UserContext userContext, CancellationToken cancellationToken = default);
	}
}

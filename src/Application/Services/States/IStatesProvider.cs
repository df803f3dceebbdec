/*
 * Declares the query contract for states: a domain query and a user context go in, and a state
 * response comes out.
 */
using Ixdalin.Ams.Api.Models.States;
using Ixdalin.MessageBroker.Contracts.Payloads;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services.States
{
	public interface IStatesProvider
	{
		Task<StateDomainQueryResponse> QueryAsync(StateDomainQuery query, UserContext userContext, CancellationToken cancellationToken = default);
	}
}

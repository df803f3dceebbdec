/*
 * Declares the query contract for state types: a domain query and the caller's user context go in,
 * and a state type response comes out.
 */
using Ixdalin.Ams.Api.Models.States;
using Ixdalin.MessageBroker.Contracts.Payloads;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services.StateTypes
{
	public interface IStateTypeProvider
	{
		Task<StateTypeDomainQueryResponse> QueryAsync(StateTypeDomainQuery query, UserContext userContext, CancellationToken cancellationToken = default);
	}
}

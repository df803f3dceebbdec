/*
 * Declares how a command type query is answered for a given user context, returning a domain query
 * response that callers await.
 */
using Ixdalin.Ams.Api.Models.Commands;
using Ixdalin.MessageBroker.Contracts.Payloads;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services.CommandTypes
{
	public interface ICommandTypesProvider
	{
		Task<CommandTypeDomainQueryResponse> QueryAsync(CommandTypeDomainQuery query, UserContext userContext, CancellationToken cancellationToken = default);
	}
}

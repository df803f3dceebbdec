/*
 * Declares the query contract for credential holders: a domain query and the caller's user context
 * go in, and a domain query response comes out.
 */
using Ixdalin.Ams.Api.Models.Credentials;
using Ixdalin.MessageBroker.Contracts.Payloads;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services.CredentialHolders
{
	public interface ICredentialHoldersProvider
	{
		Task<CredentialHolderDomainQueryResponse> QueryAsync(CredentialHolderDomainQuery query, UserContext userContext, CancellationToken cancellationToken = default);
	}
}

/*
 * Declares the query contract for credentials: a domain query and the caller's user context go in,
 * and a response comes out.
 */
using Ixdalin.Ams.Api.Models.Credentials;
using Ixdalin.MessageBroker.Contracts.Payloads;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services.Credentials
{
	public interface ICredentialsProvider
	{
		Task<CredentialDomainQueryResponse> QueryAsync(CredentialDomainQuery query, UserContext userContext, CancellationToken cancellationToken = default);
	}
}

/*
 * Declares the contract for running an area query on behalf of a user context and returning the
 * matching area response.
 */
using Ixdalin.Ams.Api.Models.Areas;
using Ixdalin.MessageBroker.Contracts.Payloads;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services.Areas
{
	public interface IAreasProvider
	{
		Task<AreaQueryResponse> QueryAsync(AreaDomainQuery query, UserContext userContext, CancellationToken cancellationToken = default);
	}
}

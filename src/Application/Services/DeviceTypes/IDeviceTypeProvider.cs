/*
 * Declares the query contract for device types: a domain query and the caller's user context go
 * in, and a response comes out.
 */
using Ixdalin.Ams.Api.Models.Devices;
using Ixdalin.MessageBroker.Contracts.Payloads;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services.DeviceTypes
{
	public interface IDeviceTypeProvider
	{
		Task<DeviceTypeDomainQueryResponse> QueryAsync(DeviceTypeDomainQuery query, UserContext userContext, CancellationToken cancellationToken = default);
	}
}

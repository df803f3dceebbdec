/*
 * Declares device access for a user in two forms: a query that returns a device query response,
 * and a direct fetch of one Device by its id.
 */
using Ixdalin.Ams.Api.Models.Devices;
using Ixdalin.MessageBroker.Contracts.Payloads;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services.Devices
{
	public interface IDevicesProvider
	{
		Task<DeviceDomainQueryResponse> QueryAsync(DeviceDomainQuery query, UserContext userContext, CancellationToken cancellationToken = default);

		Task<Device> GetDeviceAsync(string deviceId, UserContext userContext, CancellationToken cancellationToken = default);
	}
}

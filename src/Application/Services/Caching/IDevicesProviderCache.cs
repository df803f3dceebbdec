using System;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Ams.Api.Models.Devices;
using Ixdalin.MessageBroker.Contracts.Payloads;

namespace Ixdalin.Ams.Api.Application.Services.Caching
{
	/// <summary>
	/// Device provider that keeps single-device lookups for a while.
	/// </summary>
	public interface IDevicesProviderCache : IDisposable
	{
		Task<DeviceDomainQueryResponse> QueryAsync(DeviceDomainQuery query, UserContext userContext, CancellationToken cancellationToken = default);

		/// <summary>
		/// Fetches one device by id, null when it is not an integration device.
		/// </summary>
		Task<Device> GetDeviceAsync(string deviceId, UserContext userContext, CancellationToken cancellationToken = default);
	}
}

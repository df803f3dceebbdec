/*
 * Decides which entity ids are integration devices by looking each one up through the devices
 * provider cache. An id counts as a device when GetDeviceAsync returns a non-null device.
 * FilterIntegrationDevicesAsync applies that single-id check to a sequence and keeps the ids that
 * pass.
 */
using System;
using Ixdalin.Ams.Api.Application.Services.Caching;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.MessageBroker.Contracts.Payloads;

namespace Ixdalin.Ams.Api.Application.Services.Devices
{
    /// <inheritdoc cref="IDevicesService"/>
    public class DevicesService : IDevicesService
    {
        /// <summary>
        /// Lookups go through the caching provider interface rather than calling the broker-backed
        /// provider directly.
        /// </summary>
        private readonly IDevicesProviderCache _devicesProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicesService"/> class.
        /// </summary>
        public DevicesService(
            IDevicesProviderCache devicesProvider)
        {
            _devicesProvider = devicesProvider ?? throw new ArgumentNullException(nameof(devicesProvider));
        }

        /// <inheritdoc/>
        public async Task<List<string>> FilterIntegrationDevicesAsync(
        IEnumerable<string> entityIds,
        UserContext userContext,
        CancellationToken cancellationToken = default)
        {
            var integrationDevices = new List<string>();
            // A null sequence gives an empty list rather than an exception.
            if (entityIds == null)
            {
                return integrationDevices;
            }

            // Ids are checked one at a time in input order, so the output keeps the input order
            // and any duplicates that pass. For input [a, b, a] where only a is a device, the
            // result is [a, a].
            foreach (var entityId in entityIds)
            {
                var isDevice = await this.IsIntegrationDeviceAsync(entityId, userContext, cancellationToken);
                if (isDevice)
                {
                    integrationDevices.Add(entityId);
                }
            }

            return integrationDevices;
        }

        /// <inheritdoc/>
        public async Task<bool> IsIntegrationDeviceAsync(
    string entityId,
    UserContext userContext,
    CancellationToken cancellationToken = default)
        {
            // Any exception from the lookup, such as an empty id, propagates and stops the filter
            // loop above.
            var device = await _devicesProvider.GetDeviceAsync(entityId, userContext, cancellationToken);
            return device != null;
        }
    }
}

/*
 * Fetches devices over the message broker for two callers: QueryAsync runs a filtered, paged
 * query, and GetDeviceAsync looks up a single device by id. Both build a DevicesRequest with the
 * fixed domain id "ACE" and the only-integration flag set to true. Both then go through
 * QueryDevicesAsync, which sends the request, maps the IDevicesResponse to a
 * DeviceDomainQueryResponse, and logs and rethrows any failure. GetDeviceAsync returns the first
 * mapped device, or null when none came back.
 */
using System;
using System.Linq;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.MessageBroker.Contracts.RequestResponse.Devices;
using MassTransit;
using Microsoft.Extensions.Logging;
using AutoMapper;
using Ixdalin.Ams.Api.Models.Devices;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services.Devices
{
    /// <inheritdoc cref="IDevicesProvider" />
    public class DevicesProvider : IDevicesProvider
    {
        /// <summary>
        /// The constructor checks each injected dependency for null; all three fields are used only
        /// by QueryDevicesAsync.
        /// </summary>
        private readonly ILogger<DevicesProvider> _logger;
        private readonly IRequestClient<IDevicesRequest> _requestClient;
        private readonly IMapper _mapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicesProvider"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="requestClient">The message broker integration request client.</param>
        public DevicesProvider(
            ILogger<DevicesProvider> logger,
            IRequestClient<IDevicesRequest> requestClient,
            IMapper mapper)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _requestClient = requestClient ?? throw new ArgumentNullException(nameof(requestClient));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        /// <inheritdoc/>
        public Task<DeviceDomainQueryResponse> QueryAsync(
            DeviceDomainQuery query,
            UserContext userContext,
            CancellationToken cancellationToken = default)
        {
            // QueryAsync is not async, so these checks throw directly to the caller instead of
            // through the returned task.
            if (query == null)
            {
                throw new ArgumentNullException(nameof(query));
            }

            if (userContext == null)
            {
                throw new ArgumentNullException(nameof(userContext));
            }

            // Request construction happens outside any try block here, so an exception from the
            // DevicesRequest constructor is not logged.
            var pagingRequest = new PagingRequest(query.Cursor, query.Limit);

            // Arguments follow the constructor order: device id, domain id, name, device type id,
            // user context, paging, and the only-integration flag set to true.
            var devicesRequest = new DevicesRequest(
                query.DeviceId,
                "ACE",
                query.Name,
                query.DeviceTypeId,
                userContext,
                pagingRequest,
                true);
            // Entities can be of device type, so only integration devices are fetched.

            return QueryDevicesAsync(devicesRequest, cancellationToken);
        }

        /// <inheritdoc/>
        public async Task<Device?> GetDeviceAsync(
            string deviceId,
            UserContext userContext,
            CancellationToken cancellationToken = default)
        {
            // An empty id is rejected with ArgumentNullException just like a null one. The user
            // context is not checked here and is passed on as given.
            if (string.IsNullOrEmpty(deviceId))
            {
                throw new ArgumentNullException(nameof(deviceId));
            }

            // Only the device id is filtered on: name, device type and paging are all null.
            var deviceRequest = new DevicesRequest(
                deviceId,
                "ACE",
                null,
                null,
                userContext,
                null,
                true);
            // Reuses the same send, map and log path as QueryAsync, so a broker failure is logged
            // and rethrown from this call too.
            var deviceDomainQueryResponse = await QueryDevicesAsync(deviceRequest, cancellationToken);

            // An empty Devices collection yields null; if several devices match the id, the first
            // in the reply wins.
            return deviceDomainQueryResponse.Devices.FirstOrDefault();
        }

        /// <summary>
        /// Shared by both public methods; it is the only place that contacts the broker and logs
        /// failures for this provider.
        /// </summary>
        private async Task<DeviceDomainQueryResponse> QueryDevicesAsync(
            DevicesRequest request,
            CancellationToken cancellationToken)
        {
            try
            {
                var response = await _requestClient.GetResponse<IDevicesResponse>(
                    request,
                    cancellationToken);
                return _mapper.Map<IDevicesResponse, DeviceDomainQueryResponse>(response.Message);
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Failed to request devices.");

                throw;
            }
        }

        /// <summary>
        /// Service Bus DevicesRequest <see cref="IDevicesRequest" />
        /// </summary>
        private class DevicesRequest : IDevicesRequest
        {
            /// <summary>
            /// initializes instance of <see cref="DevicesRequest"/>.
            /// </summary>
            /// <param name="deviceTypeId">Device type id.</param>
            /// <param name="domainId">Integration id.</param>
            /// <param name="id">Device id.</param>
            /// <param name="userContext">User context.</param>
            /// <param name="pagingRequest">Paging request.</param>
            /// <param name="onlyIntegration">Only integration devices.</param>
            public DevicesRequest(
                string? id,
                string domainId,
                string? deviceName,
                string? deviceTypeId,
                UserContext? userContext,
                PagingRequest? pagingRequest,
                bool? onlyIntegration)
            {
                // Every current caller passes the non-empty constant "ACE", so this check throws
                // only if a call site passes an empty domain id.
                if (string.IsNullOrEmpty(domainId))
                {
                    throw new ArgumentNullException(nameof(domainId));
                }

                DeviceId = id;
                DomainId = domainId;
                DeviceName = deviceName;
                DeviceTypeId = deviceTypeId;
                // User context, paging and the flag are all nullable in this payload and stored as
                // given, unlike the other request types.
                UserContext = userContext;
                PagingRequest = pagingRequest;
                OnlyIntegration = onlyIntegration;
            }

            public string? DeviceId { get; }

            public string? DeviceName { get; }

            public string? DeviceTypeId { get; }

            public PagingRequest? PagingRequest { get; }

            public UserContext? UserContext { get; }

            public string DomainId { get; }

            public bool? OnlyIntegration { get; }
        }
    }
}

/*
 * Queries access-control events over the message broker. When the query names a device, QueryAsync
 * first asks the devices service whether it is an integration device and returns an empty response
 * if it is not. Otherwise it packs the device, credential, time-range, user-context and paging
 * filters into an EventsIntegrationRequest, sends it through a MassTransit request client, and
 * maps the IEventsResponse message with AutoMapper. Failures inside the try block, including the
 * device check, are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Ixdalin.Ams.Api.Models.Events;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.MessageBroker.Contracts.RequestResponse.Events;
using MassTransit;
using Microsoft.Extensions.Logging;
using Ixdalin.Ams.Api.Application.Services.Devices;

namespace Ixdalin.Ams.Api.Application.Services.Events
{
    /// <inheritdoc cref="IEventsProvider" />
    public class EventsProvider : IEventsProvider
    {
        private readonly ILogger<EventsProvider> _logger;
        private readonly IRequestClient<IEventsIntegrationRequest> _requestClient;
        /// <summary>
        /// Used only to check a requested device id before any event request is sent.
        /// </summary>
        private readonly IDevicesService _devicesService;
        private readonly IMapper _mapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventsProvider" /> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="requestClient">The message broker integration request client.</param>
        /// <param name="devicesService">Entities Service.</param>
        /// <param name="mapper">Rest api payload mapper.</param>
        public EventsProvider(
            ILogger<EventsProvider> logger,
            IRequestClient<IEventsIntegrationRequest> requestClient,
            IDevicesService devicesService,
            IMapper mapper)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _requestClient = requestClient ?? throw new ArgumentNullException(nameof(requestClient));
            _devicesService = devicesService ?? throw new ArgumentNullException(nameof(devicesService));

            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        /// <inheritdoc/>
        public async Task<AcsEventDomainQueryResponse> QueryAsync(
            AcsEventDomainQuery query,
            UserContext userContext,
            CancellationToken cancellationToken = default)
        {
            // Null arguments throw before the try block and are not logged.
            if (query == null)
            {
                throw new ArgumentNullException(nameof(query));
            }

            if (userContext == null)
            {
                throw new ArgumentNullException(nameof(userContext));
            }

            try
            {
                // DeviceId stays empty if not passed. Pass integration device Ids only.
                if (!string.IsNullOrEmpty(query.DeviceId))
                {
                    // This lookup sits inside the try block, so a failure here is logged under the
                    // events error message and rethrown.
                    var isDevice = await _devicesService.IsIntegrationDeviceAsync(query.DeviceId, userContext, cancellationToken);
                    if (!isDevice)
                    {
                        // A device that is not an integration device short-circuits the call: no
                        // event request is sent, and a fresh, default AcsEventDomainQueryResponse
                        // is returned.
                        return new AcsEventDomainQueryResponse();
                    }
                }

                // Paging is copied from the query without defaults or bounds.
                var pagingRequest = new PagingRequest(query.Cursor, query.Limit);

                // A device id "d1" becomes the list ["d1"]; a null or empty id becomes null, which
                // the constructor below turns into an empty list.
                var eventsIntegrationRequest = new EventsIntegrationRequest(
                    string.IsNullOrEmpty(query.DeviceId) ? null : new List<string> { query.DeviceId },
                    query.CredentialHolderId,
                    query.CredentialId,
                    query.CreatedFrom,
                    query.CreatedUntil,
                    userContext,
                    pagingRequest);

                // The cancellation token is handed to the request client while it waits for the
                // IEventsResponse.
                var response = await _requestClient.GetResponse<IEventsResponse>(
                    eventsIntegrationRequest,
                    cancellationToken);
                // Only the reply's message body is mapped to the returned domain response.
                return _mapper.Map<IEventsResponse, AcsEventDomainQueryResponse>(response.Message);
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Failed to request events.");

                throw;
            }
        }

        private class EventsIntegrationRequest : IEventsIntegrationRequest
        {
            public EventsIntegrationRequest(
                List<string>? deviceIds,
                string? credentialHolderId,
                string? credentialId,
                DateTimeOffset? createdFrom,
                DateTimeOffset? createdUntil,
                UserContext userContext,
                PagingRequest? pagingRequest)
            {
                // DeviceId is never null on the payload: a null list is replaced with a new empty
                // list.
                DeviceId = deviceIds ?? new List<string>();
                CredentialHolderId = credentialHolderId;
                CredentialId = credentialId;
                CreatedFrom = createdFrom;
                CreatedUntil = createdUntil;
                // The user context is checked again here, although QueryAsync has already rejected
                // null.
                UserContext = userContext ?? throw new ArgumentNullException(nameof(userContext));
                PagingRequest = pagingRequest;
            }

            public List<string> DeviceId { get; }

            public string? CredentialHolderId { get; }

            public string? CredentialId { get; }

            public DateTimeOffset? CreatedFrom { get; }

            public DateTimeOffset? CreatedUntil { get; }

            public PagingRequest? PagingRequest { get; }

            public UserContext UserContext { get; }
        }
    }
}

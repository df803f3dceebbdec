/*
 * Queries device types over the message broker. QueryAsync checks its arguments, then builds a
 * DeviceTypesRequest from the query filters, a fixed domain id, the user context and cursor/limit
 * paging. It sends the request through a MassTransit request client and maps the
 * IDeviceTypesResponse message to a DeviceTypeDomainQueryResponse with AutoMapper. Errors raised
 * inside the try block are logged and rethrown unchanged.
 */
using System;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.MessageBroker.Contracts.RequestResponse.DeviceTypes;
using MassTransit;
using Microsoft.Extensions.Logging;
using AutoMapper;
using Ixdalin.Ams.Api.Models.Devices;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services.DeviceTypes
{
    /// <inheritdoc cref="IDeviceTypeProvider" />
    public class DeviceTypeProvider : IDeviceTypeProvider
    {
        /// <summary>
        /// The constructor checks each injected dependency for null, so QueryAsync uses these
        /// fields without further checks.
        /// </summary>
        private readonly ILogger<DeviceTypeProvider> _logger;
        private readonly IRequestClient<IDeviceTypesRequest> _requestClient;
        private readonly IMapper _mapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceTypeProvider"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="requestClient">The message broker integration request client.</param>
        public DeviceTypeProvider(
            ILogger<DeviceTypeProvider> logger,
            IRequestClient<IDeviceTypesRequest> requestClient,
            IMapper mapper)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _requestClient = requestClient ?? throw new ArgumentNullException(nameof(requestClient));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        /// <inheritdoc/>
        public async Task<DeviceTypeDomainQueryResponse> QueryAsync(
            DeviceTypeDomainQuery query,
            UserContext userContext,
            CancellationToken cancellationToken = default)
        {
            // These checks run before the try block, so null arguments surface as
            // ArgumentNullException and are not logged as request failures.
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
                // Paging is taken straight from the query; a null cursor or limit is passed on as
                // it is.
                var pagingRequest = new PagingRequest(query.Cursor, query.Limit);

                // The domain id is the fixed string "ACE" rather than a value from the query, so
                // every request from this provider targets the same domain.
                var deviceTypesRequest = new DeviceTypesRequest(
                    query.DeviceTypeId,
                    "ACE",
                    query.DeviceFamily,
                    query.Tag,
                    userContext,
                    pagingRequest);
                // The request client waits for an IDeviceTypesResponse; the caller's cancellation
                // token is handed to it.
                var response = await _requestClient.GetResponse<IDeviceTypesResponse>(
                    deviceTypesRequest,
                    cancellationToken);
                // AutoMapper converts only the message body into the domain response returned to
                // the caller.
                return _mapper.Map<IDeviceTypesResponse, DeviceTypeDomainQueryResponse>(response.Message);
            }
            catch (Exception exception)
            {
                // A constructor failure, a broker error or a mapping error all land here; each is
                // logged with the same text and then rethrown as the original exception.
                _logger.LogError(exception, "Failed to request device types.");

                throw;
            }
        }

        /// <summary>
        /// Immutable contract payload for one device-type query. Its domain id must be non-empty
        /// and its user context non-null, while every filter may be null.
        /// </summary>
        private class DeviceTypesRequest : IDeviceTypesRequest
        {
            public DeviceTypesRequest(
                string? deviceTypeId,
                string domainId,
                string? deviceFamily,
                string? tag,
                UserContext userContext,
                PagingRequest? pagingRequest)
            {
                // An empty domain id is rejected with ArgumentNullException, the same exception
                // type as a null one.
                if (string.IsNullOrEmpty(domainId))
                {
                    throw new ArgumentNullException(nameof(domainId));
                }

                DeviceTypeId = deviceTypeId;
                DomainId = domainId;
                DeviceFamily = deviceFamily;
                Tag = tag;
                // A null user context throws here as well, although QueryAsync has already
                // rejected that case.
                UserContext = userContext ?? throw new ArgumentNullException(nameof(userContext));
                PagingRequest = pagingRequest;
            }

            public string? DeviceTypeId { get; }

            public string? DeviceFamily { get; }

            public string? Tag { get; }

            public UserContext UserContext { get; }

            public PagingRequest? PagingRequest { get; }

            public string DomainId { get; }
        }
    }
}

/*
 * Queries event types over the message broker. QueryAsync checks the query, then builds an
 * EventTypesRequest from its filters, the fixed domain id "ACE", the user context and cursor/limit
 * paging. It sends the request through a MassTransit request client and maps the
 * IEventTypesResponse message to an EventTypeDomainQueryResponse with AutoMapper. Exceptions
 * raised inside the try block are logged and rethrown unchanged.
 */
using System;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.MessageBroker.Contracts.RequestResponse.EventTypes;
using MassTransit;
using Microsoft.Extensions.Logging;
using AutoMapper;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Ams.Api.Models.Events;

namespace Ixdalin.Ams.Api.Application.Services.EventTypes
{
    /// <inheritdoc cref="IEventTypeProvider" />
    public class EventTypeProvider : IEventTypeProvider
    {
        /// <summary>
        /// All three dependencies are null-checked in the constructor and then read only by
        /// QueryAsync.
        /// </summary>
        private readonly ILogger<EventTypeProvider> _logger;
        private readonly IRequestClient<IEventTypesRequest> _requestClient;
        private readonly IMapper _mapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventTypeProvider"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="requestClient">The message broker integration request client.</param>
        public EventTypeProvider(
            ILogger<EventTypeProvider> logger,
            IRequestClient<IEventTypesRequest> requestClient,
            IMapper mapper)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _requestClient = requestClient ?? throw new ArgumentNullException(nameof(requestClient));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        /// <inheritdoc/>
        public async Task<EventTypeDomainQueryResponse> QueryAsync(
            EventTypeDomainQuery query,
            UserContext userContext,
            CancellationToken cancellationToken = default)
        {
            // Only the query is validated; the user context is forwarded as given, and
            // EventTypesRequest stores it without a check as well.
            if (query == null)
            {
                throw new ArgumentNullException(nameof(query));
            }

            try
            {
                // Cursor and limit pass through unchanged; paging rules are not enforced in this
                // method.
                var pagingRequest = new PagingRequest(query.Cursor, query.Limit);
                // Filter order is event type id, domain id, name, category, tag; the domain id is
                // the fixed string "ACE", not a value from the query.
                var eventTypesRequest = new EventTypesRequest(
                    query.EventTypeId,
                    "ACE",
                    query.Name,
                    query.Category,
                    query.Tag,
                    userContext,
                    pagingRequest);
                // The caller's cancellation token is handed to the request client while it awaits
                // the typed reply.
                var response = await _requestClient.GetResponse<IEventTypesResponse>(
                    eventTypesRequest,
                    cancellationToken);
                // Only the message body is mapped into the returned domain response.
                return _mapper.Map<IEventTypesResponse, EventTypeDomainQueryResponse>(response.Message);
            }
            catch (Exception exception)
            {
                // A constructor, broker or mapping failure is logged with the same text and
                // rethrown as the original exception.
                _logger.LogError(exception, "Failed to request event types.");

                throw;
            }
        }

        private class EventTypesRequest : IEventTypesRequest
        {
            public EventTypesRequest(
                string? eventTypeId,
                string domainId,
                string? name,
                string? category,
                string? tag,
                UserContext userContext,
                PagingRequest? pagingRequest)
            {
                // An empty or null domain id throws ArgumentNullException.
                if (string.IsNullOrEmpty(domainId))
                {
                    throw new ArgumentNullException(nameof(domainId));
                }

                EventTypeId = eventTypeId;
                DomainId = domainId;
                Name = name;
                Category = category;
                Tag = tag;
                UserContext = userContext;
                PagingRequest = pagingRequest;
            }

            public string? EventTypeId { get; }

            public string? Name { get; }

            public string? Category { get; }

            public string? Tag { get; }

            public UserContext UserContext { get; }

            public PagingRequest? PagingRequest { get; }

            public string DomainId { get; }
        }
    }
}

/*
 * Answers a state query by first narrowing the given entity ids to integration entities through
 * the entities service. It then sends the remaining ids, the state type ids and the paging over
 * the bus and maps the reply to the domain answer. A query without entity ids skips the narrowing
 * and asks without an entity filter. Any failure, including one from the entities service, is
 * logged once and rethrown.
 */
using System;
using AutoMapper;
using Ixdalin.Ams.Api.Application.Services.Entities;
using Ixdalin.Ams.Api.Models;
using Ixdalin.Ams.Api.Models.States;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.MessageBroker.Contracts.RequestResponse.States;
using MassTransit;
using Microsoft.Extensions.Logging;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services.States
{
    /// <inheritdoc cref="IStatesProvider" />
    public class StatesProvider : IStatesProvider
    {
        private readonly ILogger<StatesProvider> _logger;
        private readonly IRequestClient<IStatesRequest> _requestClient;
        private readonly IEntitiesService _entitiesService;
        private readonly IMapper _mapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="StatesProvider"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="requestClient">The message broker integration request client.</param>
        /// <param name="entitiesService">Entities Service.</param>
        /// <param name="mapper">Rest api payload mapper.</param>
        public StatesProvider(
            ILogger<StatesProvider> logger,
            IRequestClient<IStatesRequest> requestClient,
            IEntitiesService entitiesService,
            IMapper mapper)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _requestClient = requestClient ?? throw new ArgumentNullException(nameof(requestClient));
            _entitiesService = entitiesService ?? throw new ArgumentNullException(nameof(entitiesService));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        /// <inheritdoc/>
        public async Task<StateDomainQueryResponse> QueryAsync(
            StateDomainQuery query,
            UserContext userContext,
            CancellationToken cancellationToken = default)
        {
            // Outside the try, so this throw is not logged.
            if (query == null)
            {
                throw new ArgumentNullException(nameof(query));
            }

            try
            {
                var entityIds = query.EntityIds;
                // Only integration entities are asked for; when none of the given ids is one, the
                // answer is empty, as for events of a non-integration device.
                if (entityIds?.Count > 0)
                {
                    // Example: given ids "a" and "b", where only "b" is an integration entity, the
                    // list becomes just "b", and the request asks for the states of "b" alone.
                    entityIds = await _entitiesService.FilterIntegrationEntitiesAsync(entityIds, userContext, cancellationToken);
                    if (entityIds.Count == 0)
                    {
                        // Returned without any bus call; nothing is set on the new answer, so the
                        // caller sees its defaults.
                        return new StateDomainQueryResponse();
                    }
                }

                // StateTypeIds passes through as given; from a REST query it is either null or a
                // list with one type id, as AmsProfile maps it.
                var statesRequest = new StatesRequest
                {
                    EntityIds = entityIds,
                    StateTypeIds = query.StateTypeIds,
                    UserContext = userContext,
                    PagingRequest = new PagingRequest(query.Cursor, query.Limit)
                };
                var response = await _requestClient.GetResponse<IStatesResponse>(
                    statesRequest,
                    cancellationToken);
                // The profile lifts NextCursor from the reply's PagingResponse.
                return _mapper.Map<IStatesResponse, StateDomainQueryResponse>(response.Message);
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Failed to request states.");

                // A bare throw keeps the original exception and its stack trace.
                throw;
            }
        }
    }
}

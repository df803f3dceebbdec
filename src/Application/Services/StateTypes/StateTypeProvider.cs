/*
 * Turns a state type query into a bus request that carries the caller's context and paging, waits
 * for the reply through a MassTransit request client, and maps it with AutoMapper into the domain
 * answer, whose NextCursor comes from the reply's paging. Any failure is logged and rethrown
 * unchanged.
 */
using System;
using AutoMapper;
using Ixdalin.Ams.Api.Models.States;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.MessageBroker.Contracts.RequestResponse.StateTypes;
using MassTransit;
using Microsoft.Extensions.Logging;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services.StateTypes
{
    /// <inheritdoc cref="IStateTypeProvider" />
    public class StateTypeProvider : IStateTypeProvider
    {
        private readonly ILogger<StateTypeProvider> _logger;
        private readonly IRequestClient<IStateTypesRequest> _requestClient;
        private readonly IMapper _mapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="StateTypeProvider"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="requestClient">The message broker integration request client.</param>
        /// <param name="mapper">Rest api payload mapper.</param>
        public StateTypeProvider(
            ILogger<StateTypeProvider> logger,
            IRequestClient<IStateTypesRequest> requestClient,
            IMapper mapper)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _requestClient = requestClient ?? throw new ArgumentNullException(nameof(requestClient));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        /// <inheritdoc/>
        public async Task<StateTypeDomainQueryResponse> QueryAsync(
            StateTypeDomainQuery query,
            UserContext userContext,
            CancellationToken cancellationToken = default)
        {
            // Checked before the try, so a null query throws without being logged.
            if (query == null)
            {
                throw new ArgumentNullException(nameof(query));
            }

            try
            {
                // Filters are passed as they stand, and null ones are sent as null. The cursor
                // from a previous answer and the limit travel together in one PagingRequest.
                // UserContext may be null, as it is when the state type cache loads.
                var stateTypesRequest = new StateTypesRequest
                {
                    Id = query.Id,
                    Name = query.Name,
                    Category = query.Category,
                    Tag = query.Tag,
                    UserContext = userContext,
                    PagingRequest = new PagingRequest(query.Cursor, query.Limit)
                };
                // The client throws when the reply is a fault, when it does not arrive in time, or
                // on cancellation; each of these lands in the catch below.
                var response = await _requestClient.GetResponse<IStateTypesResponse>(
                    stateTypesRequest,
                    cancellationToken);
                return _mapper.Map<IStateTypesResponse, StateTypeDomainQueryResponse>(response.Message);
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Failed to request state types.");

                // A bare throw keeps the original exception and its stack trace for the caller.
                throw;
            }
        }
    }
}

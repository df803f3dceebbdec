/*
 * Receives entity state-change messages from the bus and forwards them as State objects to
 * state-hub clients. A change is dropped when the cached provider does not know its state type, or
 * when its entity is not an integration entity. A stored connection receives the state only if its
 * granted divisions include the entity's division, compared case-insensitively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixdalin.Ams.Api.Application.Services.Entities;
using Ixdalin.Ams.Api.Application.Services.StateTypes;
using Ixdalin.Ams.Api.Hubs;
using Ixdalin.Ams.Api.Models.States;
using MassTransit;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using Ixdalin.Ams.Api.Application.Services.Sessions;
using Ixdalin.MessageBroker.Contracts.Facts.States;
using State = Ixdalin.Ams.Api.Models.States.State;


namespace Ixdalin.Ams.Api.Consumers
{
    public class StateConsumer :
        IConsumer<IEntityStateChangedFact>
    {
        private readonly ILogger<StateConsumer> _logger;
        private readonly ICachedStateTypeProvider _stateTypeProvider;
        private readonly IEntitiesService _entitiesService;
        private readonly IHubContext<StateHub> _hubContext;
        private readonly ISignalRConnectionStore _connectionStore;

        public StateConsumer(
            ILogger<StateConsumer> logger,
            ICachedStateTypeProvider stateTypeProvider,
            IEntitiesService entitiesService,
            IHubContext<StateHub> hubContext,
            ISignalRConnectionStore connectionStore)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _stateTypeProvider = stateTypeProvider ?? throw new ArgumentNullException(nameof(stateTypeProvider));
            _entitiesService = entitiesService ?? throw new ArgumentNullException(nameof(entitiesService));
            _hubContext = hubContext ?? throw new ArgumentNullException(nameof(hubContext));
            _connectionStore = connectionStore ?? throw new ArgumentNullException(nameof(connectionStore));
        }

        public async Task Consume(ConsumeContext<IEntityStateChangedFact> context)
        {
            if (context?.Message == null)
            {
                return;
            }

            await HandleMessageAsync(context.Message);
        }

        private async Task HandleMessageAsync(IEntityStateChangedFact message)
        {
            // Consume checks only the message itself, so StateValue and Entity must be present or
            // these reads throw; an unknown type always drops the message, with no skip-on-failure
            // path.
            StateType stateType = await _stateTypeProvider.GetAsync(message.StateValue.TypeId).ConfigureAwait(false);

            if (stateType == null)
            {
                _logger.LogInformation("Received unknown state type '{TypeId}' with value '{Value}'", message.StateValue.TypeId, message.StateValue.Value);
                return;
            }

            // The integration check uses the entity id, which is the same value later sent as
            // SourceId.
            bool isIntegrationEntity = await _entitiesService.IsIntegrationEntityAsync(message.Entity.EntityId).ConfigureAwait(false);

            if (!isIntegrationEntity)
            {
                _logger.LogInformation("Received state change '{TypeId}' with value '{Value}' for non-integration entity", message.StateValue.TypeId, message.StateValue.Value);
                return;
            }

            // Only four fields are copied; the entity's division is used for filtering below but
            // is not sent.
            var state = new State
            {
                SourceId = message.Entity.EntityId,
                TypeId = message.StateValue.TypeId,
                Value = message.StateValue.Value,
                LastUpdated = message.StateValue.LastUpdated
            };

            IReadOnlyList<SignalRConnection> connections = _connectionStore.GetAll();

            foreach (var connection in connections)
            {
                // For example, a connection granted "north" receives a change in division "NORTH",
                // while a connection with no granted divisions receives nothing.
                if (connection.GrantedDivisions.Contains(message.Entity.EntityDivisionId, StringComparer.InvariantCultureIgnoreCase))
                {
                    // Sends run one at a time and are awaited, and the client method is named
                    // OnStateChanged.
                    await _hubContext.Clients
                        .Client(connection.ConnectionId)
                        .SendAsync("OnStateChanged", state);
                }
            }
        }
    }
}

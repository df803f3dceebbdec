/*
 * Receives event-created messages from the bus and pushes each qualifying event to connected
 * event-hub clients. An event is dropped when it is missing, when it comes from a domain other
 * than ACE, when its type is unknown, or when it names a device that is not an integration device.
 * The device check is skipped when DeviceId is empty. For each stored connection the event is
 * mapped against that connection's granted divisions, and only non-null results are sent.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixdalin.Ams.Api.Hubs;
using Ixdalin.Ams.Api.Models.Events;
using MassTransit;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using Ixdalin.MessageBroker.Contracts.Facts.Events;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.Ams.Api.Application.Services.Devices;
using Ixdalin.Ams.Api.Application.Services.Events;
using Ixdalin.Ams.Api.Application.Services.EventTypes;
using Ixdalin.Ams.Api.Application.Services.Sessions;

namespace Ixdalin.Ams.Api.Consumers
{
    public class AmsEventConsumer : IConsumer<IEventCreatedFact>
    {
        private readonly ILogger<AmsEventConsumer> _logger;
        private readonly IAcsEventMapper _acsEventMapper;
        private readonly ICachedEventTypeProvider _eventTypeProvider;
        private readonly IDevicesService _devicesService;
        private readonly IHubContext<EventHub> _hubContext;
        private readonly ISignalRConnectionStore _connectionStore;

        public AmsEventConsumer(
            ILogger<AmsEventConsumer> logger,
            IAcsEventMapper acsEventMapper,
            ICachedEventTypeProvider eventTypeProvider,
            IDevicesService devicesService,
            IHubContext<EventHub> hubContext,
            ISignalRConnectionStore connectionStore)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _acsEventMapper = acsEventMapper ?? throw new ArgumentNullException(nameof(acsEventMapper));
            _eventTypeProvider = eventTypeProvider ?? throw new ArgumentNullException(nameof(eventTypeProvider));
            _devicesService = devicesService ?? throw new ArgumentNullException(nameof(devicesService));
            _hubContext = hubContext ?? throw new ArgumentNullException(nameof(hubContext));
            _connectionStore = connectionStore ?? throw new ArgumentNullException(nameof(connectionStore));
        }

        public async Task Consume(ConsumeContext<IEventCreatedFact> context)
        {
            if (context?.Message?.Event == null)
            {
                return;
            }

            AmsEvent amsEvent = context.Message.Event;

            /* Discard device events that are not sent by the Access Control System. */
            if (amsEvent.DomainId != "ACE")
            {
                return;
            }

            // The type check runs only when the cached provider initializes; if initialization
            // fails, the event is still forwarded with a warning instead of being dropped.
            if (await _eventTypeProvider.InitializeAsync())
            {
                EventType eventType = _eventTypeProvider.Get(amsEvent.EventTypeId);
                if (eventType == null)
                {
                    return;
                }
            }
            else
            {
                _logger.LogWarning("Event type check skipped, provider failed to initialize");
            }

            if (!string.IsNullOrEmpty(amsEvent.DeviceId))
            {
                // This lookup is awaited before any send, so a slow device service delays delivery
                // to every client.
                bool isIntegrationDevice = await _devicesService.IsIntegrationDeviceAsync(amsEvent.DeviceId);

                if (!isIntegrationDevice)
                {
                    _logger.LogInformation("Received event'{TypeId}' for non-integration device '{DeviceId}'", amsEvent.EventTypeId, amsEvent.DeviceId);
                    return;
                }
            }

            // Sends are awaited one after another, so delivery follows the store's list order, and
            // an exception from one send ends the loop for the remaining connections.
            IReadOnlyList<SignalRConnection> connections = _connectionStore.GetAll();

            foreach (SignalRConnection connection in connections)
            {
                // Mapping per connection lets the same event be filtered or shaped differently for
                // each client; a null result means nothing is sent to that connection.
                AcsEvent @event = _acsEventMapper.Map(amsEvent, connection.GrantedDivisions);
                if (@event != null)
                {
                    // OnEvent is the client method name that hub clients must register to receive
                    // events.
                    await _hubContext.Clients.Client(connection.ConnectionId).SendAsync("OnEvent", @event);
                }
            }
        }
    }
}

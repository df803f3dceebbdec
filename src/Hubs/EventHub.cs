using Ixdalin.Ams.Api.Application.Services.Sessions;

namespace Ixdalin.Ams.Api.Hubs
{
    /// <summary>
    /// Real-time stream of access control events; AmsEventConsumer sends them as "OnEvent".
    /// </summary>
    public class EventHub : IntegrationHub
    {
        public EventHub(ISignalRConnectionStore connectionStore) : base(connectionStore)
        {
        }
    }
}

using Ixdalin.Ams.Api.Application.Services.Sessions;

namespace Ixdalin.Ams.Api.Hubs
{
    /// <summary>
    /// Real-time stream of entity state changes; StateConsumer sends them as "OnStateChanged".
    /// </summary>
    public class StateHub : IntegrationHub
    {
        public StateHub(ISignalRConnectionStore connectionStore) : base(connectionStore)
        {
        }
    }
}

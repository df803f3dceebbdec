using System.Linq;
using System.Threading.Tasks;
using Ixdalin.Ams.Api.Application.Services.Sessions;
using Ixdalin.Ams.Api.Authorization;
using Ixdalin.Ams.Api.Policies;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.SignalR;

namespace Ixdalin.Ams.Api.Hubs
{
    /// <summary>
    /// A hub of the integration API: each connection is kept in the connection store with the
    /// divisions its caller is granted, until it disconnects.
    /// </summary>
    [Authorize(Policy = IntegrationApiPolicies.CanUseIntegrationApi)]
    public abstract class IntegrationHub : Hub
    {
        private readonly ISignalRConnectionStore _connectionStore;

        protected IntegrationHub(ISignalRConnectionStore connectionStore)
        {
            _connectionStore = connectionStore;
        }

        public override Task OnConnectedAsync()
        {
            // The caller's granted divisions decide what each event shows to this connection.
            var grantedDivisions = Context.User.FindAll(AccessApiClaimTypes.GrantedDivision).Select(claim => claim.Value);
            _connectionStore.AddConnection(Context.ConnectionId, grantedDivisions);
            return base.OnConnectedAsync();
        }

        public override Task OnDisconnectedAsync(System.Exception exception)
        {
            _connectionStore.RemoveConnection(Context.ConnectionId);
            return base.OnDisconnectedAsync(exception);
        }
    }
}

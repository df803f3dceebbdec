// Stand-in for the maker's Ixdalin.Ace.Authorization.Client package, which no registry serves:
// the claims transformation (the sign-in stand-in already puts every claim into the token) and the
// user context built from the caller's claims.
using System.Security.Claims;
using System.Threading.Tasks;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;

namespace Ixdalin.Ace.Authorization.Client
{
    public class ClaimsTransformation : IClaimsTransformation
    {
        public Task<ClaimsPrincipal> TransformAsync(ClaimsPrincipal principal) => Task.FromResult(principal);
    }
}

namespace Ixdalin.Ace.Authorization.Client.Extensions
{
    public static class HttpContextAccessorExtensions
    {
        /// <summary>Who the caller is: its subject and client id.</summary>
        public static UserContext GetUserContext(this IHttpContextAccessor accessor)
        {
            var user = accessor.HttpContext?.User;
            return new UserContext
            {
                SubjectId = user?.FindFirst("sub")?.Value ?? user?.FindFirst(ClaimTypes.NameIdentifier)?.Value,
                ClientId = user?.FindFirst("client_id")?.Value,
            };
        }
    }
}

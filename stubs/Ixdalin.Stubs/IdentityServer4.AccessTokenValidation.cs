// Stand-in for IdentityServer4.AccessTokenValidation, which no registry serves for net10.0: hands on
// to JwtBearer under the "Bearer" scheme. No API name is given, so no audience is checked, and the
// sign-in stand-in serves its metadata over plain http on this machine.
using System;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.DependencyInjection;

namespace IdentityServer4.AccessTokenValidation
{
    public class IdentityServerAuthenticationOptions
    {
        public string Authority { get; set; }
    }

    public static class IdentityServerAuthenticationExtensions
    {
        public static AuthenticationBuilder AddIdentityServerAuthentication(this AuthenticationBuilder builder, Action<IdentityServerAuthenticationOptions> configure)
        {
            var options = new IdentityServerAuthenticationOptions();
            configure(options);
            return builder.AddJwtBearer("Bearer", jwt =>
            {
                jwt.Authority = options.Authority;
                jwt.RequireHttpsMetadata = false;
                jwt.TokenValidationParameters.ValidateAudience = false;
            });
        }
    }
}

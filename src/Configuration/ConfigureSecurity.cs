/*
 * Sets up bearer token authentication against the given authority and the authorization policies,
 * then registers a claims transformation that runs when a request is authenticated.
 */
using System.Linq;
using IdentityServer4.AccessTokenValidation;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Ixdalin.Ace.Authorization.Client;
using Ixdalin.Ams.Api.Authorization;


namespace Ixdalin.Ams.Api.Configuration
{
    public static class ConfigureSecurity
    {
        public static IServiceCollection AddSecurityForAms(this IServiceCollection services, string authority)
        {
            services.AddAuthentication("Bearer")
            .AddIdentityServerAuthentication(options =>
            {
                options.Authority = authority;
            });

            services.AddAuthorization(options =>
            {
                // The default policy's schemes are captured before that policy is replaced, so the
                // integration policy keeps the schemes the original default had.
                var schemes = options.DefaultPolicy.AuthenticationSchemes.ToArray();

                var defaultAuthBuilder = new AuthorizationPolicyBuilder("Bearer");
                defaultAuthBuilder.RequireAuthenticatedUser();
                options.DefaultPolicy = defaultAuthBuilder.Build();

                // A caller passes this policy only when the claim's value is exactly
                // bool.TrueString, the text "True".
                options.AddPolicy(IntegrationApiPolicies.CanUseIntegrationApi, policy =>
                    policy.RequireClaim("http://dalrilin.com/claims/canuseintegrationapi", bool.TrueString).AddAuthenticationSchemes(schemes));
            });

            services.AddTransient<IClaimsTransformation, ClaimsTransformation>();

            return services;
        }
    }
}

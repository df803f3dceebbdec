/*
 * Registers one named CORS policy that admits only the given origins, allows any HTTP method,
 * limits request headers to two, and permits credentials.
 */
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;

namespace Ixdalin.Ams.Api.Configuration
{
    public static class ConfigureCors
    {
        public static IServiceCollection AddCorsPolicy(this IServiceCollection services, List<string> allowedOrigins)
        {
            services.AddCors(opt =>
            {
                opt.AddPolicy("AllowConfiguredOrigins", policy =>
                {
                    policy.WithHeaders("Content-Type", "Authorization")
                        .AllowAnyMethod()
                        .WithOrigins(allowedOrigins.ToArray())
                        .AllowCredentials();
                });
            });

            return services;
        }
    }
}

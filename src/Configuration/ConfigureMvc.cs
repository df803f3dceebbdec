/*
 * Registers controllers with 3.0 compatibility, indented JSON output and access to the current
 * HTTP context.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace Ixdalin.Ams.Api.Configuration
{
    public static class ConfigureMvc
    {
        public static IServiceCollection AddMvcForAms(this IServiceCollection services)
        {
            services.AddControllers()
                .SetCompatibilityVersion(CompatibilityVersion.Version_3_0)
                .ConfigureApiBehaviorOptions(options =>
                {
                    // With client error mapping suppressed, 4xx results from controllers are not
                    // turned into problem details bodies.
                    options.SuppressMapClientErrors = true;
                }).AddJsonOptions(options => { options.JsonSerializerOptions.WriteIndented = true; });

            services.AddHttpContextAccessor();

            return services;
        }
    }
}

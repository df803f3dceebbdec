/*
 * Registers SignalR and maps the event and state hubs to their stream paths; UseSignalRForAms
 * relies on routing being added earlier in the pipeline.
 */
using Ixdalin.Ams.Api.Hubs;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace Ixdalin.Ams.Api.Configuration
{
    public static class ConfigureSignalR
    {
        public static IServiceCollection AddSignalRForAms(this IServiceCollection services)
        {
            services.AddSignalR();
            return services;
        }

        public static IApplicationBuilder UseSignalRForAms(this IApplicationBuilder app)
        {
            app.UseEndpoints(endpoints =>
            {
                // Each hub gets its own path, so event and state subscribers open separate
                // connections.
                endpoints.MapHub<EventHub>("/eventstream");
                endpoints.MapHub<StateHub>("/statestream");
            });

            return app;
        }
    }
}

/*
 * Sets up the web host's services and request pipeline. ConfigureServices first reads and
 * validates configuration through ConfigureOptions, which also fills AmsApiOptions for the later
 * security and Swagger setup. It then registers SignalR, versioning, MVC, CORS, AutoMapper and the
 * message broker hosted service. Configure orders the middleware, and the static ConfigureLogging
 * is handed to Serilog by the host builder.
 */
using System;
using System.Linq;
using Autofac;
using Autofac.Core;
using AutoMapper;
using Ixdalin.Ace.Hosting.Configuration;
using Ixdalin.Ace.Hosting.Constants;
using Ixdalin.Ace.Hosting.Middleware;
using Ixdalin.Ams.Api.Configuration;
using Ixdalin.Ams.Api.Infrastructure.AutoMapper;
using Ixdalin.Ams.Api.Infrastructure.AutofacModules;
using Ixdalin.MessageBroker.Integration;
using Ixdalin.MessageBroker.Integration.Options;
using Ixdalin.MessageBroker.Integration.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Serilog;
using Serilog.Events;

namespace Ixdalin.Ams.Api
{
    public class Startup
    {
        /// <summary>
        /// Stores the configuration and environment that the later setup methods read;
        /// CurrentEnvironment decides the development-only behaviour.
        /// </summary>
        public Startup(IConfiguration configuration, IHostEnvironment environment)
        {
            Configuration = configuration;
            CurrentEnvironment = environment;
        }

        public virtual void ConfigureServices(IServiceCollection services)
        {
            var builder = new ContainerBuilder();

            // Must run before the security and Swagger registrations below, because it assigns
            // AmsApiOptions, whose AuthorityUrl they use; before this call the property is still
            // null.
            ConfigureOptions(services);

            ConfigureContainer(builder);

            services.AddSignalRForAms();

            services.AddVersioningForAms();

            services.AddMvcForAms();

            services.AddSecurityForAms(AmsApiOptions.AuthorityUrl);

            services.AddSwaggerForAms(AmsApiOptions.AuthorityUrl);

            ConfigureAmsApi(services);

            // Collects the value of each child under AllowedOrigins, so an array such as ["x",
            // "y"] yields those two strings; a missing section gives an empty list.
            var allowedOrigins = Configuration.GetSection("AllowedOrigins").GetChildren().ToArray().Select(o => o.Value).ToList();

            services.AddCorsPolicy(allowedOrigins);

            services.AddAutoMapper(typeof(AmsProfile).Assembly);
        }
        /// <summary>
        /// Add relevant hosted services for AMS
        /// </summary>
        /// <param name="services"></param>
        public virtual void ConfigureAmsApi(IServiceCollection services)
        {
            // Add the MessageBroker service hosting
            services.AddHostedService<MessageBrokerService>();
        }

        /// <summary>
        /// This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        /// </summary>
        /// <param name="app"></param>
        /// <param name="apiVersionProvider"></param>
        /// 
        public void Configure(IApplicationBuilder app, IApiVersionDescriptionProvider apiVersionProvider)
        {
            // Development shows detailed exception pages; every other environment sends the HSTS
            // header instead.
            if (CurrentEnvironment.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                app.UseHsts();
            }

            app.UseHttpsRedirection();

            app.UseMiddleware<HostFilteringMiddleware>();

            app.UseMiddleware<SerilogMiddleware>();

            app.UseSwaggerForAms(apiVersionProvider);

            // Routing must come before CORS, authentication and authorization so they act on the
            // selected endpoint, and endpoint mapping comes last.
            app.UseRouting();

            app.UseCors("AllowConfiguredOrigins");

            app.UseAuthentication();

            app.UseAuthorization();

            app.UseSignalRForAms();

            app.UseEndpoints(endpoints => endpoints.MapControllers());
        }

        public IHostEnvironment CurrentEnvironment { get; set; }

        public IConfiguration Configuration { get; }
        /// <summary>
        /// Assigned only in ConfigureOptions.
        /// </summary>
        public AmsApiOptions AmsApiOptions { get; private set; }

        /// <summary>
        /// Configure Autofac container builder for AMS api
        /// </summary>
        /// <param name="builder">Autofac container builder</param>
        public virtual void ConfigureContainer(ContainerBuilder builder)
        {
            builder.RegisterModule(new AmsModule());
            builder.RegisterModule(new MediatorModule());

            // MessageBroker
            var messageBrokerConfiguration = new MessageBrokerConfiguration();
            builder.AddMessageBroker(messageBrokerConfiguration, CurrentEnvironment.IsDevelopment());
        }

        protected virtual void ConfigureOptions(IServiceCollection services)
        {
            // 'Kestrel'
            var httpServerConfig = this.Configuration.GetSection("HttpServer").Get<HttpServerConfiguration>();
            httpServerConfig.ValidateConfiguration(!CurrentEnvironment.IsDevelopment());
            services.AddSingleton(httpServerConfig);

            // API Options
            AmsApiOptions = Configuration.GetSection("AmsApiOptions")?.Get<AmsApiOptions>() ?? new AmsApiOptions();
            // The registered instance is the same object the property holds; it falls back to
            // defaults when the AmsApiOptions section is missing.
            services.AddSingleton(AmsApiOptions);

            // Seeds the generic API options with the authority URL, then fills the remaining
            // defaults from the HTTP server settings, the API scope and the display name.
            var apiOptions = new ApiOptions
            {   
                AuthorityUrl = AmsApiOptions.AuthorityUrl,
            };
            apiOptions.SetDefaultOptions(httpServerConfig, ApiConstants.Scope, ApiConstants.FullDisplayName);
            services.AddSingleton(apiOptions);

            // Hosting
            services.AddSingleton(this.Configuration.GetSection("HostingOptions").Get<HostingOptions>());

            // MessageBroker
            var messageBrokerSettings = this.Configuration.GetSection("MessageBrokerSettings").Get<MessageBrokerSettings>()?? new MessageBrokerSettings();
            // A missing MessageBrokerSettings section yields a default-constructed object, which
            // is still validated before it is registered.
            messageBrokerSettings.ValidateOptions();
            services.AddSingleton(messageBrokerSettings);
        }

        /// <summary>
        /// Logging configurations. Mainly serilog configurations.
        /// </summary>
        /// <param name="hostContext">Current host context</param>
        /// <param name="config">Serilog configuration</param>
        public static void ConfigureLogging(HostBuilderContext hostContext, LoggerConfiguration config)
        {
            // Serilog settings from configuration are applied first, then a file sink and a
            // console sink are added. Log files roll daily and also at 100,000,000 bytes, and at
            // most 7 are kept; the console passes every level from Verbose up.
            config.ReadFrom.Configuration(hostContext.Configuration)
                  .Enrich.FromLogContext()
                  .WriteTo.File($"{PathConstants.LogPath}/{hostContext.HostingEnvironment.ApplicationName}-.log", rollingInterval: RollingInterval.Day, rollOnFileSizeLimit: true, retainedFileCountLimit: 7, fileSizeLimitBytes: 100000000, outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} {Level:u3} {Message:lj}{NewLine}{Exception}")
                  .WriteTo.Console(restrictedToMinimumLevel: LogEventLevel.Verbose, outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} {Level:u3} {Message:lj}{NewLine}{Exception}");
        }
    }
}

// Stand-in for the maker's Ixdalin.MessageBroker.Integration package, which no registry serves:
// MassTransit on RabbitMQ with the consumers of the calling assembly and the request clients,
// its settings, and the hosted service that starts and stops the bus.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Autofac.Extensions.DependencyInjection;
using Ixdalin.MessageBroker.Integration.Options;
using MassTransit;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Hosting;

namespace Ixdalin.MessageBroker.Integration
{
    public class MessageBrokerConfiguration
    {
    }

    public static class ContainerBuilderExtensions
    {
        /// <summary>
        /// Registers the bus, every consumer of the calling assembly and the request clients. Nothing
        /// is started here: <see cref="Services.MessageBrokerService"/> starts the bus.
        /// </summary>
        /// <param name="isDevelopment">Receive endpoints are this instance's own and are deleted when the bus stops.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ContainerBuilder AddMessageBroker(this ContainerBuilder builder, MessageBrokerConfiguration configuration, bool isDevelopment)
        {
            var consumers = Assembly.GetCallingAssembly();
            var services = new ServiceCollection();
            services.AddMassTransit(x =>
            {
                // Internal consumers count too.
                x.AddConsumers(consumers.GetTypes());
                if (isDevelopment)
                {
                    // Temporary endpoints of this instance alone, gone when it stops.
                    x.SetEndpointNameFormatter(new DefaultEndpointNameFormatter($"dev-{NewId.NextGuid():N}-", false));
                    x.AddConfigureEndpointsCallback((_, endpoint) =>
                    {
                        if (endpoint is IRabbitMqReceiveEndpointConfigurator rabbitMq)
                        {
                            rabbitMq.Durable = false;
                            rabbitMq.AutoDelete = true;
                        }
                    });
                }

                x.UsingRabbitMq((context, bus) =>
                {
                    var settings = context.GetRequiredService<MessageBrokerSettings>();
                    bus.Host(settings.Host, settings.VirtualHost, host =>
                    {
                        host.Username(settings.UserName);
                        host.Password(settings.Password);
                    });
                    bus.ConfigureEndpoints(context);
                });
            });
            // The bus is started by MessageBrokerService alone.
            services.RemoveAll<IHostedService>();
            builder.Populate(services);
            return builder;
        }
    }
}

namespace Ixdalin.MessageBroker.Integration.Options
{
    public class MessageBrokerSettings
    {
        public string Host { get; set; } = "localhost";
        public string VirtualHost { get; set; } = "/";
        public string UserName { get; set; } = "guest";
        public string Password { get; set; } = "guest";

        public void ValidateOptions()
        {
            if (string.IsNullOrWhiteSpace(Host)) throw new InvalidOperationException("MessageBrokerSettings: Host is empty.");
        }
    }
}

namespace Ixdalin.MessageBroker.Integration.Services
{
    public class MessageBrokerService : IHostedService
    {
        private readonly IBusControl _bus;

        public MessageBrokerService(IBusControl bus)
        {
            _bus = bus ?? throw new ArgumentNullException(nameof(bus));
        }

        public Task StartAsync(CancellationToken cancellationToken) => _bus.StartAsync(cancellationToken);

        public Task StopAsync(CancellationToken cancellationToken) => _bus.StopAsync(cancellationToken);
    }
}

// Stand-in program (see README) for the two servers the API relies on, which are not rebuilt: the
// sign-in service and the access control engine on the bus. Its command line publishes facts
// written in JSON and asks the API for its version over the bus.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Ixdalin.MessageBroker.Contracts.Commands.Versions;
using Ixdalin.MessageBroker.Contracts.Facts.Events;
using Ixdalin.MessageBroker.Contracts.Facts.States;
using Ixdalin.MessageBroker.Contracts.Facts.Versions;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.MessageBroker.Integration.Options;
using MassTransit;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Ixdalin.StandIn
{
    /// <summary>A fact written in JSON: an event, or an entity with its new state value.</summary>
    public class FactFile
    {
        public AmsEvent Event { get; set; }
        public Entity Entity { get; set; }
        public StateValue StateValue { get; set; }
    }

    public static class Program
    {
        private const string SettingsFile = "standin.json";

        /// <summary>
        /// No arguments: run the sign-in service and the engine. "publish FILE": publish the fact in
        /// FILE. "version": ask the API for its version and print the answer.
        /// </summary>
        public static async Task<int> Main(string[] args)
        {
            switch (args.FirstOrDefault())
            {
                case "publish" when args.Length > 1:
                    await PublishAsync(BrokerSettings(args.Skip(2).ToArray()), args[1]);
                    Console.WriteLine($"Published {args[1]}");
                    return 0;
                case "version":
                    var fact = await RequestVersionAsync(BrokerSettings(args.Skip(1).ToArray()), TimeSpan.FromSeconds(30));
                    Console.WriteLine(JsonSerializer.Serialize(fact, new JsonSerializerOptions { WriteIndented = true }));
                    return 0;
                case null:
                case var option when option.StartsWith("--"):
                    await CreateApp(args).RunAsync();
                    return 0;
                default:
                    Console.Error.WriteLine("usage: Ixdalin.StandIn [publish FILE | version] [--Setting=value ...]");
                    return 2;
            }
        }

        public static WebApplication CreateApp(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Configuration.AddJsonFile(SettingsFile).AddCommandLine(args);
            var settings = builder.Configuration.GetSection("MessageBrokerSettings").Get<MessageBrokerSettings>();
            builder.Services.AddSingleton(EngineData.Load(Path.Combine(AppContext.BaseDirectory, builder.Configuration["Engine:DataFile"])));
            builder.Services.AddMassTransit(x =>
            {
                x.AddConsumer<EngineConsumer>();
                x.UsingRabbitMq((context, bus) =>
                {
                    ConfigureHost(bus, settings);
                    bus.ConfigureEndpoints(context);
                });
            });

            var app = builder.Build();
            app.MapSignIn();
            return app;
        }

        public static async Task PublishAsync(MessageBrokerSettings settings, string file)
        {
            var fact = JsonSerializer.Deserialize<FactFile>(File.ReadAllText(file), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            var bus = Bus.Factory.CreateUsingRabbitMq(cfg => ConfigureHost(cfg, settings));
            await bus.StartAsync();
            try
            {
                if (fact.Event != null)
                {
                    await bus.Publish<IEventCreatedFact>(new { fact.Event });
                }
                else
                {
                    await bus.Publish<IEntityStateChangedFact>(new { fact.Entity, fact.StateValue });
                }
            }
            finally
            {
                await bus.StopAsync();
            }
        }

        /// <summary>Publishes ISendVersionCommand and waits for the IVersionFact that answers it.</summary>
        public static async Task<IVersionFact> RequestVersionAsync(MessageBrokerSettings settings, TimeSpan timeout)
        {
            var answer = new TaskCompletionSource<IVersionFact>(TaskCreationOptions.RunContinuationsAsynchronously);
            var bus = Bus.Factory.CreateUsingRabbitMq(cfg =>
            {
                ConfigureHost(cfg, settings);
                cfg.ReceiveEndpoint(endpoint => endpoint.Handler<IVersionFact>(context =>
                {
                    answer.TrySetResult(context.Message);
                    return Task.CompletedTask;
                }));
            });
            await bus.StartAsync();
            try
            {
                await bus.Publish<ISendVersionCommand>(new { });
                return await answer.Task.WaitAsync(timeout);
            }
            finally
            {
                await bus.StopAsync();
            }
        }

        private static MessageBrokerSettings BrokerSettings(string[] args) =>
            new ConfigurationBuilder().SetBasePath(AppContext.BaseDirectory).AddJsonFile(SettingsFile).AddCommandLine(args).Build()
                .GetSection("MessageBrokerSettings").Get<MessageBrokerSettings>();

        private static void ConfigureHost(IRabbitMqBusFactoryConfigurator bus, MessageBrokerSettings settings)
        {
            bus.Host(settings.Host, settings.VirtualHost, host =>
            {
                host.Username(settings.UserName);
                host.Password(settings.Password);
            });
        }
    }
}

/*
 * Registers the application's services with Autofac, each under its interface. The bus-facing
 * providers and services get one instance per lifetime scope, which in ASP.NET Core is one per
 * request. The device cache, the event and state type caches, the permissions and version services
 * and the connection store each get one instance for the container. The caches depend on providers
 * registered per scope; a single instance takes its dependencies from the root scope, so each
 * cache keeps the provider it was given for as long as the cache lives.
 */
using Autofac;
using Ixdalin.Ams.Api.Application.Services;
using Ixdalin.Ams.Api.Application.Services.Areas;
using Ixdalin.Ams.Api.Application.Services.Caching;
using Ixdalin.Ams.Api.Application.Services.CommandTypes;
using Ixdalin.Ams.Api.Application.Services.Commands;
using Ixdalin.Ams.Api.Application.Services.CredentialHolders;
using Ixdalin.Ams.Api.Application.Services.Credentials;
using Ixdalin.Ams.Api.Application.Services.Devices;
using Ixdalin.Ams.Api.Application.Services.DeviceTypes;
using Ixdalin.Ams.Api.Application.Services.Entities;
using Ixdalin.Ams.Api.Application.Services.Events;
using Ixdalin.Ams.Api.Application.Services.EventTypes;
using Ixdalin.Ams.Api.Application.Services.Policies;
using Ixdalin.Ams.Api.Application.Services.Sessions;
using Ixdalin.Ams.Api.Application.Services.States;
using Ixdalin.Ams.Api.Application.Services.StateTypes;

namespace Ixdalin.Ams.Api.Infrastructure.AutofacModules
{
    /// <summary>
    /// The application's services. Providers talk to the bus per request; the caches and the
    /// connection store live as long as the application.
    /// </summary>
    public class AmsModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<AreasProvider>().As<IAreasProvider>().InstancePerLifetimeScope();
            builder.RegisterType<AreasService>().As<IAreasService>().InstancePerLifetimeScope();
            builder.RegisterType<DevicesProvider>().As<IDevicesProvider>().InstancePerLifetimeScope();
            // One instance, so every request shares the stored device lookups. Because it is
            // IDisposable, Autofac disposes it when the container is disposed.
            builder.RegisterType<DevicesProviderCache>().As<IDevicesProviderCache>().SingleInstance();
            builder.RegisterType<DevicesService>().As<IDevicesService>().InstancePerLifetimeScope();
            builder.RegisterType<EntitiesService>().As<IEntitiesService>().InstancePerLifetimeScope();
            builder.RegisterType<EventTypeProvider>().As<IEventTypeProvider>().InstancePerLifetimeScope();
            // This must stay a single instance, because InitializeAsync fills it once and Get
            // answers from that same object everywhere; a per-scope instance would start empty in
            // each request.
            builder.RegisterType<CachedEventTypeProvider>().As<ICachedEventTypeProvider>().SingleInstance();
            builder.RegisterType<EventsProvider>().As<IEventsProvider>().InstancePerLifetimeScope();
            builder.RegisterType<AcsEventMapper>().As<IAcsEventMapper>().InstancePerLifetimeScope();
            builder.RegisterType<StateTypeProvider>().As<IStateTypeProvider>().InstancePerLifetimeScope();
            // A single instance, so the loaded state types outlive each request until they expire.
            builder.RegisterType<CachedStateTypeProvider>().As<ICachedStateTypeProvider>().SingleInstance();
            builder.RegisterType<StatesProvider>().As<IStatesProvider>().InstancePerLifetimeScope();
            builder.RegisterType<DeviceTypeProvider>().As<IDeviceTypeProvider>().InstancePerLifetimeScope();
            builder.RegisterType<CommandTypesProvider>().As<ICommandTypesProvider>().InstancePerLifetimeScope();
            builder.RegisterType<CommandExecutionProvider>().As<ICommandExecutionProvider>().InstancePerLifetimeScope();
            builder.RegisterType<CredentialsProvider>().As<ICredentialsProvider>().InstancePerLifetimeScope();
            builder.RegisterType<CredentialHoldersProvider>().As<ICredentialHoldersProvider>().InstancePerLifetimeScope();
            builder.RegisterType<CredentialHolderPhotosProvider>().As<ICredentialHolderPhotosProvider>().InstancePerLifetimeScope();
            builder.RegisterType<PermissionsProvider>().As<IPermissionsProvider>().SingleInstance();
            builder.RegisterType<VersionService>().As<IVersionService>().SingleInstance();
            // Shared by both hubs and by every reader of the connections; separate instances would
            // each see only their own connections.
            builder.RegisterType<SignalRConnectionStore>().As<ISignalRConnectionStore>().SingleInstance();
        }
    }
}

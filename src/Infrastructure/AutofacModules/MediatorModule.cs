/*
 * Wires MediatR into Autofac: the mediator per scope, the factory through which MediatR resolves
 * handlers and behaviours, and two open generic pipeline behaviours.
 */
using Autofac;
using Ixdalin.Ams.Api.Application.Behaviors;
using MediatR;

namespace Ixdalin.Ams.Api.Infrastructure.AutofacModules
{
    /// <summary>
    /// MediatR with its two pipeline behaviours: logging, then validation.
    /// </summary>
    public class MediatorModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<Mediator>().As<IMediator>().InstancePerLifetimeScope();
            builder.Register<ServiceFactory>(context =>
            {
                // The passed context is valid only during this call, so the delegate keeps the
                // resolved IComponentContext instead.
                var componentContext = context.Resolve<IComponentContext>();
                return type => componentContext.Resolve(type);
            });

            // The registration order sets the order of the behaviours.
            builder.RegisterGeneric(typeof(LoggingBehavior<,>)).As(typeof(IPipelineBehavior<,>));
            builder.RegisterGeneric(typeof(ValidatorBehavior<,>)).As(typeof(IPipelineBehavior<,>));
        }
    }
}

/*
 * Answers version-request commands from the bus by publishing a fact that describes this API and
 * the version of the assembly the code runs from.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using MassTransit;
using Microsoft.Extensions.Logging;
using Ixdalin.MessageBroker.Contracts.Commands.Versions;
using Ixdalin.MessageBroker.Contracts.Facts.Versions;
using System.Reflection;


namespace Ixdalin.Ams.Api.Consumers
{
    internal class VersionConsumer :
        IConsumer<ISendVersionCommand>
    {
        private readonly ILogger<VersionConsumer> _logger;

        public VersionConsumer(ILogger<VersionConsumer> logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public async Task Consume(ConsumeContext<ISendVersionCommand> context)
        {
            if (context?.Message == null)
            {
                return;
            }

            _logger.LogDebug("Received version request");

            // The reply is published, not sent as a response, so any subscriber to version facts
            // receives it, not only the requester.
            await context.Publish(HandleMessage(context.Message));
        }

        /// <summary>
        /// The command's contents are not read; every request gets the same fixed identity along
        /// with the current assembly and product versions.
        /// </summary>
        private IVersionFact HandleMessage(ISendVersionCommand c)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // Version comes from the assembly identity and ProductVersion from the file's version
            // resource, so the two values can differ.
            string version = assembly.GetName().Version.ToString();
            var fileVersionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);

            return new VersionFact
            {
                Id = "AccessManagementSystemIntegration",
                Name = "Access Management System Integration API",
                Description = "Provides Integration API for Access Management System.",
                IsApi = true,
                Version = version,
                ProductVersion = fileVersionInfo.ProductVersion
            };
        }

        /// <summary>
        /// This private implementation of the fact interface gives the consumer a concrete object
        /// to publish.
        /// </summary>
        private class VersionFact : IVersionFact
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public bool IsApi { get; set; }
            public string Version { get; set; }
            public string ProductVersion { get; set; }
        }
    }
}

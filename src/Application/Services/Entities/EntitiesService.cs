/*
 * Classifies entity ids as integration entities, meaning an id is either a known area or an
 * integration device. IsIntegrationEntityAsync asks the areas service first and falls back to the
 * devices service. FilterIntegrationEntitiesAsync applies that check to each id in turn and keeps
 * the ones that pass.
 */
using Ixdalin.Ams.Api.Application.Services.Areas;
using Ixdalin.Ams.Api.Application.Services.Devices;
using Ixdalin.MessageBroker.Contracts.Payloads;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services.Entities
{
    /// <inheritdoc cref="IEntitiesService"/>
    public class EntitiesService : IEntitiesService
    {
        private readonly IDevicesService _devicesService;
        private readonly IAreasService _areasService;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntitiesService"/> class.
        /// </summary>
        public EntitiesService(IDevicesService devicesService, IAreasService areasService)
        {
            _devicesService = devicesService ?? throw new ArgumentNullException(nameof(devicesService));
            _areasService = areasService ?? throw new ArgumentNullException(nameof(areasService));
        }

        /// <inheritdoc/>
        public async Task<List<string>> FilterIntegrationEntitiesAsync(
        IEnumerable<string> entityIds,
        UserContext userContext,
        CancellationToken cancellationToken = default)
        {
            var integrationEntities = new List<string>();
            // A null input yields an empty list instead of throwing.
            if (entityIds == null)
            {
                return integrationEntities;
            }

            // Each id is awaited sequentially, one or two remote lookups per id, so input order
            // and duplicates carry through to the result.
            foreach (string entity in entityIds)
            {
                var isIntegrationEntity = await this.IsIntegrationEntityAsync(entity, userContext, cancellationToken);
                if (isIntegrationEntity)
                {
                    integrationEntities.Add(entity);
                }
            }

            return integrationEntities;
        }

        /// <inheritdoc/>
        public async Task<bool> IsIntegrationEntityAsync(
    string entityId,
    UserContext userContext,
    CancellationToken cancellationToken = default)
        {
            // The || short-circuits: the device lookup runs only when the area check returns
            // false. For an id that is an area, one call is made; for a device id, both calls run.
            return await _areasService.IsAreaIdAsync(entityId, userContext, cancellationToken) ||
                await _devicesService.IsIntegrationDeviceAsync(entityId, userContext, cancellationToken);
        }
    }
}

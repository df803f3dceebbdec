namespace Ixdalin.Ams.Api.Application.Services.Areas
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using Ixdalin.MessageBroker.Contracts.Payloads;

    using Ixdalin.Ams.Api.Models.Areas;

    public class AreasService : IAreasService
    {
        #region Fields

        private readonly IAreasProvider _areasProvider;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance of <see cref="AreasService"/>
        /// </summary>
        /// <exception cref="ArgumentNullException">areasProvider is <see langword="null" /></exception>
        public AreasService(IAreasProvider areasProvider)
        {
            _areasProvider = areasProvider ?? throw new ArgumentNullException(nameof(areasProvider));
        }

        #endregion

        public async Task<List<string>> FilterAreaIdsAsync(IEnumerable<string> entityIds,
            UserContext userContext, CancellationToken cancellationToken)
        {
            var areaIds = new List<string>();

            // A null input gives an empty list rather than an exception.
            if (entityIds == null) return areaIds;

            // Ids are checked one by one, each with its own bus request, so the cost grows
            // linearly with the count and duplicates are checked and added again.
            foreach (var entityId in entityIds)
            {
                var isArea = await IsAreaIdAsync(entityId, userContext, cancellationToken);
                if (isArea)
                {
                    areaIds.Add(entityId);
                }
            }

            return areaIds;
        }

        public async Task<bool> IsAreaIdAsync(string entityId, UserContext userContext, CancellationToken cancellationToken = default)
        {
            // is not very efficient due to the fact that we need whole area only for one field value
            var query = new AreaDomainQuery { AreaId = entityId };
            var areaResponse = await _areasProvider.QueryAsync(query, userContext, cancellationToken);
            // The provider returns a response whenever the call succeeds, so only an area in its
            // results makes the id an area.
            return areaResponse?.Results?.Count > 0;
        }
    }
}

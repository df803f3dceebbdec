/*
 * Fetches areas over the message bus. QueryAsync turns an AreaDomainQuery into a private
 * AreasRequest that carries a fixed domain id and paging built from the query's cursor and limit.
 * It then waits for an IAreasResponse and maps the payload areas to the API's Area model, together
 * with the next cursor. Any failure is logged as a warning and rethrown to the caller.
 */
namespace Ixdalin.Ams.Api.Application.Services.Areas
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using AutoMapper;

    using MassTransit;

    using Microsoft.Extensions.Logging;

    using Ixdalin.MessageBroker.Contracts.Payloads;
    using Ixdalin.MessageBroker.Contracts.RequestResponse;
    using Ixdalin.MessageBroker.Contracts.RequestResponse.Areas;

    using Ixdalin.Ams.Api.Models.Areas;

    internal class AreasProvider : IAreasProvider
    {
        #region Fields

        private readonly ILogger<AreasProvider> _logger;
        private readonly IRequestClient<IAreasRequest> _requestClient;
        private readonly IMapper _mapper;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance of <see cref="AreasProvider"/>
        /// </summary>
        /// <param name="logger">Logging utility</param>
        /// <param name="requestClient">Message bus request client</param>
        /// <param name="mapper">Pre-configured type mapper</param>
        /// <exception cref="ArgumentNullException">One of <paramref name="logger"/>, <paramref name="requestClient"/> and <paramref name="mapper"/> is <see langword="null"/></exception>
        public AreasProvider(ILogger<AreasProvider> logger, IRequestClient<IAreasRequest> requestClient, IMapper mapper)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _requestClient = requestClient ?? throw new ArgumentNullException(nameof(requestClient));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        #endregion

        public async Task<AreaQueryResponse> QueryAsync(AreaDomainQuery query, UserContext userContext, CancellationToken cancellationToken = default)
        {
            if (query == null) throw new ArgumentNullException(nameof(query));

            try
            {
                var pagingOptions = new PagingRequest(query.Cursor, query.Limit);
                // AreasRequest rejects a null or empty domain id, so this fixed argument must stay
                // non-empty; AreaId and AreaTypeId pass through unchanged and may be null.
                var requestData = new AreasRequest(query.AreaId, "ACE", query.AreaTypeId, pagingOptions, userContext);
                var response = await _requestClient.GetResponse<IAreasResponse>(requestData, cancellationToken);
                // Null-conditional access turns a missing message or area list into a null list
                // instead of an exception, and that null is what gets handed to the mapper.
                var areas = response?.Message?.Areas?.ToList();
                return new AreaQueryResponse
                {
                    Results = _mapper.Map<List<Ixdalin.MessageBroker.Contracts.Payloads.Area>, List<Ixdalin.Ams.Api.Models.Areas.Area>>(areas),
                    NextCursor = response?.Message?.PagingResponse?.NextCursor
                };
            }
            catch (Exception e)
            {
                _logger.LogWarning(e, "Failed to request areas");
                // Rethrowing with a bare throw keeps the original stack trace, so callers such as
                // AreasService.IsAreaIdAsync see the failure rather than an empty result.
                throw;
            }
        }

        /// <summary>
        /// Immutable bus message for the area query; only the domain id is validated, so every
        /// other field may be null.
        /// </summary>
        private class AreasRequest : IAreasRequest
        {
            public AreasRequest(string areaId, string domainId, string areaTypeId, PagingRequest pagingRequest, UserContext userContext)
            {
                if (string.IsNullOrEmpty(domainId)) throw new ArgumentNullException(nameof(domainId));

                AreaId = areaId;
                DomainId = domainId;
                AreaTypeId = areaTypeId;
                PagingRequest = pagingRequest;
                UserContext = userContext;
            }

            public string AreaId { get; }
            public string DomainId { get; }
            public string AreaTypeId { get; }
            public PagingRequest PagingRequest { get; }
            public UserContext UserContext { get; }
        }
    }
}

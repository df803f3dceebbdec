namespace Ixdalin.Ams.Api.Application.Services.CommandTypes
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using AutoMapper;

    using MassTransit;

    using Microsoft.Extensions.Logging;

    using Ixdalin.MessageBroker.Contracts.Payloads;
    using Ixdalin.MessageBroker.Contracts.RequestResponse;
    using Ixdalin.MessageBroker.Contracts.RequestResponse.CommandTypes;

    using Ixdalin.Ams.Api.Models.Commands;

    /// <summary>
    /// Provides access to command types via message bus requests
    /// </summary>
    public class CommandTypesProvider : ICommandTypesProvider
    {
        #region Fields

        private readonly ILogger<CommandTypesProvider> _logger;
        private readonly IRequestClient<ICommandTypesRequest> _requestClient;
        private readonly IMapper _mapper;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance of <see cref="CommandTypesProvider"/>
        /// </summary>
        /// <param name="logger">Logging utility</param>
        /// <param name="requestClient">Message bus request client</param>
        /// <param name="mapper">Pre-configured type mapper</param>
        /// <exception cref="ArgumentNullException">One of <paramref name="logger"/>, <paramref name="requestClient"/> and <paramref name="mapper"/> is <see langword="null"/></exception>
        public CommandTypesProvider(
            ILogger<CommandTypesProvider> logger,
            IRequestClient<ICommandTypesRequest> requestClient,
            IMapper mapper)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _requestClient = requestClient ?? throw new ArgumentNullException(nameof(requestClient));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        #endregion

        /// <summary>
        /// Retrieves command types with the provided domain query
        /// </summary>
        /// <param name="query">Domain query which identifies command types to return</param>
        /// <param name="userContext">User context</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns><see cref="CommandTypeDomainQueryResponse"/> which matches the provided query</returns>
        /// <exception cref="ArgumentNullException">One of <paramref name="query"/> and <paramref name="userContext"/> is <see langword="null"/></exception>
        public async Task<CommandTypeDomainQueryResponse> QueryAsync(CommandTypeDomainQuery query, UserContext userContext, CancellationToken cancellationToken = default)
        {
            if (query == null) throw new ArgumentNullException(nameof(query));
            if (userContext == null) throw new ArgumentNullException(nameof(userContext));

            try
            {
                var pagingOptions = new PagingRequest(query.Cursor, query.Limit);
                // The domain id is fixed to "ACE" for every command type query; the request type
                // rejects a null or empty domain id.
                var requestData = new CommandTypeRequest(query.Id, "ACE", query.Name, query.Category, query.Tag, userContext, pagingOptions);
                var response = await _requestClient.GetResponse<ICommandTypesResponse>(requestData, cancellationToken);

                // The reply is mapped whole through the configured AutoMapper profile, and paging
                // data travels with it.
                var results = _mapper.Map<ICommandTypesResponse, CommandTypeDomainQueryResponse>(response.Message);
                return results;
            }
            catch (Exception e)
            {
                // Logged at error level and rethrown, unlike command execution, which turns
                // failures into a result object.
                _logger.LogError(e, "Failed to request command types.");
                throw;
            }
        }

        /// <summary>
        /// Private message contract; the constructor checks the domain id and user context, and the
        /// remaining filters may be null.
        /// </summary>
        private class CommandTypeRequest : ICommandTypesRequest
        {
            public CommandTypeRequest(string id, string domainId, string name, string category, string tag, UserContext userContext, PagingRequest pagingRequest)
            {
                if (string.IsNullOrEmpty(domainId)) throw new ArgumentNullException(nameof(domainId));

                Id =id;
                DomainId = domainId;
                Name = name;
                Category = category;
                Tag = tag;
                UserContext = userContext ?? throw new ArgumentNullException(nameof(userContext));
                PagingRequest = pagingRequest;
            }

            public string Id { get; }
            public string DomainId { get; }
            public string Name { get; }
            public string Category { get; }
            public string Tag { get; }
            public UserContext UserContext { get; }
            public PagingRequest PagingRequest { get; }
        }
    }
}

namespace Ixdalin.Ams.Api.Application.Services.CredentialHolders
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using AutoMapper;

    using MassTransit;

    using Microsoft.Extensions.Logging;

    using Ixdalin.MessageBroker.Contracts.Payloads;
    using Ixdalin.MessageBroker.Contracts.RequestResponse;
    using Ixdalin.MessageBroker.Contracts.RequestResponse.CredentialHolders;

    using Ixdalin.Ams.Api.Models.Credentials;

    /// <summary>
    /// Provides access to device credential holders via message bus requests
    /// </summary>
    public class CredentialHoldersProvider : ICredentialHoldersProvider
    {
        #region Fields

        private readonly ILogger<CredentialHoldersProvider> _logger;
        private readonly IRequestClient<ICredentialHolderRequest> _requestClient;
        private readonly IMapper _mapper;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance of <see cref="CredentialHoldersProvider"/>
        /// </summary>
        /// <param name="logger">Logging utility</param>
        /// <param name="requestClient">Message bus request client</param>
        /// <param name="mapper">Pre-configured type mapper</param>
        /// <exception cref="ArgumentNullException">One of <paramref name="logger"/>, <paramref name="requestClient"/> and <paramref name="mapper"/> is <see langword="null" /></exception>
        public CredentialHoldersProvider(
            ILogger<CredentialHoldersProvider> logger,
            IRequestClient<ICredentialHolderRequest> requestClient,
            IMapper mapper)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _requestClient = requestClient ?? throw new ArgumentNullException(nameof(requestClient));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        #endregion

        /// <summary>
        /// Retrieves credential holders with the provided domain query
        /// </summary>
        /// <param name="query">Domain query which identifies credential holders to return</param>
        /// <param name="userContext">User context</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns><see cref="CredentialHolderDomainQueryResponse"/> which matches the provided query</returns>
        /// <exception cref="ArgumentNullException">One of <paramref name="query"/> and <paramref name="userContext"/> is <see langword="null" /></exception>
        public async Task<CredentialHolderDomainQueryResponse> QueryAsync(CredentialHolderDomainQuery query, UserContext userContext, CancellationToken cancellationToken = default)
        {
            if (query == null) throw new ArgumentNullException(nameof(query));
            if (userContext == null) throw new ArgumentNullException(nameof(userContext));

            try
            {
                // Cursor and limit from the query are forwarded as they are, and paging rules are
                // left to the back-end service.
                var pagingOptions = new PagingRequest(query.Cursor, query.Limit);
                // All filter fields may be null; only the user context is checked before sending.
                var requestData = new CredentialHolderRequest(query.Id, query.FirstName, query.LastName, query.CompanyName, userContext, pagingOptions);
                var response = await _requestClient.GetResponse<ICredentialHolderResponse>(requestData, cancellationToken);

                // The shape of the domain response depends entirely on the AutoMapper profile
                // registered for this pair of types.
                var results = _mapper.Map<ICredentialHolderResponse, CredentialHolderDomainQueryResponse>(response.Message);
                return results;
            }
            catch (Exception e)
            {
                // Errors are logged and rethrown, so the caller sees the original exception rather
                // than an empty result.
                _logger.LogError(e, "Failed to request credential holder.");
                throw;
            }
        }

        /// <summary>
        /// Private message contract; the user context must be non-null, and the other fields are
        /// optional filters.
        /// </summary>
        private class CredentialHolderRequest : ICredentialHolderRequest
        {
            public CredentialHolderRequest(string credentialHolderId, string firstName, string lastName, string companyName, UserContext userContext, PagingRequest pagingRequest)
            {
                CredentialHolderId = credentialHolderId;
                FirstName = firstName;
                LastName = lastName;
                CompanyName = companyName;
                UserContext = userContext ?? throw new ArgumentNullException(nameof(userContext));
                PagingRequest = pagingRequest;
            }

            public string CredentialHolderId { get; }
            public string FirstName { get; }
            public string LastName { get; }
            public string CompanyName { get; }
            public PagingRequest PagingRequest { get; }
            public UserContext UserContext { get; }
        }
    }
}

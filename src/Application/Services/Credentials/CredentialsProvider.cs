/*
 * Queries credentials over the message broker. QueryAsync checks its arguments, then packs the
 * query filters, the user context and cursor/limit paging into a private CredentialRequest. It
 * sends that request through a MassTransit request client, awaits an ICredentialResponse, and uses
 * AutoMapper to turn the reply message into a CredentialDomainQueryResponse. Any failure while
 * building, sending or mapping is logged once and rethrown unchanged, so callers still receive the
 * original exception.
 */
using System;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.MessageBroker.Contracts.RequestResponse.Credentials;
using MassTransit;
using Microsoft.Extensions.Logging;
using AutoMapper;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Ams.Api.Models.Credentials;

namespace Ixdalin.Ams.Api.Application.Services.Credentials
{
    /// <inheritdoc cref="ICredentialsProvider" />
    public class CredentialsProvider : ICredentialsProvider
    {
        /// <summary>
        /// Logger, request client and mapper are injected once, and the constructor checks each for
        /// null, so QueryAsync can use them without further checks.
        /// </summary>
        private readonly ILogger<CredentialsProvider> _logger;
        private readonly IRequestClient<ICredentialRequest> _requestClient;
        private readonly IMapper _mapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="CredentialsProvider" /> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="requestClient">The message broker integration request client.</param>
        public CredentialsProvider(
            ILogger<CredentialsProvider> logger,
            IRequestClient<ICredentialRequest> requestClient,
            IMapper mapper)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _requestClient = requestClient ?? throw new ArgumentNullException(nameof(requestClient));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        /// <inheritdoc/>
        public async Task<CredentialDomainQueryResponse> QueryAsync(
            CredentialDomainQuery query,
            UserContext userContext,
            CancellationToken cancellationToken = default)
        {
            // Argument checks sit outside the try block, so a null query or user context throws
            // ArgumentNullException without producing a failure log entry.
            if (query == null)
            {
                throw new ArgumentNullException(nameof(query));
            }

            if (userContext == null)
            {
                throw new ArgumentNullException(nameof(userContext));
            }

            try
            {
                // Cursor and limit are copied from the query as given; this method applies no
                // defaults or bounds.
                var pagingRequest = new PagingRequest(query.Cursor, query.Limit);

                // Filters that are null in the query stay null in the request; the constructor
                // below rejects only a null user context.
                var credentialsRequest = new CredentialRequest(
                    query.CredentialId,
                    query.CredentialHolderId,
                    query.CredentialNo,
                    userContext,
                    pagingRequest);
                // The cancellation token is handed to the request client, so cancelling the
                // caller's token ends the wait for the reply.
                var response = await _requestClient.GetResponse<ICredentialResponse>(
                    credentialsRequest,
                    cancellationToken);
                // Only the reply's message body is mapped; the response envelope around it is not
                // passed on.
                return _mapper.Map<ICredentialResponse, CredentialDomainQueryResponse>(response.Message);
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Failed to request credential.");

                // A bare throw rethrows the same exception with its stack trace intact, so writing
                // the log entry is the only side effect of the catch.
                throw;
            }
        }

        /// <summary>
        /// Immutable payload that implements the broker contract interface; QueryAsync builds one
        /// per call and sends it.
        /// </summary>
        private class CredentialRequest : ICredentialRequest
        {
            public CredentialRequest(
                string? credentialId,
                string? credentialHolderId,
                string? credentialNo,
                UserContext userContext,
                PagingRequest? pagingRequest)
            {
                CredentialId = credentialId;
                CredentialHolderId = credentialHolderId;
                CredentialNo = credentialNo;
                // The user context is required even though the three filter ids and the paging may
                // all be null.
                UserContext = userContext ?? throw new ArgumentNullException(nameof(userContext));
                PagingRequest = pagingRequest;
            }

            public string? CredentialId { get; }

            public string? CredentialHolderId { get; }

            public string? CredentialNo { get; }

            public PagingRequest? PagingRequest { get; }

            public UserContext UserContext { get; }
        }
    }
}

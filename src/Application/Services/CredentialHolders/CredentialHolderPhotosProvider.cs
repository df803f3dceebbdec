namespace Ixdalin.Ams.Api.Application.Services.CredentialHolders
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using MassTransit;

    using Microsoft.Extensions.Logging;

    using Ixdalin.MessageBroker.Contracts.Payloads;
    using Ixdalin.MessageBroker.Contracts.RequestResponse;
    using Ixdalin.MessageBroker.Contracts.RequestResponse.CardHolderImages;

    using Ixdalin.Ams.Api.Models.Credentials;

    /// <summary>
    /// Provides access to device credential holder photos via message bus requests
    /// </summary>
    public class CredentialHolderPhotosProvider : ICredentialHolderPhotosProvider
    {
        #region Fields

        private readonly ILogger<CredentialHolderPhotosProvider> _logger;
        private readonly IRequestClient<ICredentialHolderImageRequest> _requestClient;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance of <see cref="CredentialHolderPhotosProvider"/>
        /// </summary>
        /// <param name="logger">Logging utility</param>
        /// <param name="requestClient">Message bus request client</param>
        /// <exception cref="ArgumentNullException">One or both of <paramref name="logger"/> and <paramref name="requestClient"/> are <see langword="null"/></exception>
        public CredentialHolderPhotosProvider(
            ILogger<CredentialHolderPhotosProvider> logger,
            IRequestClient<ICredentialHolderImageRequest> requestClient)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _requestClient = requestClient ?? throw new ArgumentNullException(nameof(requestClient));
        }

        #endregion

        /// <summary>
        /// Retrieves a photo for the specified credential holder
        /// </summary>
        /// <param name="credentialHolderId">Unique identifier for the credential holder</param>
        /// <param name="userContext">User context</param>
        /// <param name="maxWidth">Maximum width for the returned photo</param>
        /// <param name="maxHeight">Maximum height for the returned photo</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns><see cref="CredentialHolderPhoto"/> instance</returns>
        public async Task<CredentialHolderPhoto> GetPhotoAsync(string credentialHolderId, UserContext userContext, int? maxWidth, int? maxHeight, CancellationToken cancellationToken = default)
        {
            // An empty id is rejected as well as null, both with ArgumentNullException, so callers
            // cannot tell the two cases apart by exception type.
            if (string.IsNullOrEmpty(credentialHolderId)) throw new ArgumentNullException(nameof(credentialHolderId));
            if (userContext == null) throw new ArgumentNullException(nameof(userContext));

            // Any failure, including cancellation and bus timeouts, is logged as a warning and
            // then rethrown unchanged to the caller.
            try
            {
                // The size limits pass through as given; null leaves the width or height
                // unconstrained by this layer.
                var requestData = new CredentialHolderImageRequest(credentialHolderId, maxWidth, maxHeight, userContext);
                var response = await _requestClient.GetResponse<ICredentialHolderImageResponse>(requestData, cancellationToken);

                // Each step is null-tolerant, so a missing response, message or image all end the
                // same way as a reply with no image data.
                var image = response?.Message?.Image;
                // Null is returned, not an exception, when the reply carries no image bytes;
                // callers must treat null as "no photo".
                return image?.ImageData == null
                    ? null
                    : new CredentialHolderPhoto
                    {
                        CredentialHolderId = credentialHolderId,
                        Image = image?.ImageData,
                        ImageType = image?.ImageType
                    };
            }
            catch (Exception e)
            {
                _logger.LogWarning(e, "Failed to request credential holder photo.");
                throw;
            }
        }

        /// <summary>
        /// Private message contract built only here; the user context is required because the back
        /// end receives it with every request.
        /// </summary>
        private class CredentialHolderImageRequest : ICredentialHolderImageRequest
        {
            public CredentialHolderImageRequest(string credentialHolderId, int? maxWidth, int? maxHeight, UserContext userContext)
            {
                CredentialHolderId = credentialHolderId;
                MaxWidth = maxWidth;
                MaxHeight = maxHeight;
                UserContext = userContext ?? throw new ArgumentNullException(nameof(userContext));
            }

            public string CredentialHolderId { get; }
            public UserContext UserContext { get; }
            public int? MaxWidth { get; }
            public int? MaxHeight { get; }
        }
    }
}

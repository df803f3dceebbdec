/*
 * Executes device commands over the message bus. Both public entry points check their arguments
 * and funnel into ExecuteCommandAsync. That method builds a CommandExecutionRequest with a fixed
 * domain id and a five-minute validity window, sends it, and maps the ICommandExecutionResponse to
 * a CommandResult. ExecuteAccessResponseAsync differs only in adding the credential id as a
 * command parameter. Failures inside the request step are not rethrown: any exception,
 * cancellation included, is logged and returned as an unsuccessful CommandResult with code 500.
 */
namespace Ixdalin.Ams.Api.Application.Services.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using AutoMapper;

    using MassTransit;

    using Microsoft.Extensions.Logging;

    using Ixdalin.MessageBroker.Contracts.Payloads;
    using Ixdalin.MessageBroker.Contracts.RequestResponse;
    using Ixdalin.MessageBroker.Contracts.RequestResponse.Commands;

    using Ixdalin.Ams.Api.Models;
    using Ixdalin.Ams.Api.Models.Commands;
    using Ixdalin.Ams.Api.Models.Constants;

    /// <summary>
    /// Provides to command execution via message bus requests
    /// </summary>
    public class CommandExecutionProvider : ICommandExecutionProvider
    {
        #region Fields

        private readonly ILogger<CommandExecutionProvider> _logger;
        private readonly IRequestClient<ICommandExecutionRequest> _requestClient;
        private readonly IMapper _mapper;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance of <see cref="CommandExecutionProvider"/>
        /// </summary>
        /// <param name="logger">Logging utility</param>
        /// <param name="requestClient">Message bus request client</param>
        /// <param name="mapper">Pre-configured type mapper</param>
        /// <exception cref="ArgumentNullException">One of <paramref name="logger"/>, <paramref name="requestClient"/> and <paramref name="mapper"/> is <see langword="null"/></exception>
        public CommandExecutionProvider(
            ILogger<CommandExecutionProvider> logger,
            IRequestClient<ICommandExecutionRequest> requestClient,
            IMapper mapper)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _requestClient = requestClient ?? throw new ArgumentNullException(nameof(requestClient));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        #endregion

        /// <summary>
        /// Executes a command on a device
        /// </summary>
        /// <param name="context">Command context</param>
        /// <param name="userContext">User context</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns><see cref="CommandResult"/> indicating whether the command was successfully executed</returns>
        /// <exception cref="ArgumentNullException">One of <paramref name="context"/> and <paramref name="userContext"/> is <see langword="null"/></exception>
        public Task<CommandResult> ExecuteAsync(CommandContext context, UserContext userContext, CancellationToken cancellationToken = default)
        {
            // This method is not async, so these checks throw synchronously, whereas the same
            // checks inside ExecuteCommandAsync surface only through the returned task.
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (userContext == null) throw new ArgumentNullException(nameof(userContext));
            // Null parameters are allowed here because CommandExecutionRequest replaces them with
            // an empty dictionary.
            return ExecuteCommandAsync(context.DeviceId, context.CommandTypeId, null, userContext, cancellationToken);
        }

        /// <summary>
        /// Executes an access response command on a device
        /// </summary>
        /// <param name="context">Command context</param>
        /// <param name="userContext">User context</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns><see cref="CommandResult"/> indicating whether the command was successfully executed</returns>
        /// <exception cref="ArgumentNullException">One of <paramref name="context"/> and <paramref name="userContext"/> is <see langword="null"/></exception>
        public Task<CommandResult> ExecuteAccessResponseAsync(AccessResponseCommandContext context, UserContext userContext, CancellationToken cancellationToken)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (userContext == null) throw new ArgumentNullException(nameof(userContext));

            // The credential id goes under the shared CommandParameterKeys key; a null credential
            // id is not rejected and is stored as a null value.
            var parameters = new Dictionary<string, string>
            {
                {CommandParameterKeys.CredentialId, context.CredentialId}
            };

            return ExecuteCommandAsync(context.DeviceId, context.CommandTypeId, parameters, userContext, cancellationToken);
        }

        private async Task<CommandResult> ExecuteCommandAsync(string deviceId, string commandTypeId, IDictionary<string, string> parameters, UserContext userContext, CancellationToken cancellationToken)
        {
            // These ArgumentNullExceptions are raised before the try block, so they fault the
            // returned task instead of being converted into a failed CommandResult.
            if (string.IsNullOrEmpty(deviceId)) throw new ArgumentNullException(nameof(deviceId));
            if (string.IsNullOrEmpty(commandTypeId)) throw new ArgumentNullException(nameof(commandTypeId));
            if (userContext == null) throw new ArgumentNullException(nameof(userContext));

            try
            {
                // Example: a request built at 10:00 gets IssuedAt 10:00 and ExpireAfter about
                // 10:05; DateTimeOffset.Now is read twice, so the window is five minutes plus the
                // tiny gap between the two reads.
                var requestData = new CommandExecutionRequest(deviceId, "ACE", commandTypeId, DateTimeOffset.Now, DateTimeOffset.Now.AddMinutes(5), parameters, userContext);
                var response = await _requestClient.GetResponse<ICommandExecutionResponse>(requestData, cancellationToken);

                // response.Message goes straight to the mapper; a null response would throw here,
                // and the catch below would turn that into a failed result.
                var results = _mapper.Map<ICommandExecutionResponse, CommandResult>(response.Message);
                return results;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to execute command.");
                // A timeout or cancellation therefore comes back as Success false with an Error
                // carrying code 500 and the exception's message, so callers check Success rather
                // than catching exceptions.
                return new CommandResult
                {
                    Error = new Error(500, e.Message),
                    Success = false
                };
            }
        }

        /// <summary>
        /// Immutable bus message; only the domain id and user context are validated here, while the
        /// device and command type ids are checked by ExecuteCommandAsync before construction.
        /// </summary>
        private class CommandExecutionRequest : ICommandExecutionRequest
        {
            public CommandExecutionRequest(string deviceId, string domainId, string commandTypeId, DateTimeOffset issuedAt, DateTimeOffset expireAfter, IDictionary<string, string> parameters, UserContext userContext)
            {
                if (string.IsNullOrEmpty(domainId)) throw new ArgumentNullException(nameof(domainId));

                DeviceId = deviceId;
                DomainId = domainId;
                CommandTypeId = commandTypeId;
                IssuedAt = issuedAt;
                ExpireAfter = expireAfter;
                // Null parameters become an empty dictionary, so consumers never receive a null
                // Parameters.
                Parameters = parameters ?? new Dictionary<string, string>();
                UserContext = userContext ?? throw new ArgumentNullException(nameof(userContext));
            }

            public string DeviceId { get; }
            public string CommandTypeId { get; }
            public DateTimeOffset IssuedAt { get; }
            public DateTimeOffset ExpireAfter { get; }
            public IDictionary<string, string> Parameters { get; }
            public UserContext UserContext { get; }
            public string DomainId { get; }
        }
    }
}

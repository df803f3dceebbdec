/*
 * Declares two ways to execute a command for a user, each yielding a CommandResult: one takes a
 * general command context, the other an access-response context.
 */
using Ixdalin.Ams.Api.Models.Commands;
using Ixdalin.MessageBroker.Contracts.Payloads;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services.Commands
{
	public interface ICommandExecutionProvider
	{
		Task<CommandResult> ExecuteAsync(CommandContext context, UserContext userContext, CancellationToken cancellationToken = default);

		/// <summary>
		/// Unlike ExecuteAsync, this method gives the cancellation token no default, so callers
		/// must pass one.
		/// </summary>
		Task<CommandResult> ExecuteAccessResponseAsync(AccessResponseCommandContext context, UserContext userContext, CancellationToken cancellationToken);
	}
}

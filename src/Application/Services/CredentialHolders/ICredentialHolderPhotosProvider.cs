/*
 * Declares fetching a credential holder's photo by holder id for a user context, with an optional
 * maximum width and height that default to null.
 */
using Ixdalin.Ams.Api.Models.Credentials;
using Ixdalin.MessageBroker.Contracts.Payloads;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services.CredentialHolders
{
	public interface ICredentialHolderPhotosProvider
	{
		Task<CredentialHolderPhoto> GetPhotoAsync(string credentialHolderId, UserContext userContext, int? maxWidth = null, int? maxHeight = null, CancellationToken cancellationToken = default);
	}
}

using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models.Credentials
{
    /// <summary>
    /// Card holder domain query details response.
    /// </summary>
    public class CredentialHolderDomainQueryResponse : PagedResponse
    {
        /// <summary>
        /// Gets or sets the card holders.
        /// </summary>
        /// <value>The card holders.</value>
        public IReadOnlyList<CredentialHolder> CredentialHolders { get; set; } = new List<CredentialHolder>();
    }
}

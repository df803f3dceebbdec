using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models.Credentials
{
    /// <summary>
    /// Card domain query details response.
    /// </summary>
    public class CredentialDomainQueryResponse : PagedResponse
    {
        /// <summary>
        /// Gets or sets the credentials.
        /// </summary>
        /// <value>The credentials.</value>
        public IReadOnlyList<Credential> Credentials { get; set; } = new List<Credential>();
    }
}

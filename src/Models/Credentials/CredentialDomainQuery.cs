namespace Ixdalin.Ams.Api.Models.Credentials
{
    /// <summary>
    /// Card domain query.
    /// </summary>
    public class CredentialDomainQuery : PagedQuery
    {
        /// <summary>
        /// Gets or sets the credential identifier.
        /// </summary>
        /// <value>The credential identifier.</value>
        public string CredentialId { get; set; }

        /// <summary>
        /// Gets or sets the credential holder identifier.
        /// </summary>
        /// <value>The credential holder identifier.</value>
        public string CredentialHolderId { get; set; }

        /// <summary>
        /// Gets or sets the credential no.
        /// </summary>
        /// <value>The credential no.</value>
        public string CredentialNo { get; set; }
    }
}

namespace Ixdalin.Ams.Api.Models.Credentials
{
    /// <summary>
    /// Credential.
    /// </summary>
    public class Credential
    {
        /// <summary>
        /// Gets or sets the credential identifier.
        /// </summary>
        /// <value>The credential identifier.</value>
        public string Id { get; set; }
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

namespace Ixdalin.Ams.Api.Models.Configurations
{
    /// <summary>
    /// Returned so clients can find the login authority to get tokens from.
    /// </summary>
    public class DiscoveryDocument
    {
        /// <summary>
        /// Gets or sets the authority url.
        /// </summary>
        /// <value>
        /// The authority url.
        /// </value>
        public string AuthorityUrl { get; set; }
    }
}

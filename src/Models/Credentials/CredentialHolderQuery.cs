namespace Ixdalin.Ams.Api.Models.Credentials
{
    /// <summary>
    /// Credential holder query.
    /// </summary>
    public class CredentialHolderQuery : PagedQuery
    {
        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        /// <value>The last name.</value>
        public string LastName { get; set; }
        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        /// <value>The first name.</value>
        public string FirstName { get; set; }
        /// <summary>
        /// Gets or sets the name of the company.
        /// </summary>
        /// <value>The name of the company.</value>
        public string CompanyName { get; set; }
    }
}

using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models.Credentials
{
    /// <summary>
    /// Credential holder.
    /// </summary>
    public class CredentialHolder
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string Id { get; set; }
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
        /// <summary>
        /// Gets or sets the type of the person (employee, visitor).
        /// </summary>
        /// <value>The type of the person.</value>
        public string PersonType { get; set; }
        /// <summary>
        /// Gets or sets the credentials.
        /// </summary>
        /// <value>The credentials.</value>
        public IReadOnlyList<Credential> Credentials { get; set; } = new List<Credential>();
    }
}

using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models
{
    /// <summary>
    /// Authorization query response.
    /// </summary>
    public class AuthorizationQueryResponse
    {
        /// <summary>
        /// Gets or sets the results.
        /// </summary>
        /// <value>The results.</value>
        public IReadOnlyList<CustomClaim> Results { get; set; } = new List<CustomClaim>();
    }
}

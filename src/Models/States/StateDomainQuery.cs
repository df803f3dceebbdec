using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models.States
{
    /// <summary>
    /// State domain query.
    /// </summary>
    public class StateDomainQuery : PagedQuery
    {
        /// <summary>
        /// Gets or sets the entity ids to filter.
        /// </summary>
        /// <value>The entity ids.</value>
        public IList<string> EntityIds { get; set; }

        /// <summary>
        /// Gets or sets the state types ids to filter.
        /// </summary>
        /// <value>The state type ids.</value>
        public IList<string> StateTypeIds { get; set; }

        /// <summary>
        /// Only integration states.
        /// </summary>
        /// <value><c>true</c> if integration only; otherwise, <c>false</c>.</value>
        public bool IntegrationOnly { get; set; }
    }
}

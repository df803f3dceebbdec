using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models.States
{
    /// <summary>
    /// State domain query response.
    /// </summary>
    public class StateDomainQueryResponse : PagedResponse
    {
        /// <summary>
        /// Gets or sets the states.
        /// </summary>
        /// <value>The states.</value>
        public IReadOnlyList<State> States { get; set; } = new List<State>();
    }
}

using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models.States
{
    /// <summary>
    /// State query response.
    /// </summary>
    public class StateQueryResponse : PagedResponse
    {
        /// <summary>
        /// Gets or sets the states.
        /// </summary>
        /// <value>The states.</value>
        public IReadOnlyList<State> States { get; set; } = new List<State>();
    }
}

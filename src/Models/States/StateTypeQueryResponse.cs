using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models.States
{
    /// <summary>
    /// Represents a state type query response.
    /// </summary>
    public class StateTypeQueryResponse : PagedResponse
    {
        /// <summary>
        /// Gets or sets a collection of state types.
        /// </summary>
        public IReadOnlyList<StateType> StateTypes { get; set; } = new List<StateType>();
    }
}

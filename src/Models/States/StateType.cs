using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models.States
{
    /// <summary>
    /// Represents the state type entity.
    /// </summary>
    public class StateType : AccessTypeEntity
    {
        /// <summary>
        /// Gets or sets a collection of value types.
        /// </summary>
        public IReadOnlyList<StateValueType> StateValueTypes { get; set; } = new List<StateValueType>();
    }
}

using System;

namespace Ixdalin.Ams.Api.Models.States
{
    /// <summary>
    /// Current state of a device.
    /// </summary>
    public class State
    {
        /// <summary>
        /// Gets or sets the state source identifier.
        /// </summary>
        /// <value>The state source identifier.</value>
        public string SourceId { get; set; }

        /// <summary>
        /// Gets or sets the state type identifier.
        /// </summary>
        /// <value>The state type identifier.</value>
        public string TypeId { get; set; }

        /// <summary>
        /// Gets or sets the state value
        /// </summary>
        /// <value>The state value.</value>
        public string Value { get; set; }
        
        /// <summary>
        /// Gets or sets the last updated.
        /// </summary>
        /// <value>The last updated.</value>
        public DateTimeOffset LastUpdated { get; set; }
    }
}

using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models
{
    /// <summary>
    /// Access base entity.
    /// </summary>
    public abstract class AccessEntity
    {
        /// <summary>
        /// Shared by devices, device types and, through AccessTypeEntity, event, state and state
        /// value types.
        /// </summary>
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
    /// <summary>
    /// Access type base entity.
    /// </summary>
    public abstract class AccessTypeEntity : AccessEntity
    {
        /// <summary>
        /// Gets or sets the categories.
        /// </summary>
        /// <value>The categories.</value>
        public IEnumerable<string> Categories { get; set; } = new List<string>();
    }
}

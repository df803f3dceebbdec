using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models.Events
{
    /// <summary>
    /// Event type response.
    /// </summary>
    public class EventTypeQueryResponse : PagedResponse
    {
        /// <summary>
        /// Gets or sets the event types.
        /// </summary>
        /// <value>The event types.</value>
        public IReadOnlyList<EventType> EventTypes { get; set; } = new List<EventType>();
    }
}

namespace Ixdalin.Ams.Api.Models.Events
{
    /// <summary>
    /// Event type query.
    /// </summary>
    public class EventTypeDomainQuery : PagedQuery
    {
        /// <summary>
        /// Gets or sets the event type identifier.
        /// </summary>
        /// <value>The event type identifier.</value>
        public string EventTypeId { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        public string Category { get; set; }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>The tag.</value>
        public string Tag { get; set; }
    }
}

namespace Ixdalin.Ams.Api.Models.Events
{
    /// <summary>
    /// Event type query.
    /// </summary>
    public class EventTypeQuery : PagedQuery
    {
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
    }
}

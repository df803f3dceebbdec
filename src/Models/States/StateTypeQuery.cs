namespace Ixdalin.Ams.Api.Models.States
{
    /// <summary>
    /// Represents the DTO for state type query request.
    /// </summary>
    public class StateTypeQuery : PagedQuery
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

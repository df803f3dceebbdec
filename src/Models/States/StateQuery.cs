namespace Ixdalin.Ams.Api.Models.States
{
    /// <summary>
    /// State query.
    /// </summary>
    public class StateQuery : PagedQuery
    {
        /// <summary>
        /// Gets or sets the type identifier.
        /// </summary>
        /// <value>The type identifier.</value>
        public string TypeId { get; set; }
    }
}

namespace Ixdalin.Ams.Api.Models.States
{
    /// <summary>
    /// Definition of the state value type entity.
    /// </summary>
    public class StateValueType : AccessTypeEntity
    {
        /// <summary>
        /// Gets or sets the state type identifier.
        /// </summary>
        /// <value>The state type identifier.</value>
        public string StateTypeId { get; set; }
    }
}

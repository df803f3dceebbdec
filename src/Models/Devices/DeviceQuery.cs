namespace Ixdalin.Ams.Api.Models.Devices
{
    /// <summary>
    /// Device query.
    /// </summary>
    public class DeviceQuery : PagedQuery
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the device type identifier.
        /// </summary>
        /// <value>The device type identifier.</value>
        public string DeviceTypeId { get; set; }
    }
}

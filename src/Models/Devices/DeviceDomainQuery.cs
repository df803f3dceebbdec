namespace Ixdalin.Ams.Api.Models.Devices
{
    /// <summary>
    /// Device domain query.
    /// </summary>
    public class DeviceDomainQuery : PagedQuery
    {
        /// <summary>
        /// Gets or sets the device identifier.
        /// </summary>
        /// <value>The device identifier.</value>
        public string DeviceId { get; set; }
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
        
        /// <summary>
        /// Gets or sets  if filter for integration devices , otherwise only non-integration devices
        /// </summary>
        public bool? OnlyIntegration { get; set; }
    }
}

namespace Ixdalin.Ams.Api.Models.Devices
{
    /// <summary>
    /// Represents the DTO for device type query request.
    /// </summary>
    public class DeviceTypeQuery : PagedQuery
    {
        /// <summary>
        /// Gets or sets the device family.
        /// </summary>
        /// <value>The device family.</value>
        public string DeviceFamily { get; set; }
    }
}

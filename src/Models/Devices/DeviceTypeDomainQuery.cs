namespace Ixdalin.Ams.Api.Models.Devices
{
    /// <summary>
    /// Represents the DTO for device type domain query request.
    /// </summary>
    public class DeviceTypeDomainQuery : PagedQuery
    {
        /// <summary>
        /// Gets or sets the device type id.
        /// </summary>
        /// <value>The device type id.</value>
        public string DeviceTypeId { get; set; }

        /// <summary>
        /// Gets or sets the device family.
        /// </summary>
        /// <value>The device family.</value>
        public string DeviceFamily { get; set; }

        /// <summary>
        /// Gets or sets the device family tag.
        /// </summary>
        /// <value>The device family tag.</value>
        public string Tag { get; set; }
    }
}

using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models.Devices
{
    /// <summary>
    /// Represents a device type query response.
    /// </summary>
    public class DeviceTypeQueryResponse : PagedResponse
    {
        /// <summary>
        /// Gets or sets the list of device types.
        /// </summary>
        /// <value>The device types.</value>
        public IEnumerable<DeviceType> DeviceTypes { get; set; } = new List<DeviceType>();
    }
}

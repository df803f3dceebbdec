using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models.Devices
{
    /// <summary>
    /// Represents a device type query response at domain level.
    /// </summary>
    public class DeviceTypeDomainQueryResponse : PagedResponse
    {
        /// <summary>
        /// Gets or sets the list of device types.
        /// </summary>
        /// <value>The device types.</value>
        public IEnumerable<DeviceType> DeviceTypes { get; set; } = new List<DeviceType>();
    }
}

using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models.Devices
{
    /// <summary>
    /// Device domain response.
    /// </summary>
    public class DeviceDomainQueryResponse : PagedResponse
    {
        /// <summary>
        /// Gets or sets the devices.
        /// </summary>
        /// <value>The devices.</value>
        public IReadOnlyList<Device> Devices { get; set; } = new List<Device>();
    }
}

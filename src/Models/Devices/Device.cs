/*
 * Device entity that adds a parent id, a device type id and a capability list to the shared entity
 * fields.
 */
using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models.Devices
{
    /// <summary>
    /// Represents the device entity.
    /// </summary>
    public class Device : AccessEntity
    {
        public string ParentId { get; set; }
        public string DeviceTypeId { get; set; }
        public IReadOnlyList<string> Capabilities { get; set; } = new List<string>();
    }
}

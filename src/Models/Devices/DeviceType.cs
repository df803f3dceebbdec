/*
 * Device type entity listing the state, event and command type ids that apply to it; each list
 * starts empty rather than null.
 */
using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models.Devices
{
    public class DeviceType : AccessEntity
    {
        public string DeviceFamily { get; set; }

        public IEnumerable<string> StateTypeIds { get; set; } = new List<string>();

        public IEnumerable<string> EventTypeIds { get; set; } = new List<string>();

        public IEnumerable<string> CommandTypeIds { get; set; } = new List<string>();
    }
}

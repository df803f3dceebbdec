/*
 * Names a device and a command type; [Required] validation fails when either is null or empty.
 */
using System.ComponentModel.DataAnnotations;

namespace Ixdalin.Ams.Api.Models.Commands
{
    public class CommandContext
    {
        [Required]
        public string DeviceId { get; set; }

        [Required]
        public string CommandTypeId { get; set; }
    }
}

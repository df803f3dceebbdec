/*
 * Names a device, command type and credential; [Required] validation fails when any of the three
 * is null or empty.
 */
using System.ComponentModel.DataAnnotations;

namespace Ixdalin.Ams.Api.Models.Commands
{
    public class AccessResponseCommandContext
    {
        [Required]
        public string DeviceId { get; set; }

        [Required]
        public string CommandTypeId { get; set; }

        [Required]
        public string CredentialId { get; set; }
    }
}

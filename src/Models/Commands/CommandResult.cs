/*
 * Reports a command's outcome as a success flag, an error object and a string-to-string payload.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Ixdalin.Ams.Api.Models.Commands
{
    public class CommandResult
    {
        [Required]
        public bool Success { get; set; }

        public Error Error { get; set; }

        /// <summary>
        /// Starts as an empty dictionary, so a result with no payload shows no entries rather than
        /// null.
        /// </summary>
        public IReadOnlyDictionary<string, string> Payload { get; set; } = new Dictionary<string, string>();
    }
}

/*
 * Error payload pairing a required numeric code with an optional message, which stays null when it
 * is omitted.
 */
using System.ComponentModel.DataAnnotations;

namespace Ixdalin.Ams.Api.Models
{
    public class Error
    {
        public Error()
        {
        }

        public Error(int code, string message = null)
        {
            Code = code;
            Message = message;
        }

        public string Message { get; set; }

        [Required]
        public int Code { get; set; }
    }
}

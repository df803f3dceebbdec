/*
 * API-specific exception offering the standard constructors: none, message only, or message plus
 * inner exception.
 */
using System;

namespace Ixdalin.Ams.Api.Models
{
    public class AmsApiException : Exception
    {
        public AmsApiException()
        {
        }

        public AmsApiException(string message) : base(message)
        {
        }

        public AmsApiException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

using System;

namespace Ixdalin.Ams.Api.Models
{
    /// <summary>
    /// Represents a custom claim.
    /// </summary>
    public class CustomClaim
    {
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public string Value { get; set; }
    }
}

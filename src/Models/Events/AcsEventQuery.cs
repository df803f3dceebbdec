using System;

namespace Ixdalin.Ams.Api.Models.Events
{
    /// <summary>
    /// Acs event query.
    /// </summary>
    public class AcsEventQuery : PagedQuery
    {
        /// <summary>
        /// Gets or sets the device identifier.
        /// </summary>
        /// <value>The device identifier.</value>
        public string DeviceId { get; set; }

        /// <summary>
        /// Gets or sets the credential holder identifier.
        /// </summary>
        /// <value>The credential holder identifier.</value>
        public string CredentialHolderId { get; set; }

        /// <summary>
        /// Gets or sets the credential identifier.
        /// </summary>
        /// <value>The credential identifier.</value>
        public string CredentialId { get; set; }

        /// <summary>
        /// Gets or sets the created from.
        /// </summary>
        /// <value>The created from.</value>
        public DateTimeOffset? CreatedFrom { get; set; }

        /// <summary>
        /// Gets or sets the created until.
        /// </summary>
        /// <value>The created until.</value>
        public DateTimeOffset? CreatedUntil { get; set; }
    }
}

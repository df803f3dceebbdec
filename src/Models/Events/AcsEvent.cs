using System;
using System.ComponentModel.DataAnnotations;

namespace Ixdalin.Ams.Api.Models.Events
{
    /// <summary>
    /// Represents device access/incident event.
    /// </summary>
    public class AcsEvent
    {
        /// <summary>
        /// Gets or sets the event identifier.
        /// </summary>
        /// <value>The event identifier.</value>
        public string Id { get; set; }
        /// <summary>
        /// Gets or sets the event type identifier.
        /// </summary>
        /// <value>The event type identifier.</value>
        public string EventTypeId { get; set; }

        /// <summary>
        /// Gets or sets the event display text.
        /// </summary>
        /// <value>The event display text.</value>
        public string DisplayText { get; set; }
        /// <summary>
        /// Gets or sets the device identifier.
        /// </summary>
        /// <value>The device identifier.</value>
        public string DeviceId { get; set; }
        /// <summary>
        /// Gets or sets the device name.
        /// </summary>
        /// <value>The device name.</value>
        public string DeviceName { get; set; }
        /// <summary>
        /// Gets or sets the credential holder identifier.
        /// </summary>
        /// <value>The credential holder identifier.</value>
        public string CredentialHolderId { get; set; }
        /// <summary>
        /// Gets or sets the credential holder first name.
        /// </summary>
        /// <value>The credential holder first name.</value>
        public string CredentialHolderFirstName { get; set; }
        /// <summary>
        /// Gets or sets the credential holder last name.
        /// </summary>
        /// <value>The credential holder last name.</value>
        public string CredentialHolderLastName { get; set; }
        /// <summary>
        /// Gets or sets the credential identifier.
        /// </summary>
        /// <value>The credential identifier.</value>
        public string CredentialId { get; set; }
        /// <summary>
        /// Gets or sets the credential no (human identifier).
        /// </summary>
        /// <value>The credential no.</value>
        public string CredentialNo { get; set; }
        /// <summary>
        /// Gets or sets the event creation time.
        /// </summary>
        /// <value>The creation time.</value>
        [Required]
        public DateTimeOffset CreationTime { get; set; }
        /// <summary>
        /// Gets or sets the logged time.
        /// </summary>
        /// <value>The logged time.</value>
        [Required]
        public DateTimeOffset LoggedTime { get; set; }
        /// <summary>
        /// Gets or sets the expiration time.
        /// </summary>
        /// <value>The expiration time.</value>
        public DateTimeOffset? ExpirationTime { get; set; }
    }
}

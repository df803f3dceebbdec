namespace Ixdalin.Ams.Api.Models.Credentials
{
    /// <summary>
    /// Card holder photo.
    /// </summary>
    public class CredentialHolderPhoto
    {
        /// <summary>
        /// Gets or sets the card holder identifier.
        /// </summary>
        /// <value>The card holder identifier.</value>
        public string CredentialHolderId { get; set; }
        /// <summary>
        /// Gets or sets the type of the image.
        /// </summary>
        /// <value>The type of the image.</value>
        public string ImageType { get; set; }
        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        /// <value>The image.</value>
        public byte[] Image { get; set; }
    }
}

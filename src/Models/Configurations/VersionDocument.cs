using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models.Configurations
{
    /// <summary>
    /// A versions dto that is returned when querying for the version.
    /// </summary>
    public class VersionDocument
    {
        /// <summary>
        /// The (deprecated) product version. Will be removed in the near future and must therefore no longer be used.
        /// Please use <see cref="AssemblyVersion"/> or <see cref="ProductVersion"/>.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// The process version number of the Api. This version represents the version number which was created at
        /// post-build process.
        /// </summary>
        public string AssemblyVersion { get; set; }

        /// <summary>
        /// The product version of the Api.
        /// </summary>
        public string ProductVersion { get; set; }

        /// <summary>
        /// A list of API versions supported by the Api.
        /// </summary>
        public IReadOnlyList<string> SupportedVersions { get; set; } = new List<string>();

        /// <summary>
        /// A list of API versions deprecated by the Api. These versions will be removed in future releases.
        /// </summary>
        public IReadOnlyList<string> DeprecatedVersions { get; set; } = new List<string>();
    }
}

using System.Runtime.Serialization;
using Iris.Hub.Core.Model;

namespace Iris.Hub.Core.Api.Legacy
{
    /// <summary>
    /// Container for serializing/deserializing product versions through the API.
    /// </summary>
    [DataContract(Namespace = Namespaces.Api, Name = "ProductVersion")]
    public class ReleaseDto
    {
        /// <summary>
        /// Major version number indicating release type or overhaul
        /// </summary>
        [DataMember]
        public int Major { get; set; }

        /// <summary>
        /// Minor version number indicating release cycle
        /// </summary>
        [DataMember]
        public int Minor { get; set; }

        /// <summary>
        /// Build version number indicating maintence or bug-fix level
        /// </summary>
        [DataMember]
        public int Build { get; set; }

        /// <summary>
        /// Revision version number indicating internal use
        /// </summary>
        [DataMember]
        public int Revision { get; set; }

        /// <summary>
        /// Brief description of this release
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// External URL for where this release can be downloaded
        /// </summary>
        [DataMember]
        public string DownloadUrl { get; set; }

        /// <summary>
        /// External URL for where the release notes can be located
        /// </summary>
        [DataMember]
        public string HelpUrl { get; set; }

        /// <summary>
        /// Used when a caller builds the DTO itself; leaves every field at its default.
        /// </summary>
        public ReleaseDto() { }

        public ReleaseDto(Release model)
        {
            // A null model yields a DTO with all version numbers 0 and all strings null.
            if (model == null)
                return;

            Major = model.Major;
            Minor = model.Minor;
            Build = model.Build;
            Revision = model.Revision;
            Description = model.Description;
            // DownloadUrl stays null unless both the download link and its inner Link are present.
            DownloadUrl = model.DownloadLink != null && model.DownloadLink.Link != null ? model.DownloadLink.Link.Address : null;
            // HelpUrl follows the same rule with the help link.
            HelpUrl = model.HelpLink != null && model.HelpLink.Link != null ? model.HelpLink.Link.Address : null;
        }
    }
}

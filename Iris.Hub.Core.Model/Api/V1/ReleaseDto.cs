using System;
using System.Runtime.Serialization;
using Iris.Hub.Core.Model;
using Newtonsoft.Json;

namespace Iris.Hub.Core.Api.V1
{
    /// <summary>
    /// Container for serializing/deserializing product versions through the API.
    /// </summary>
    [DataContract(Namespace = Namespaces.Api, Name = "Release")]
    public class ReleaseDto
    {
        /// <summary>
        /// Derived from the four version numbers and excluded from both serializers.
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public string Name
        {
            get
            {
                return $"IRIS {Version}";
            }
        }

        [IgnoreDataMember]
        [JsonIgnore]
        public Version Version
        {
            get
            {
                // System.Version throws ArgumentOutOfRangeException if any of the four parts is
                // negative.
                return new Version(Major, Minor, Build, Revision);
            }
            // A null value throws here, before any part is set.
            set
            {
                // Major and Minor are copied unclamped.
                Major = value.Major;
                Minor = value.Minor;
                // Version reports -1 for parts it was not given, so new Version(2, 1) stores Build
                // 0 and Revision 0. Without this clamp the getter would throw.
                Build = Math.Max(0, value.Build);
                Revision = Math.Max(0, value.Revision);
            }
        }

        /// <summary>
        /// Major version number indicating release type or overhaul
        /// </summary>
        [DataMember(Order = 1)]
        public int Major { get; set; }

        /// <summary>
        /// Minor version number indicating release cycle
        /// </summary>
        [DataMember(Order = 2)]
        public int Minor { get; set; }

        /// <summary>
        /// Build version number indicating maintence or bug-fix level
        /// </summary>
        [DataMember(Order = 3)]
        public int Build { get; set; }

        /// <summary>
        /// Revision version number indicating internal use
        /// </summary>
        [DataMember(Order = 4)]
        public int Revision { get; set; }

        /// <summary>
        /// Brief description of this release
        /// </summary>
        [DataMember(Order = 5)]
        public string Description { get; set; }

        /// <summary>
        /// External URL for where this release can be downloaded
        /// </summary>
        [DataMember(Order = 6)]
        public string DownloadUrl { get; set; }

        /// <summary>
        /// External URL for where the release notes can be located
        /// </summary>
        [DataMember(Order = 7)]
        public string HelpUrl { get; set; }

        public ReleaseDto() { }

        public ReleaseDto(Release model)
        {
            if (model == null)
                return;

            Major = model.Major;
            Minor = model.Minor;
            Build = model.Build;
            Revision = model.Revision;
            Description = model.Description;
            DownloadUrl = model.DownloadLink != null && model.DownloadLink.Link != null ? model.DownloadLink.Link.Address : null;
            HelpUrl = model.HelpLink != null && model.HelpLink.Link != null ? model.HelpLink.Link.Address : null;
        }
    }
}

/*
 * Describes one IRIS release: a four-part version kept as separate integer columns, a description,
 * and join rows to its files and links. The Version property converts between those integers and
 * System.Version, and Name is derived from it. Among the links, the download and help links are
 * picked by the joined Link's name and cached, and OtherLinks returns the rest. Copy duplicates
 * the scalars and, for a deep copy, the file and link join rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;

namespace Iris.Hub.Core.Model
{
    [DataContract]
    public class Release : ModelEntity, IFiles<ReleaseFile>, ILinks<ReleaseLink>
    {
        public const string DownloadLinkName = "Download";
        public const string HelpLinkName = "Help";
        /// <summary>
        /// These back the DownloadLink and HelpLink getters. A link is cached only once it is
        /// found, and nothing clears the cache when Links changes.
        /// </summary>
        private ReleaseLink _downloadLink;
        private ReleaseLink _helpLink;

        [NotMapped]
        [JsonIgnore]
        public override string Name => "IRIS " + Version;

        [NotMapped]
        [JsonIgnore]
        [Display(Name = "Version")]
        public Version Version
        {
            // A new Version is built on each read from the four stored integers, so a change to
            // any of them shows up at once.
            get { return new Version(Major, Minor, Build, Revision); }
            set
            {
                Major = value.Major;
                Minor = value.Minor;
                Build = Math.Max(value.Build, 0);
                Revision = Math.Max(value.Revision, 0);
            }
        }

        [Required]
        [DataMember]
        public int Major { get; set; }

        [Required]
        [DataMember]
        public int Minor { get; set; }

        [Required]
        [DataMember]
        public int Build { get; set; }

        [Required]
        [DataMember]
        public int Revision { get; set; }

        [Required]
        [StringLength(1000)]
        [DataType(DataType.MultilineText)]
        [DataMember]
        public string Description { get; set; }

        [IgnoreDataMember]
        public virtual ICollection<ReleaseFile> Files { get; set; }

        [IgnoreDataMember]
        public virtual ICollection<ReleaseLink> Links { get; set; }

        [NotMapped]
        [Display(Name = "Download Link")]
        public ReleaseLink DownloadLink
        {
            get
            {
                if (_downloadLink != null) return _downloadLink;

                if (Links != null)
                {
                    // Matches on the joined Link's Name ignoring case, so each link's Join must be
                    // loaded. When several links match, the one with the highest JoinId wins.
                    _downloadLink = Links.Where(rl => rl.Join.Name.Equals(DownloadLinkName, StringComparison.OrdinalIgnoreCase))
                        .OrderByDescending(rl => rl.JoinId).FirstOrDefault();
                    return _downloadLink;
                }
                // When Links is not loaded this returns null without caching anything, so a later
                // call can still find the link.
                return null;
            }
        }

        [NotMapped]
        [Display(Name = "Help Link")]
        public ReleaseLink HelpLink
        {
            get
            {
                if (_helpLink != null) return _helpLink;
                if (Links != null)
                {
                    _helpLink = Links.Where(rl => rl.Join.Name.Equals(HelpLinkName, StringComparison.OrdinalIgnoreCase))
                        .OrderByDescending(rl => rl.JoinId).FirstOrDefault();
                    return _helpLink;
                }
                return null;
            }
        }

        [NotMapped]
        [Display(Name = "Links")]
        public IEnumerable<ReleaseLink> OtherLinks
        {
            get
            {
                if (Links == null) return Enumerable.Empty<ReleaseLink>();
                // A deferred query that leaves out, by JoinId, whichever of the download and help
                // links exist. If neither is found, every link is returned.
                return Links.Where(l => ((DownloadLink == null || l.JoinId != DownloadLink.JoinId) && (HelpLink == null || l.JoinId != HelpLink.JoinId)));
            }
        }

        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var copy = new Release();
            copy.Copy(this, deep, keepIds);
            return copy;
        }

        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            if (sourceModel == null || (!(sourceModel is Release)))
                throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(Release).Name);

            var objectToCopy = (Release)sourceModel;
            base.Copy(objectToCopy, deep, keepIds);
            Major = objectToCopy.Major;
            Minor = objectToCopy.Minor;
            Build = objectToCopy.Build;
            Revision = objectToCopy.Revision;
            Description = objectToCopy.Description;

            // Only the ids of file and link rows are copied, not their Parent and Join objects.
            // The link caches are not carried either, so the copy looks up its download and help
            // links from its own new Links.
            if (deep)
            {
                if (objectToCopy.Files != null && objectToCopy.Files.Count > 0)
                {
                    Files = new List<ReleaseFile>(objectToCopy.Files.Count);
                    foreach (var joinModel in objectToCopy.Files)
                    {
                        Files.Add(new ReleaseFile
                        {
                            ParentId = keepIds ? joinModel.ParentId : 0,
                            JoinId = joinModel.JoinId
                        });
                    }
                }

                if (objectToCopy.Links != null && objectToCopy.Links.Count > 0)
                {
                    Links = new List<ReleaseLink>(objectToCopy.Links.Count);
                    foreach (var joinModel in objectToCopy.Links)
                    {
                        Links.Add(new ReleaseLink
                        {
                            ParentId = keepIds ? joinModel.ParentId : 0,
                            JoinId = joinModel.JoinId
                        });
                    }
                }
            }
        }
    }
}

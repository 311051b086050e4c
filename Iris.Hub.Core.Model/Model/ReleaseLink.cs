/*
 * Joins a Release to a Link record in the same way as ReleaseFile. ParentId and JoinId are stored
 * in ReleaseId and LinkId columns and aliased by NotMapped properties with those names. Release
 * reads the joined Link's Name to tell its download and help links apart from the rest.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;

namespace Iris.Hub.Core.Model
{
    [DataContract]
    [Description("Release Link")]
    public class ReleaseLink : ModelChildJoin<Release, Link>
    {
        [Column("ReleaseId", Order = 1)]
        public override int ParentId { get; set; }

        [Column("LinkId", Order = 2)]
        public override int JoinId { get; set; }

        [NotMapped]
        [DataMember]
        public int ReleaseId
        {
            get { return ParentId; }
            set { ParentId = value; }
        }

        [NotMapped]
        [JsonIgnore]
        public Release Release
        {
            get { return Parent; }
            set { Parent = value; }
        }

        [NotMapped]
        [Display(Name = "Release")]
        public string ReleaseName => Parent == null ? string.Empty : Parent.Name;

        [NotMapped]
        [Required]
        [DataMember]
        public int LinkId
        {
            get { return JoinId; }
            set { JoinId = value; }
        }

        [NotMapped]
        [JsonIgnore]
        public Link Link
        {
            get { return Join; }
            set { Join = value; }
        }

        [NotMapped]
        [Display(Name = "Link")]
        public string LinkName => Join == null ? string.Empty : Join.Name;
    }
}

/*
 * Joins a Release to a shared File record. ParentId and JoinId are stored as ReleaseId and FileId
 * columns. The NotMapped ReleaseId, FileId, Release and File properties alias the inherited
 * members so callers can use domain names, and the object aliases are kept out of JSON.
 * ReleaseName and FileName fall back to an empty string when the related object is not loaded.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;
using File = Miroro.Common.Core.Model.File;

namespace Iris.Hub.Core.Model
{
    [DataContract]
    [Description("Release File")]
    public class ReleaseFile : ModelChildJoin<Release, File>
    {
        [Column("ReleaseId", Order = 1)]
        public override int ParentId { get; set; }

        [Column("FileId", Order = 2)]
        public override int JoinId { get; set; }

        [NotMapped]
        [Display(Name = "Release")]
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
        [Display(Name = "File")]
        [DataMember]
        public int FileId
        {
            get { return JoinId; }
            set { JoinId = value; }
        }

        [NotMapped]
        [JsonIgnore]
        public File File
        {
            get { return Join; }
            set { Join = value; }
        }

        [NotMapped]
        [Display(Name = "File")]
        public string FileName => Join == null ? string.Empty : Join.Name;
    }
}

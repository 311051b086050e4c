/*
 * Joins a resource certification to a file. The base class's ParentId and JoinId are mapped to the
 * ResourceCertificationId and FileId columns. The unmapped properties of the same names are
 * aliases that read and write those two base properties, so setting FileId changes JoinId and the
 * reverse. Navigation properties are excluded from JSON, and the name properties return an empty
 * string when the related object is not loaded.
 */
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model {

    /// <summary>
    /// Associates a File with a ResourceCertification (a join between ResourceCertification and File)
    /// </summary>
    [DataContract]
    [Description("Resource Certification File")]
    public class ResourceCertificationFile : ModelChildJoin<ResourceCertification, File>
    {
        /// <summary>
        /// ID of the associated ResourceCertification
        /// </summary>
        [Column("ResourceCertificationId", Order = 1)]
        public override int ParentId { get; set; }

        /// <summary>
        /// ID of the associated File
        /// </summary>
        [Column("FileId", Order = 2)]
        public override int JoinId { get; set; }

        #region not mapped to db

        /// <summary>
        /// Alias for ParentId; setting it changes the mapped ParentId column value.
        /// </summary>
        [NotMapped]
        [Display(Name = "Resource Certification")]
        [DataMember]
        public int ResourceCertificationId
        {
            get
            {
                return ParentId;
            }
            set
            {
                ParentId = value;
            }
        }

        [NotMapped]
        [JsonIgnore]
        public ResourceCertification ResourceCertification { get { return Parent; } set { Parent= value; } }

        [NotMapped]
        [Display(Name = "Resource Certification")]
        public string ResourceCertificationName
        {
            get
            {
                return Parent == null ? string.Empty : Parent.Name;
            }
        }

        /// <summary>
        /// Alias for JoinId; marked Required, while the certification id alias is not.
        /// </summary>
        [NotMapped]
        [Required]
        [Display(Name = "File")]
        [DataMember]
        public int FileId
        {
            get
            {
                return JoinId;
            }
            set
            {
                JoinId = value;
            }
        }
        [NotMapped]
        [JsonIgnore]
        public File File { get { return Join; } set { Join= value; } }

        [NotMapped]
        [Display(Name = "File")]
        public string FileName
        {
            get
            {
                return Join == null ? string.Empty : Join.Name;
            }
        }

        #endregion not mapped to db
    }
}

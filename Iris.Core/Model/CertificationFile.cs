using Iris.Core.Infrastructure;

using Miroro.Common.Core.Model;

using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Newtonsoft.Json;


namespace Iris.Core.Model
{
    /// <summary>
    /// Join row from a Certification to a File. ParentId and JoinId map to columns CertificationId
    /// and FileId, in that column order. Of the ids, only the aliases below carry DataMember, so
    /// they are what the data contract serialises.
    /// </summary>
    [DataContract]
    [Description("Certification File")]
    public class CertificationFile : ModelChildJoin<Certification, File>
    {

        /// <summary>
        /// Id of parent Certification
        /// </summary>
        [Column("CertificationId", Order = 1)]
        public override int ParentId { get; set; }

        /// <summary>
        /// Id of File being Child Joined to parent
        /// </summary>
        [Column("FileId", Order = 2)]
        public override int JoinId { get; set; }



        /// <summary>
        /// Alias for ParentId
        /// </summary>
        [NotMapped, Display(Name = "Certification"), DataMember]
        public int CertificationId
        {
            // Has no storage of its own. Reads and writes go straight to ParentId, so both names
            // always hold the same value.
            get { return ParentId; }
            set { ParentId = value; }
        }

        /// <summary>
        /// Navigation Property (for EntityFramework) mapped to ParentId, but with screen for Certification
        /// </summary>
        [NotMapped, JsonIgnore]
        public Certification Certification
        {
            // JsonIgnore keeps the parent Certification graph out of JSON output. Only the id
            // alias travels.
            get { return Parent; }
            set { Parent = value; }
        }


        /// <summary>
        /// Name (for screen) of Certification of ParentId
        /// </summary>
        [NotMapped, Display(Name = "Certification"), ViewOptions(Tooltip = "Enter Certification Name.  Example:  Identify Professional/Technical Certification Descriptions such as Personnel Certification (Incident Management), Equipment Certifications, or Trade Certifications, i.e. Master Welder.")]
        public string CertificationName { get { return Parent == null ? string.Empty : Parent.Name; } }
 


 
     
        /// <summary>
        /// Alias for JoinId
        /// </summary>
        [NotMapped, Display(Name = "File"), DataMember]
        [Required]
        public int FileId
        {
            // Same storage as JoinId. Setting FileId changes the mapped FileId column.
            get { return JoinId; }
            set { JoinId = value; }
        }

        /// <summary>
        /// Navigation Property mapped to JoinId
        /// </summary>
        [NotMapped, JsonIgnore]
        public File File
        {
            // Alias over Join. FileName below returns an empty string while this is not loaded.
            get { return Join; }
            set { Join = value; }
        }


        /// <summary>
        /// Name (for screen)
        /// </summary>
        [NotMapped, Display(Name = "File"), ViewOptions(Tooltip = "The Certification File allows an upload of the Certification Documents in a varity of formats.")]
        public string FileName { get { return Join == null ? string.Empty : Join.Name; } }
    }
}

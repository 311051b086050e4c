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
    /// Join row from a Certification to a Link. ParentId and JoinId map to columns CertificationId
    /// and LinkId, in that order. Only the aliases carry DataMember for serialisation.
    /// </summary>
    [DataContract]
    [Description("Certification Link")]
    public class CertificationLink : ModelChildJoin<Certification, Link>
    {
        /// <summary>
        /// Id of parent Certification
        /// </summary>
        [Column("CertificationId", Order = 1)]
        public override int ParentId { get; set; }

        /// <summary>
        /// Id of Link being Child Joined to parent
        /// </summary>
        [Column("LinkId", Order = 2)]
        public override int JoinId { get; set; }



        /// <summary>
        /// Alias for ParentId
        /// </summary>
        [NotMapped, Display(Name = "Certification"), DataMember]
        public int CertificationId
        {
            // No storage of its own. It is a view of ParentId, so the two never differ.
            get { return ParentId; }
            set { ParentId = value; }
        }

        /// <summary>
        /// Navigation Property (for EntityFramework) mapped to ParentId, but with screen for Certification
        /// </summary>
        [NotMapped, JsonIgnore]
        public Certification Certification
        {
            // JsonIgnore keeps the parent Certification out of JSON. Only CertificationId is sent.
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
        [NotMapped, Display(Name = "Link"), DataMember]
        [Required]
        public int LinkId
        {
            // Same storage as JoinId, so writes land in the LinkId column.
            get { return JoinId; }
            set { JoinId = value; }
        }

        /// <summary>
        /// Navigation Property mapped to JoinId
        /// </summary>
        [NotMapped, JsonIgnore]
        public Link Link
        {
            // Alias over Join. LinkName is empty while this is not loaded.
            get { return Join; }
            set { Join = value; }
        }


        /// <summary>
        /// Name (for screen)
        /// </summary>
        [NotMapped, Display(Name = "Link")]
        public string LinkName { get { return Join == null ? string.Empty : Join.Name; } }
    }
}

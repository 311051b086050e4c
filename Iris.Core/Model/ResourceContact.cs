/*
 * Joins a resource to a contact type and a contact. The inherited ParentId and JoinId are stored
 * as the ResourceId and TypeId columns, in that order, and are exposed again under those names;
 * Type mirrors the inherited Join object. ContactId is a separate required foreign key to the
 * contact itself.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
    [DataContract]
    [Description("Resource Contact")]
    public class ResourceContact : ModelChildJoin<Resource, ContactType>
    {
        [Column("ResourceId", Order = 1)]
        public override int ParentId { get; set; }

        [Column("TypeId", Order = 2)]
        public override int JoinId { get; set; }

		[NotMapped]
		[Display(Name = "Resource")]
		[DataMember]
		public int ResourceId { get { return ParentId; } set { ParentId = value; } }

		[NotMapped]
		[JsonIgnore]
		public Resource Resource { get { return Parent; } set { Parent = value; } }

        [NotMapped]
        [Display(Name = "Resource")]
        public string ResourceName { get { return (Parent == null) ? string.Empty : Parent.Name; } }

        /// <summary>
        /// Unmapped alias of JoinId, so TypeId and JoinId always hold the same value.
        /// </summary>
        [NotMapped]
		[Required]
        [Display(Name = "Type")]
		[DataMember]
        public int TypeId { get { return JoinId; } set { JoinId = value; } }

        [NotMapped]
		[JsonIgnore]
        public ContactType Type { get { return Join; } set { Join = value; } }
		
        /// <summary>
        /// Empty string when the contact type object is not set.
        /// </summary>
        [NotMapped]
        [Display(Name = "Type")]
        public string TypeName { get { return (Join == null) ? string.Empty : Join.Name; } }

		[Required]
		[Display(Name = "Contact")]
		[DataMember]
		public int ContactId { get; set; }
		
        [ForeignKey("ContactId")]
		[JsonIgnore]
        public virtual Contact Contact { get; set; }
		
        [NotMapped]
        [Display(Name = "Contact")]
        public string ContactName { get { return (Contact == null) ? string.Empty : Contact.Name; } }
    }
}

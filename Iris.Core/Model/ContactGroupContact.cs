/*
 * A link row that joins a contact group to a contact, stored in the GroupId and ContactId columns.
 * The named properties are unmapped aliases over the base ParentId, JoinId, Parent and Join
 * members. Writing GroupId or Group therefore changes the same underlying value that ParentId or
 * Parent reads, and the same holds for the contact side.
 */
using Newtonsoft.Json;
using Miroro.Common.Core.Model;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Iris.Core.Model
{
    [DataContract, Description("Group Contact")]
    public class ContactGroupContact : ModelChildJoin<ContactGroup, Contact>
    {
        [Column("GroupId", Order = 1)]
        public override int ParentId { get; set; }

        [Column("ContactId", Order = 2)]
        public override int JoinId { get; set; }

        [NotMapped]
        [Display(Name = "Group"), DataMember]
        public int GroupId
        {
            get { return ParentId; }
            set { ParentId = value; }
        }

        [NotMapped]
        [JsonIgnore]
        public ContactGroup Group
        {
            get { return Parent; }
            set { Parent = value; }
        }

        /// <summary>
        /// Returns an empty string rather than null when the group is not loaded, which display
        /// code can rely on.
        /// </summary>
        [NotMapped]
        [Display(Name = "Group")]
        public string GroupName { get { return Parent == null ? string.Empty : Parent.Name; } }

        /// <summary>
        /// Required and DataMember sit on the alias, so validation and serialization see ContactId
        /// while storage uses the JoinId column.
        /// </summary>
        [NotMapped]
        [Required]
        [Display(Name = "Contact"), DataMember]
        public int ContactId {
            get { return JoinId; }
            set { JoinId = value; }
        }

        [NotMapped]
        [JsonIgnore]
        public Contact Contact {
            get { return Join; }
            set { Join = value; }
        }

        [NotMapped]
        [Display(Name = "Contact")]
        public string ContactName { get { return Join == null ? string.Empty : Join.Name; } }
    }
}

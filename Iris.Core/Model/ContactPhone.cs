/*
 * A link row that joins a contact to a phone type, carrying the phone number itself. ContactId,
 * Contact, TypeId and Type are unmapped aliases over the base ParentId, Parent, JoinId and Join
 * members, stored in the ContactId and TypeId columns. Within this class, DataMember marks only
 * ContactId, TypeId and Phone for serialization.
 */
using Newtonsoft.Json;
using Miroro.Common.Core.Model;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using ModelPhoneType = Iris.Core.Model.PhoneType;

namespace Iris.Core.Model
{
    [DataContract, Description("Contact Phone")]
    public class ContactPhone : ModelChildJoin<Contact, ModelPhoneType>
    {
        [Column("ContactId", Order = 1)]
        public override int ParentId { get; set; }

        [Column("TypeId", Order = 2)]
        public override int JoinId { get; set; }

        [NotMapped]
        [Display(Name = "Contact"), DataMember]
        public int ContactId
        {
            get { return ParentId; }
            set { ParentId = value; }
        }

        [NotMapped]
        [JsonIgnore]
        public Contact Contact
        {
            get { return Parent; }
            set { Parent = value; }
        }

        /// <summary>
        /// Returns an empty string rather than null when the contact is not loaded.
        /// </summary>
        [NotMapped]
        [Display(Name = "Contact")]
        public string ContactName { get { return Parent == null ? string.Empty : Parent.Name; } }

        /// <summary>
        /// The type is required, so every phone entry names a type. The import handler also checks
        /// that a contact does not use the same type twice.
        /// </summary>
        [NotMapped]
        [Required, Display(Name = "Type"), DataMember]
        [ViewOptions(Tooltip = "Please select a Phone Type from the dropdown list.")]
        public int TypeId {
            get { return JoinId; }
            set { JoinId = value; }
        }

        [NotMapped]
        [JsonIgnore]
        public PhoneType Type {
            get { return Join; }
            set { Join = value; }
        }

        /// <summary>
        /// Returns an empty string rather than null when the phone type is not loaded.
        /// </summary>
        [NotMapped]
        [Display(Name = "Type")]
        public string TypeName { get { return Join == null ? string.Empty : Join.Name; } }

        /// <summary>
        /// The phone number must be present, must pass the Phone format check, and can be at most
        /// 25 characters.
        /// </summary>
        [Required]
        [Phone]
        [StringLength(25)]
        [DataMember]
        [ViewOptions(Tooltip = "Please enter a valid Phone Number.  Example: (800) 555-1212.")]
        public string Phone { get; set; }
    }
}

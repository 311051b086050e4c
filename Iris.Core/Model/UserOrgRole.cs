/*
 * Join row giving a user a role in an organization, keyed on UserId, OrgId and RoleId in that
 * order. It implements IModelOrg through its OrgId and Org members. The ids are serialized, while
 * the navigation properties are kept out of JSON and surfaced as name properties for display.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
    [Description("User Organization Role"), DataContract]
    public class UserOrgRole : ModelChild<User>, IModelOrg
    {
        /// <summary>
        /// The inherited parent id is stored in the UserId column as the first key part.
        /// </summary>
        [Key, Column("UserId", Order = 1)]
        public override int ParentId { get; set; }

        [NotMapped]
        [Display(Name = "User"), DataMember]
        public int UserId
        {
            get { return ParentId; }
            set { ParentId = value; }
        }

        /// <summary>
        /// Alias for Parent, excluded from JSON and not mapped, so only UserId identifies the user.
        /// </summary>
        [NotMapped, JsonIgnore]
        public User User
        {
            get { return Parent; }
            set { Parent = value; }
        }

        [NotMapped]
        [Display(Name = "User")]
        public string UserName
        {
            // Empty rather than null when the user is not loaded.
            get { return Parent == null ? string.Empty : Parent.Name; }
        }


        /// <summary>
        /// Second key part; the same user and role can appear once per organization.
        /// </summary>
        [Key, Column(Order = 2)]
        [Display(Name = "Organization"), DataMember]
		[ViewOptions(Tooltip = "Please select an Organization from the dropdown list for this user and Role.")]
        public int OrgId { get; set; }

        /// <summary>
        /// Navigation resolved through OrgId; OrgName reads its Name and is empty when it is not
        /// loaded.
        /// </summary>
        [ForeignKey("OrgId"), JsonIgnore]
        public virtual Org Org { get; set; }

        [NotMapped]
        [Display(Name = "Organization")]
		[ViewOptions(Tooltip = "Please select an Organization from the dropdown list for this user and Role.")]
        public string OrgName
        {
            get { return Org == null ? string.Empty : Org.Name; }
        }


        /// <summary>
        /// Third key part. Together with UserId and OrgId, it allows one row for each user,
        /// organization and role.
        /// </summary>
        [Key, Column(Order = 3)]
        [Display(Name = "Role"), DataMember]
		[ViewOptions(Tooltip = "Please select a Role from the dropdown list for this user and Organization.")]
        public int RoleId { get; set; }

        [ForeignKey("RoleId"), JsonIgnore]
        public virtual Role Role { get; set; }

        [NotMapped]
        [Display(Name = "Role")]
		[ViewOptions(Tooltip = "Please select a Role from the dropdown list for this user and Organization.")]
        public string RoleName
        {
            get { return Role == null ? string.Empty : Role.Name; }
        }
    }
}

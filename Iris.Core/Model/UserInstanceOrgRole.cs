/*
 * Join row giving a user a role in an organization of an external instance. Its key spans four
 * columns in order UserId, InstanceId, OrgId, RoleId, so each combination is stored once. One user
 * can still hold many roles across instances and organizations. The id properties are serialized,
 * while navigation properties are kept out of JSON and exposed only through name properties for
 * display.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Iris.Hub.Core.Model;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
    [Description("User Instance Organization Role"), DataContract]
    public class UserInstanceOrgRole : ModelChild<User>
    {
        /// <summary>
        /// The inherited parent id is stored as the UserId column, first in the composite key.
        /// </summary>
        [Key, Column("UserId", Order = 1)]
        public override int ParentId { get; set; }

        /// <summary>
        /// UserId is an unmapped alias for ParentId, carrying the data-contract and display
        /// attributes.
        /// </summary>
        [NotMapped]
        [Display(Name = "User"), DataMember]
        public int UserId
        {
            get { return ParentId; }
            set { ParentId = value; }
        }

        /// <summary>
        /// Alias for Parent, kept out of JSON so serializing a row does not pull in the whole user.
        /// </summary>
        [NotMapped, JsonIgnore]
        public User User
        {
            get { return Parent; }
            set { Parent = value; }
        }

        /// <summary>
        /// Empty rather than null when the parent user is not loaded; the other name properties
        /// follow the same rule.
        /// </summary>
        [NotMapped]
        [Display(Name = "User")]
        public string UserName
        {
            get { return Parent == null ? string.Empty : Parent.Name; }
        }

        [Key, Column(Order = 2)]
        [Display(Name = "Instance"), DataMember]
		[ViewOptions(Tooltip = "Please select a Instance from the dropdown list.")]
        public int InstanceId { get; set; }

        /// <summary>
        /// Navigation resolved through InstanceId; JsonIgnore leaves only the id in JSON.
        /// </summary>
        [ForeignKey("InstanceId"), JsonIgnore]
        public virtual Iris.Hub.Core.Model.Instance Instance { get; set; }

        [NotMapped]
        [Display(Name = "Instance")]
		[ViewOptions(Tooltip = "Please select a Instance from the dropdown list.")]
        public string InstanceName
        {
            get { return Instance == null ? string.Empty : Instance.Name; }
        }


        /// <summary>
        /// Third key part. It refers to an InstanceOrg, as the Org navigation below shows, not to
        /// an Org.
        /// </summary>
        [Key, Column(Order = 3)]
        [Display(Name = "External Organization"), DataMember]
		[ViewOptions(Tooltip = "Please select an Organization from the dropdown list.")]
        public int OrgId { get; set; }

        [ForeignKey("OrgId"), JsonIgnore]
        public virtual InstanceOrg Org { get; set; }

        [NotMapped]
        [Display(Name = "External Organization")]
		[ViewOptions(Tooltip = "Please select an Organization from the dropdown list.")]
        public string OrgName
        {
            get { return Org == null ? string.Empty : Org.Name; }
        }

        /// <summary>
        /// Fourth key part; with the three columns above it makes the row's identity.
        /// </summary>
        [Key, Column(Order = 4)]
        [Display(Name = "Role"), DataMember]
		[ViewOptions(Tooltip = "Please select a Role from the dropdown list.")]
        public int RoleId { get; set; }

        [ForeignKey("RoleId"), JsonIgnore]
        public virtual Role Role { get; set; }

        [NotMapped]
        [Display(Name = "Role")]
		[ViewOptions(Tooltip = "Please select a Role from the dropdown list.")]
        public string RoleName
        {
            get { return Role == null ? string.Empty : Role.Name; }
        }

    }

}

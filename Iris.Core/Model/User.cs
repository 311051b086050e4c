/*
 * Defines the persisted user entity with validation, display and serialization attributes, a
 * read-only type label, and copy logic. The parameterless-source Copy creates a new User and fills
 * it through the other Copy overload, which checks the source type, lets UserBase copy its own
 * fields, then copies the scalar fields. On a deep copy, each role list is rebuilt from new link
 * objects rather than shared with the source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using System.Linq;
using Iris.Hub.Core.Model;

namespace Iris.Core.Model
{
    public class User : UserBase
    {
        [ViewOptions(Tooltip = "Enter the Name for this User. Note: Maximum length of 100 characters.")]
        [StringLength(100)]
        public override string Name { get; set; }

        [Required, DataMember]
        public UserType Type { get; set; }

        [NotMapped]
        [Display(Name = "Type")]
        public string TypeName
        {
            // Looks up the description of the current UserType member by its enum name; it is
            // NotMapped, so it is computed on each read and not stored.
            get { return typeof (UserType).GetDescription(Type.ToString()); }
        }

        [Phone]
        [StringLength(25)]
        [ViewOptions(Tooltip = "Enter a contact Phone Number for this User. Note: Maximum length of 25 characters.")]
        public string Phone { get; set; }

        [EmailAddress]
		[StringLength(255)]
		[ViewOptions(Tooltip = "Enter the E-Mail Address for this User. Note: Maximum length of 255 characters.")]
        public string Email { get; set; }

		[Display(Name = "Last IP Address")]
		[StringLength(45)]
		public string IpAddress { get; set; }

		/// <summary>
		/// IgnoreDataMember keeps both role lists out of DataContract serialization.
		/// </summary>
		[IgnoreDataMember]
		[Display(Name = "Organization Roles")]
        public virtual IList<UserOrgRole> OrgRoles { get; set; }

		[IgnoreDataMember]
		[Display(Name = "External Organization Roles")]
		public virtual IList<UserInstanceOrgRole> InstanceOrgRoles { get; set; }


        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var user = new User();
            // keepIds passes through unchanged, so the caller decides whether the copy keeps the
            // source's identifiers.
            user.Copy(this, deep, keepIds);
            return user;
        }

        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            // A null or non-User source raises InvalidCastException before any field is written.
            if (sourceModel == null || !(sourceModel is User))
                throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof (User).Name);

            var user = (User) sourceModel;
            base.Copy(user, deep, keepIds);

            this.Type = user.Type;
            this.Phone = user.Phone;
            this.Email = user.Email;
            this.IpAddress = user.IpAddress;

            // The list is replaced only when deep is set and the source has at least one role;
            // otherwise the target's existing list stays untouched and is not cleared.
            if (deep && user.OrgRoles != null && user.OrgRoles.Count > 0)
            {
                this.OrgRoles = new List<UserOrgRole>(user.OrgRoles.Count);

                foreach (var orgRole in user.OrgRoles)
                {
                    OrgRoles.Add(new UserOrgRole
                    {
                        ParentId = keepIds ? orgRole.ParentId : 0,
                        OrgId = orgRole.OrgId,
                        RoleId = orgRole.RoleId
                    });
                }
            }

            // Follows the same rules as the organization roles, with InstanceId also copied.
            if (deep && user.InstanceOrgRoles != null && user.InstanceOrgRoles.Count > 0)
            {
                this.InstanceOrgRoles = new List<UserInstanceOrgRole>(user.InstanceOrgRoles.Count);

                foreach (var instanceOrgRole in user.InstanceOrgRoles)
                {
                    InstanceOrgRoles.Add(new UserInstanceOrgRole
                    {
                        ParentId = keepIds ? instanceOrgRole.ParentId : 0,
                        InstanceId = instanceOrgRole.InstanceId,
                        OrgId = instanceOrgRole.OrgId,
                        RoleId = instanceOrgRole.RoleId
                    });
                }
            }
         

        }
        

    }
}

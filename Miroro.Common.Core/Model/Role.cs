/*
 * Entity model for a role with a description, a reserved flag and a list of role permissions; Copy
 * makes a new Role and fills it, optionally rebuilding the permission list item by item.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using System.Runtime.Serialization;

#endregion Imports

namespace Miroro.Common.Core.Model
{
  [DataContract]
  public class Role : ModelEntity
  {
    #region Public Properties

    [StringLength(1000)]
    [DataType(DataType.MultilineText)]
    [DataMember]
    [ViewOptions(Tooltip = "Enter a Description for this Role. Note:  Maximum length of 1000 characters.")]
    public virtual string Description { get; set; }

    [Required]
    [DataMember]
    public bool IsReserved { get; set; }

    public virtual IList<RolePermission> Permissions { get; set; }

    #endregion Public Properties

    #region Public Methods

    public override ModelEntity Copy(bool deep = true, bool keepIds = true)
    {
      Role role = new Role();
      role.Copy(this, deep, keepIds);
      return role;
    }

    public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
    {
      if (sourceModel == null || !(sourceModel is Role)) throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(Role).Name);

      Role role = (Role)sourceModel;
      base.Copy(role, deep, keepIds);

      Description       = role.Description;
      IsReserved        = role.IsReserved;

      // A shallow copy leaves Permissions untouched, and a source whose list is null or empty also
      // leaves the current list as it was instead of clearing it.
      if (deep)
      {
        if (role.Permissions != null && role.Permissions.Count > 0)
        {
          Permissions = new List<RolePermission>(role.Permissions.Count);
          foreach (RolePermission rolePermission in role.Permissions)
          {
            // RoleId and ParentId write the same value, so the later ParentId assignment wins: a
            // source ParentId of 5 stays 5 with keepIds, or becomes 0 without it.
            Permissions.Add(new RolePermission()
            {
              RoleId      = rolePermission.RoleId,
              ParentId    = keepIds ? rolePermission.ParentId : 0,
              TargetId    = rolePermission.TargetId,
              OperationId = rolePermission.OperationId
            });
          }
        }
      }
    }

    #endregion Public Methods
  }
}

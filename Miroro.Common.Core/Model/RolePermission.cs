/*
 * Join entity linking a Role to a Target and an Operation, keyed on all three ids.
 */
#region Imports

using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using System.Runtime.Serialization;
using Newtonsoft.Json;

#endregion Imports

namespace Miroro.Common.Core.Model
{
  [DataContract]
  [Description("Role Permission")]
  public class RolePermission : ModelChild<Role>
  {
    #region Public Properties

    /// <summary>
    /// The inherited parent id is stored in the RoleId column as the first key part; RoleId and
    /// Role below are aliases over ParentId and Parent, and RoleId is serialized while Role is
    /// skipped by JSON.
    /// </summary>
    [Key]
    [Column("RoleId", Order = 1)]
    public override int ParentId { get; set; }

    [NotMapped]
    [Display(Name = "Role")]
    [DataMember]
    public int RoleId
    {
      get { return ParentId; }
      set { ParentId = value; }
    }

    [NotMapped]
    [JsonIgnore]
    public Role Role
    {
      get { return Parent; }
      set { Parent = value; }
    }

    [Display(Name = "Role")]
    [NotMapped]
    public string RoleName
    {
      get { return (Parent != null ? Parent.Name : string.Empty); }
    }

    /// <summary>
    /// Target and Operation ids complete the composite key in column orders 2 and 3, so a role can
    /// hold each target and operation pair at most once.
    /// </summary>
    [Key]
    [Column(Order = 2)]
    [DataMember]
    [Display(Name = "Target")]
    public int TargetId { get; set; }

    [ForeignKey("TargetId")]
    [JsonIgnore]
    public virtual Target Target { get; set; }

    [Display(Name = "Target")]
    [NotMapped]
    public string TargetName
    {
      get { return (Target != null ? Target.Name : string.Empty); }
    }

    [Key]
    [Column(Order = 3)]
    [DataMember]
    [Display(Name = "Operation")]
    public int OperationId { get; set; }

    [ForeignKey("OperationId")]
    [JsonIgnore]
    public virtual Operation Operation { get; set; }

    [Display(Name = "Operation")]
    [NotMapped]
    public string OperationName
    {
      get { return (Operation != null ? Operation.Name : string.Empty); }
    }

    #endregion Public Properties
  }
}

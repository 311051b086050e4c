/*
 * Entity model for a permission tied to an area, controller and action route, linked by id to one
 * Target and one Operation. The display name is built from the three route parts, the name
 * properties read through the navigation objects, and Copy duplicates the stored fields onto a new
 * instance.
 */
#region Imports

using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using System.Runtime.Serialization;

#endregion Imports

namespace Miroro.Common.Core.Model
{
  [DataContract]
  [Description("Action Permission")]
  public class ActionPermission : ModelEntity
  {
    #region Public Properties

    /// <summary>
    /// Computed and not mapped to a column: a null or empty part becomes an empty string but keeps
    /// its slash, so Area null, Controller "Home" and Action "Index" gives "/Home/Index".
    /// </summary>
    [Display(Name = "Name")]
    [StringLength(55)]
    [NotMapped]
    public override string Name
    {
      get { return string.Join("/", new[] { !string.IsNullOrEmpty(Area) ? Area : string.Empty, !string.IsNullOrEmpty(Controller) ? Controller : string.Empty, !string.IsNullOrEmpty(Action) ? Action : string.Empty }); }
    }

    [Column(Order = 2)]
    [StringLength(50)]
    [DataMember]
    public string Area { get; set; }

    [Required]
    [Column(Order = 3)]
    [StringLength(50)]
    [DataMember]
    public string Controller { get; set; }

    [Required]
    [Column(Order = 4)]
    [StringLength(50)]
    [DataMember]
    public string Action { get; set; }

    [Required]
    [Column(Order = 5)]
    [DataMember]
    [Display(Name = "Target")]

    public int TargetId { get; set; }

    [ForeignKey("TargetId")]
    [JsonIgnore]
    public virtual Target Target { get; set; }

    /// <summary>
    /// Returns an empty string rather than null when the Target navigation property has not been
    /// loaded or set; OperationName below does the same for Operation.
    /// </summary>
    [Display(Name = "Target")]
    [NotMapped]
    public string TargetName
    {
      get { return (Target != null ? Target.Name : string.Empty); }
    }

    [Required]
    [Column(Order = 6)]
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

    #region Public Methods

    /// <summary>
    /// Creates a blank instance and fills it through the Copy overload below, so both copy paths
    /// share one field list.
    /// </summary>
    public override ModelEntity Copy(bool deep = true, bool keepIds = true)
    {
      ActionPermission actionPermission = new ActionPermission();
      actionPermission.Copy(this, deep, keepIds);
      return actionPermission;
    }

    public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
    {
      if (sourceModel == null || !(sourceModel is ActionPermission)) throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(ActionPermission).Name);

      ActionPermission actionPermission = (ActionPermission)sourceModel;
      // Base fields are copied first; only the foreign-key ids follow, so the Target and Operation
      // objects themselves are not carried over.
      base.Copy(actionPermission, deep, keepIds);

      Area     = actionPermission.Area;
      Controller   = actionPermission.Controller;
      Action = actionPermission.Action;
      TargetId        = actionPermission.TargetId;
      OperationId     = actionPermission.OperationId;
    }

    #endregion Public Methods
  }
}

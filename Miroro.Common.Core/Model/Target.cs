/*
 * Entity model for a target with a short Type string; Copy builds a new Target and copies the base
 * fields and then Type onto it.
 */
#region Imports

using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

#endregion Imports

namespace Miroro.Common.Core.Model
{
  [DataContract]
  public class Target : ModelEntity
  {
    #region Public Constants

    /// <summary>
    /// Named Target ids that callers can use in place of the literal numbers.
    /// </summary>
    public const int NoTargetId = 1;
    public const int AllTargetsId = 2;

    #endregion Public Constants

    #region Public Properties

    [StringLength(50)]
    [DataMember]
    public string Type { get; set; }

    #endregion Public Properties

    #region Public Methods

    public override ModelEntity Copy(bool deep = true, bool keepIds = true)
    {
      Target target = new Target();
      target.Copy(this, deep, keepIds);
      return target;
    }

    public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
    {
      // Throws for null or non-Target input before base.Copy runs, so a rejected copy leaves this
      // instance unchanged.
      if (sourceModel == null || !(sourceModel is Target)) throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(Target).Name);

      Target target = (Target)sourceModel;
      base.Copy(target, deep, keepIds);

      Type = target.Type;
    }

    #endregion Public Methods
  }
}

/*
 * Entity whose id is chosen by the caller rather than the database and doubles as an OperationType
 * value; ids that are not defined in that enum count as custom.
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
  public class Operation : ModelEntity
  {
    #region Public Constants

    public const int CustomValueMin = 100;

    #endregion Public Constants

    #region Public Properties

    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.None)]
    [DataMember]
    public override int Id { get; set; }

    [NotMapped]
    public OperationType Type
    {
      // An id outside the enum gives default(OperationType) instead of an undefined cast, and
      // setting Type overwrites Id with the enum's number.
      get { return IsCustomValue(Id) ? default : (OperationType)Id; }
      set { Id = (int)value; }
    }

    #endregion Public Properties

    #region Public Methods

    public static bool IsCustomValue(int id)
    {
      return !Enum.IsDefined(typeof(OperationType), id);
    }

    /// <summary>
    /// Relies on the inherited Copy(ModelEntity) overload to fill the new instance.
    /// </summary>
    public override ModelEntity Copy(bool deep = true, bool keepIds = true)
    {
      Operation operation = new Operation();
      operation.Copy(this, deep, keepIds);
      return operation;
    }

    #endregion Public Methods
  }
}

/*
 * Abstract base for user entities that holds a required, uniquely indexed username and a reserved
 * flag; subclasses build their copies and reuse this Copy overload to carry those two fields.
 */
#region Imports

using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Newtonsoft.Json;

#endregion Imports

namespace Miroro.Common.Core.Model
{
  [DataContract]
  public abstract class UserBase : ModelEntity
  {
    #region Public Properties

    [Required]
    [StringLength(50)]
    [Index(IsUnique = true)]
    [DataMember]
    [ViewOptions(Tooltip = "Enter a Username for this User.  Example: Using first initial and last name. Joe User = juser Note:  Maximum length of 50 characters.")]
    public string Username { get; set; }

    [Required]
    [DataMember]
    public bool IsReserved { get; set; }

    #endregion Public Properties

    #region Public Methods

    public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
    {
      // The check accepts any UserBase subclass, so these shared fields can be copied between
      // different user types.
      if (sourceModel == null || !(sourceModel is UserBase)) throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(UserBase).Name);

      UserBase user = (UserBase)sourceModel;
      base.Copy(user, deep, keepIds);

      Username   = user.Username;
      IsReserved = user.IsReserved;
    }

    #endregion Public Methods
  }
}

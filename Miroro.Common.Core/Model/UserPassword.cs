/*
 * Abstract password record owned by a user entity, holding the stored password text, its creation
 * time, an optional lock time, a single-use flag and a count of invalid attempts. The inherited
 * parent link is exposed as UserId and User, and Copy carries every password field onto another
 * instance after the base fields.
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
  public abstract class UserPassword<TUser> : ModelChildEntity<TUser> where TUser : UserBase
  {
    #region Public Properties

    /// <summary>
    /// The parent id is stored in a column named UserId, so UserId and User below are aliases over
    /// ParentId and Parent; only UserId is serialized.
    /// </summary>
    [Column("UserId", Order = 2)]
    public override int ParentId { get; set; }

    [NotMapped]
    [DataMember]
    public int UserId
    {
      get { return ParentId; }
      set { ParentId = value; }
    }

    [NotMapped]
    [JsonIgnore]
    public TUser User
    {
      get { return Parent; }
      set { Parent = value; }
    }

    /// <summary>
    /// Reads the parent's Name rather than its Username, and is empty when Parent is not loaded.
    /// </summary>
    [Display(Name = "User")]
    [NotMapped]
    public string UserName
    {
      get { return (Parent != null ? Parent.Name : string.Empty); }
    }

    [NotMapped]
    [IgnoreDataMember]
    public override string Name
    {
      get { return "N/A"; }
    }

    [Required]
    [StringLength(128)]
    [DataType(DataType.Password)]
    [DataMember]
    [ViewOptions(Tooltip = "Enter a Password based on the rules listed on the right.")]
    public virtual string Password { get; set; }

    [Required]
    [DataType(DataType.DateTime)]
    [DataMember]
    public virtual DateTime Created { get; set; }

    [DataType(DataType.DateTime)]
    [DataMember]
    public virtual DateTime? Locked { get; set; }

    [DataMember]
    public virtual bool IsSingleUse { get; set; }

    [DataMember]
    public virtual int InvalidAttempts { get; set; }

    #endregion Public Properties

    #region Public Methods

    public override void Copy(ModelChildEntity<TUser> sourceModel, bool deep = true, bool keepIds = true)
    {
      // The runtime type must be a UserPassword of the same TUser, so a password for a different
      // user type is rejected.
      if (sourceModel == null || !(sourceModel is UserPassword<TUser>)) throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(UserPassword<TUser>).Name);

      UserPassword<TUser> userPassword = (UserPassword<TUser>)sourceModel;
      base.Copy(userPassword, deep, keepIds);

      Password        = userPassword.Password;
      Created         = userPassword.Created;
      Locked          = userPassword.Locked;
      IsSingleUse     = userPassword.IsSingleUse;
      InvalidAttempts = userPassword.InvalidAttempts;
    }

    #endregion Public Methods
  }
}

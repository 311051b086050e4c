/*
 * Form model for changing a password: adds the required current password to the inherited new and
 * confirmation fields.
 */
#region Imports

using System.ComponentModel.DataAnnotations;

#endregion Imports

namespace Miroro.Common.Core.Model
{
  public class UserChangePassword : UserNewPassword
  {
    #region Public Properties

    [Required]
    [DataType(DataType.Password)]
    [Display(Name = "Current Password")]
    [ViewOptions(Tooltip = "Enter your current Password.")]
    public string OldPassword { get; set; }

    #endregion Public Properties
  }
}

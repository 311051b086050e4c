/*
 * Form model for entering a new password twice; both fields are required, and validation fails
 * with the given message when ConfirmPassword differs from NewPassword.
 */
#region Imports

using System.ComponentModel.DataAnnotations;

#endregion Imports

namespace Miroro.Common.Core.Model
{
  public class UserNewPassword
  {
    #region Public Properties

    [Required]
    [DataType(DataType.Password)]
    [Display(Name = "New Password")]
    [ViewOptions(Tooltip = "Enter a new Password according to the password rules provided.")]
    public string NewPassword { get; set; }

    /// <summary>
    /// The comparison is case-sensitive, so "Abc" and "abc" do not match.
    /// </summary>
    [Required]
    [DataType(DataType.Password)]
    [Display(Name = "Confirm Password")]
    [ViewOptions(Tooltip = "Enter your new Password again to confirm modification.")]
    [Compare("NewPassword", ErrorMessage = "The new password and confirmation password do not match.")]
    public string ConfirmPassword { get; set; }

    #endregion Public Properties
  }
}

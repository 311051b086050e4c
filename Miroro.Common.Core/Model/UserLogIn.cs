/*
 * Plain form model for signing in, not a ModelBase entity; Username and Password are required,
 * while Remember is an optional bool that stays false when unset.
 */
#region Imports

using System.ComponentModel.DataAnnotations;

#endregion Imports

namespace Miroro.Common.Core.Model
{
  public class UserLogIn
  {
    #region Public Properties

    [Required]
    [Display(Name = "Username")]
    [ViewOptions(Tooltip = "Enter the System Username provided.")]
    public string Username { get; set; }

    [Required]
    [DataType(DataType.Password)]
    [Display(Name = "Password")]
    [ViewOptions(Tooltip = "Enter a Password according to the password rules provided.")]
    public string Password { get; set; }

    [Display(Name = "Remember Me")]
    [ViewOptions(Tooltip = "Click the checkbox if you would like the system to remember your user credentials.")]
    public bool Remember { get; set; }

    #endregion Public Properties
  }
}

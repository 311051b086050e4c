/*
 * Declares account management keyed by username: creating, deleting and checking accounts,
 * changing or resetting passwords directly or through a reset token, and generating passwords.
 * Password rules are reached through the exposed password service.
 */
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	public interface IAccountManager
	{
		IUserPasswordService UserPasswordService { get; }

		/// <summary>
		/// The single-use flag defaults to true here, while the password service's Add defaults it
		/// to false.
		/// </summary>
		bool CreateAccount(string username, string newPassword, bool isSingleUsePassword = true);
		bool ChangePassword(string username, string oldPassword, string newPassword);
		string GeneratePassword();
		string GeneratePasswordResetToken(string username);
		string GeneratePasswordResetToken(string username, int tokenExpirationInMinutesFromNow);
		string GetUsernameFromPasswordResetToken(string token);
		bool ResetPasswordWithToken(string token, string newPassword);
		bool ResetPassword(string username, string newPassword);
		bool DeleteAccount(string username);
		bool AccountExists(string username);
	}
}

/*
 * Wraps account lifecycle operations (create, change or reset password, delete, existence check)
 * around the SimpleMembershipProvider. It keeps a separate password service in step with the
 * provider. Every password-setting path first passes the new password to
 * UserPasswordService.Validate. It then changes the provider and, on success, records the password
 * with Add and writes an audit log entry. Each log entry carries the id of the acting user from
 * ICurrentUser, not the affected account.
 */
using System.Web.Security;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using WebMatrix.WebData;

namespace Miroro.Common.Mvc.Security
{
    public class AccountManager : InfrastructureService, IAccountManager
    {
        private readonly SimpleMembershipProvider _membershipProvider;
        private readonly ICurrentUser _currentUser;
        private readonly ILogger _logger;
                
        public IUserPasswordService UserPasswordService { get; protected set; }

        public AccountManager(SimpleMembershipProvider membershipProvider, IUserPasswordService userPasswordService, ICurrentUser currentUser, ILogger logger)
        {
            _membershipProvider = membershipProvider;
            _currentUser = currentUser;
            _logger = logger;

            UserPasswordService = userPasswordService;
        }

        /// <summary>
        /// Validation runs before the provider call, so a rejected password never creates an
        /// account. The method always returns true, so any failure shows up only as an exception
        /// from the calls inside it.
        /// </summary>
        public bool CreateAccount(string username, string newPassword, bool isSingleUsePassword = true)
        {
            UserPasswordService.Validate(username, newPassword);

            _membershipProvider.CreateUserAndAccount(username, newPassword);

            UserPasswordService.Add(username, newPassword, isSingleUsePassword);

            // The logged id is the current (acting) user's, and the affected username goes in the
            // log arguments.
            _logger.Log(_currentUser.CurrentUser.Id, Target.NoTargetId, (int)LogEvent.CreateAccount, new string[] { username });

            return true;
        }

        public bool ChangePassword(string username, string oldPassword, string newPassword)
        {
            UserPasswordService.Validate(username, newPassword);

            var success = _membershipProvider.ChangePassword(username, oldPassword, newPassword);

            if (success)
            {
                // New passwords are recorded only after the provider accepts them, and are marked
                // as not single-use because the user chose them.
                UserPasswordService.Add(username, newPassword, false);
                _logger.Log(_currentUser.CurrentUser.Id, Target.NoTargetId, (int)LogEvent.ChangePassword, new string[] { username });
            }

            return success;
        }

        public string GeneratePassword()
        {
            return UserPasswordService.GeneratePassword();
        }

        public string GeneratePasswordResetToken(string username)
        {
            return _membershipProvider.GeneratePasswordResetToken(username);
        }

        public string GeneratePasswordResetToken(string username, int tokenExpirationInMinutesFromNow)
        {
            return _membershipProvider.GeneratePasswordResetToken(username, tokenExpirationInMinutesFromNow);
        }


        public string GetUsernameFromPasswordResetToken(string token) 
        {
            int uid = _membershipProvider.GetUserIdFromPasswordResetToken(token);

            return _membershipProvider.GetUserNameFromId(uid);
        }

        /// <summary>
        /// The token is first resolved to a username because Validate needs the username. The token
        /// is then passed to the provider a second time to do the reset.
        /// </summary>
        public bool ResetPasswordWithToken(string token, string newPassword)
        {
            int uid = _membershipProvider.GetUserIdFromPasswordResetToken(token);

            string username = _membershipProvider.GetUserNameFromId(uid);

            UserPasswordService.Validate(username, newPassword);

            var success = _membershipProvider.ResetPasswordWithToken(token, newPassword);

            if (success)
            {
                UserPasswordService.Add(username, newPassword, false);
                _logger.Log(_currentUser.CurrentUser.Id, Target.NoTargetId, (int)LogEvent.ResetPassword, new string[] { username });
            }

            return success;
        }

        /// <summary>
        /// Resets a password without the old one by generating a fresh token and consuming it at
        /// once. Unlike the token path, the stored password is marked single-use.
        /// </summary>
        public bool ResetPassword(string username, string newPassword)
        {
            UserPasswordService.Validate(username, newPassword);

            var token = _membershipProvider.GeneratePasswordResetToken(username);

            var success = _membershipProvider.ResetPasswordWithToken(token, newPassword);

            if (success)
            {
                UserPasswordService.Add(username, newPassword, true);
                _logger.Log(_currentUser.CurrentUser.Id, Target.NoTargetId, (int)LogEvent.ResetPassword, new string[] { username });
            }

            return success;
        }

        /// <summary>
        /// The true argument asks the provider to delete the user's related membership data as
        /// well.
        /// </summary>
        public bool DeleteAccount(string username)
        {
            var success = _membershipProvider.DeleteUser(username, true);

            if (success)
                _logger.Log(_currentUser.CurrentUser.Id, Target.NoTargetId, (int)LogEvent.DeleteAccount, new string[] { username });

            return success;
        }

        public bool AccountExists(string username)
        {
            // The provider's -1 result is taken to mean that no such user exists.
            return (_membershipProvider.GetUserId(username) != -1);
        }
    }
}

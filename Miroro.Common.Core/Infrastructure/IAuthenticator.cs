/*
 * Declares log-in with a username, password and optional remember flag, plus log-out and the
 * current username.
 */
namespace Miroro.Common.Core.Infrastructure
{
	public interface IAuthenticator
	{
		string CurrentUsername { get; }

		#region Public Methods

		bool LogIn(string username, string password, bool remember = false);
		void LogOut();

		#endregion
	}
}

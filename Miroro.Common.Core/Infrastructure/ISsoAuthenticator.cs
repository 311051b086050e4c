/*
 * Declares an Sso sign-in contract: an enabled flag, sign-in, sign-out and account URLs, an
 * asynchronous sign-in returning success, and sign-out.
 */
using System.Threading.Tasks;

namespace Miroro.Common.Core.Infrastructure
{
	public interface ISsoAuthenticator
	{
		#region Properties

		bool Enabled { get; }
		string SignInUrl { get; }
		string SignOutUrl { get; }
		string AccountUrl { get; }

		#endregion
		#region Public Methods

		Task<bool> SignIn();
		void SignOut();

		#endregion
	}
}

/*
 * Declares an API credential check that exposes the current username and whether credentials
 * exist, and runs authentication.
 */
namespace Miroro.Common.Core.Api
{
	public interface IApiAuthenticator
	{
		string CurrentUsername { get; }

		#region Properties

		bool HasCredentials { get; }

		#endregion
		#region Public Methods

		bool Authenticate();

		#endregion
	}
}

/*
 * Extends log-in and log-out with the session's user, Initialize, Refresh and Clear calls, and
 * typed key-value storage.
 */
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	public interface IUserSession : IAuthenticator
	{
		#region Properties

		UserBase User { get; }

		#endregion
		#region Public Methods

		void Initialize();
		void Refresh();
		void Clear();

		#endregion
		#region Getters/Setters

		TValue GetValue<TValue>(string key);
		void SetValue<TValue>(string key, TValue value);

		#endregion
	}
}

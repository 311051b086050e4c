/*
 * Adds a User settings map to the system provider. The GetSystemValue and SetSystemValue overloads
 * have the same parameters as the inherited GetValue and SetValue overloads, one for one.
 */
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	public interface IUserSettingsProvider : ISystemSettingsProvider
	{
		SettingsMap User { get; }

		#region Public Methods

		T GetSystemValue<T>(object name);
		T GetSystemValue<T>(string name);
		T GetSystemValue<T>(object name, T defaultValue);
		T GetSystemValue<T>(string name, T defaultValue);
		void SetSystemValue<T>(object name, T value);
		void SetSystemValue<T>(string name, T value);

		#endregion
	}
}

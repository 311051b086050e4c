/*
 * Declares typed reads and writes of named settings over Application and System maps. Reads have
 * optional defaults, names may be strings or objects, and Save persists changes.
 */
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	public interface ISystemSettingsProvider
	{
		SettingsMap Application { get; }
		SettingsMap System { get; }

		#region Public Methods

		T GetValue<T>(object name);
		T GetValue<T>(string name);
		T GetValue<T>(object name, T defaultValue);
		T GetValue<T>(string name, T defaultValue);
		void SetValue<T>(object name, T value);
		void SetValue<T>(string name, T value);
		void Save();

		#endregion
	}
}

/*
 * Keeps settings in string-keyed object maps and serves typed reads from them. ApplicationSettings
 * copies a name-value collection into a map. SystemSettingsProvider loads every SystemSetting row
 * into its System map at construction and reads System first, falling back to Application. Writes
 * go to both the System map and the repository, and they reach storage only when Save is called.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	public class ApplicationSettings : SettingsMap
	{
		/// <summary>
		/// A key holding several values arrives through the indexer as one comma-joined string.
		/// </summary>
		public ApplicationSettings(NameValueCollection col) : base(col.Count)
		{
			foreach (var key in col.AllKeys)
			{
				Add(key, col[key]);
			}
		}
	}



	public class SettingsMap : Dictionary<string, object>
	{
		public SettingsMap() : base() { }
		public SettingsMap(int capacity) : base(capacity) { }
		public SettingsMap(IDictionary<string, object> valueMap) : base(valueMap.Count)
		{
			Add(valueMap);
		}

		/// <summary>
		/// ToDictionary throws when the key selector yields a duplicate key.
		/// </summary>
		public void Add<T>(IEnumerable<T> models, Func<T, string> keySelector, Func<T, object> elementSelector)
		{
			Add(models.ToDictionary(keySelector, elementSelector));
		}
		/// <summary>
		/// Uses Dictionary.Add, so a key already present in this map throws ArgumentException.
		/// </summary>
		public void Add(IDictionary<string, object> valueMap)
		{
			foreach (var v in valueMap)
			{
				Add(v.Key, v.Value);
			}
		}
		public T GetValue<T>(object name) { return GetValue<T>(name.ToString()); }
		public T GetValue<T>(string name)
		{
			// A missing name gives default(T). Present values go through Convert.ChangeType, so a
			// stored "42" read as int gives 42, and a value that cannot be converted throws.
			return (T)(ContainsKey(name) ? Convert.ChangeType(this[name], typeof(T)) : default(T));
		}
		public T GetValue<T>(object name, T defaultValue) { return GetValue<T>(name.ToString(), defaultValue); }
		public T GetValue<T>(string name, T defaultValue)
		{
			var value = GetValue<T>(name);
			// The default applies when the name is absent or the converted value is null; a stored
			// value equal to default(T), such as 0, is kept.
			if (!ContainsKey(name) || value == null)
				value = defaultValue;
			return value;
		}
	}

	public class SystemSettingsProvider : InfrastructureService, ISystemSettingsProvider
	{
		#region Protected Members

		protected readonly IRepository _repository;

		#endregion
		#region Public Properties

		public SettingsMap Application { get; protected set; }
		public SettingsMap System { get; protected set; }

		#endregion
		#region Constructor

		public SystemSettingsProvider(IRepository repository, ApplicationSettings applicationSettings)
		{
			_repository = repository;
			Application = applicationSettings;
			// Duplicate setting names in the table would make ToDictionary throw.
			System = new SettingsMap(
				_repository.GetAll<SystemSetting>().ToDictionary(m => m.Name, m => (object)m.Value)
			);
		}

		#endregion
		#region Public Methods

		public T GetValue<T>(object name) { return GetValue<T>(name.ToString()); }
		public virtual T GetValue<T>(string name)
		{
			// Example: System lacks 'PageSize' and Application holds "20", so GetValue<int>
			// returns 20. A null from System also falls through to Application.
			var value = System.GetValue<T>(name);
			if (!System.ContainsKey(name) || value == null)
				value = Application.GetValue<T>(name);
			return value;
		}
		public T GetValue<T>(object name, T defaultValue) { return GetValue<T>(name.ToString(), defaultValue); }
		public T GetValue<T>(string name, T defaultValue)
		{
			var value = GetValue<T>(name);
			// && binds tighter than ||, so the default is used when the value is null, or when it
			// equals default(T) and neither map has the name.
			if (value == null || value.Equals(default(T)) && !System.ContainsKey(name) && !Application.ContainsKey(name))
				value = defaultValue;
			return value;
		}

		public void SetValue<T>(object name, T value)
		{
			SetValue<T>(name.ToString(), value);
		}
		public virtual void SetValue<T>(string name, T value)
		{
			// The stored row is found by case-insensitive name. An existing row gets only its
			// Value column written; otherwise a new row is added. Neither is saved until Save.
			System[name] = value;
			var setting = _repository.GetAll<SystemSetting>().Where(ss => ss.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
				.SingleOrDefault();
			if (setting != null)
			{
				setting.Value = value.ToString();
				_repository.UpdatePartial(setting).Set(m => m.Value).Update();
			}
			else
				_repository.Add(new SystemSetting { Name = name, Value = value.ToString() });
		}

		public void Save()
		{
			_repository.Save();
		}

		#endregion
	}
}

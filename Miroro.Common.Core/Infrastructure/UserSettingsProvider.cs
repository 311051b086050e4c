/*
 * Layers per-user settings over SystemSettingsProvider. The constructor loads the current user's
 * TUserSetting rows into the User map, which stays empty when there is no current user. GetValue
 * prefers the user value and falls back to the system one, while SetValue writes to both the map
 * and the repository. The explicit ISystemSettingsProvider members route to GetSystemValue and
 * SetSystemValue. Of these, the forms without a default call the base class directly, and the
 * forms with a default call the inherited GetValue(name, defaultValue).
 */
using Miroro.Common.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Miroro.Common.Core.Infrastructure
{
    public class UserSettingsProvider<TUser, TUserSetting> : SystemSettingsProvider, IUserSettingsProvider, ISystemSettingsProvider
        where TUser : UserBase
        where TUserSetting : UserSetting<TUser>, new()
    {
        private readonly ICurrentUser _currentUser;

        public SettingsMap User { get; protected set; }

        public UserSettingsProvider(IRepository repository, ApplicationSettings applicationSettings, ICurrentUser currentUser)
            : base(repository, applicationSettings)
        {
            _currentUser = currentUser;
            // Settings are filtered by the current user's Id; two rows with the same Name make
            // ToDictionary throw.
            IEnumerable<TUserSetting> userSetttings = (_currentUser != null && _currentUser.CurrentUser != null) ? 
                repository.GetAll<TUserSetting>(us => us.ParentId.Equals(_currentUser.CurrentUser.Id)) : Enumerable.Empty<TUserSetting>();
            User = new SettingsMap(userSetttings.ToDictionary(m => m.Name, m => (object)m.Value));
        }

        public override T GetValue<T>(string name)
        {
            T value = User.GetValue<T>(name);
            // Falls back when the name is absent or its user value is null, e.g. a user without
            // "Theme" gets the system "Theme".
            if (!User.ContainsKey(name) || value == null)
            {
                value = base.GetValue<T>(name);
            }

            return value;
        }

        /// <summary>
        /// Requires a current user and stores value.ToString(). Changes are added to the repository
        /// without calling Save here.
        /// </summary>
        public override void SetValue<T>(string name, T value)
        {
            User[name] = value;
            // Names match ignoring case, and more than one matching row makes SingleOrDefault
            // throw.
            TUserSetting userSetting = _repository.GetAll<TUserSetting>()
                .SingleOrDefault(us => us.ParentId.Equals(_currentUser.CurrentUser.Id) && us.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (userSetting != null)
            {
                userSetting.Value = value.ToString();
                _repository.UpdatePartial<TUserSetting>(userSetting).Set(m => m.Value).Update();
            }
            else
            {
                _repository.Add<TUserSetting>(new TUserSetting { ParentId = _currentUser.CurrentUser.Id, Name = name, Value = value.ToString() });
            }
        }

        // ISystemSettingsProvider explicit interface implementations
        T ISystemSettingsProvider.GetValue<T>(object name) => GetSystemValue<T>(name);
        T ISystemSettingsProvider.GetValue<T>(string name) => GetSystemValue<T>(name);
        T ISystemSettingsProvider.GetValue<T>(object name, T defaultValue) => GetSystemValue<T>(name, defaultValue);
        T ISystemSettingsProvider.GetValue<T>(string name, T defaultValue) => GetSystemValue<T>(name, defaultValue);
        void ISystemSettingsProvider.SetValue<T>(object name, T value) => SetSystemValue<T>(name, value);
        void ISystemSettingsProvider.SetValue<T>(string name, T value) => SetSystemValue<T>(name, value);

        /// <summary>
        /// Object-keyed overloads use name.ToString(), so an enum key resolves to its member name.
        /// </summary>
        public T GetSystemValue<T>(object name) => base.GetValue<T>(name.ToString());
        public T GetSystemValue<T>(string name) => base.GetValue<T>(name);
        public T GetSystemValue<T>(object name, T defaultValue) => GetValue<T>(name.ToString(), defaultValue);
        public T GetSystemValue<T>(string name, T defaultValue) => GetValue<T>(name, defaultValue);
        public void SetSystemValue<T>(object name, T value) => base.SetValue<T>(name.ToString(), value);
        public void SetSystemValue<T>(string name, T value) => base.SetValue<T>(name, value);
    }
}

/*
 * Manages user records of one UserType and keeps each one matched with a login account in the
 * account manager, which holds passwords. Add and Import store the user, save it and then create
 * the account, and Remove deletes both. Handlers hooked in the constructor check every add, update
 * and remove of a user, and every change to a user's org roles, against the reserved flag and the
 * current UserType. UserOrgRoleSubService handles a user's org role rows: it checks org update
 * permission and reserved roles, then keeps the user's default org setting pointing at one of the
 * user's orgs, or at org 1 when there are none.
 */
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using LinqKit;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Iris.Core.Model
{
    /// <summary>
    /// Entity service for users of the current UserType. The same field limits which users
    /// GetContextEntities returns and which ones EnforceRules accepts.
    /// </summary>
    public class UserService : ModelEntityService<User, IUserService>, IUserService
    {
        /// <summary>
        /// Holds login accounts keyed by username. Add and Import create accounts here, Remove
        /// deletes them, and ResetPassword changes them.
        /// </summary>
        private readonly IAccountManager _accountManager;
        private readonly IOrgAuthorizer _orgAuthorizer;
        /// <summary>
        /// Backing field that GetContextEntities and EnforceRules read directly, bypassing the
        /// setter.
        /// </summary>
        private UserType _userType;

        /// <summary>
        /// Gets or sets the user type and makes password configurations adjustments if needed.
        /// </summary>
        public UserType UserType
        {
            get { return _userType; }
            set 
            { 
                _userType = value;
                // API users have security policy exceptions to the following federal requirements.
                if (value == UserType.Api)
                {
                    // The else branch only turns expiration back on, so RuleMinLength keeps the
                    // last value set, which is 16 once Api has been assigned.
                    _accountManager.UserPasswordService.RuleExpiration = false;
                    _accountManager.UserPasswordService.RuleMinLength = 16;
                }
                else
                {
                    _accountManager.UserPasswordService.RuleExpiration = true;
                }
            }
        }
        /// <summary>
        /// Sub-service for the user's org role rows. Its Adding, Updating and Removing events are
        /// hooked in the constructor so reserved users stay protected.
        /// </summary>
        public UserOrgRoleSubService OrgRole { get; protected set; }
        public UserResetQuestionSubService ResetQuestion { get; protected set; }

        public UserService(IRepository repository, IAuthorizer authorizer, IOrgAuthorizer orgAuthorizer, ILogger<IUserService> logger, IUserSettingsProvider settings, IAccountManager accountManager, IUserOrgSession userSession)
            : base(repository, authorizer, logger, settings)
        {
            _accountManager = accountManager;
            _orgAuthorizer = orgAuthorizer;

            // Assigned through the property, not the field, so the setter also sets the password
            // rules. It must come after _accountManager is assigned, because the setter uses it.
            UserType = UserType.Standard;

            OrgRole = new UserOrgRoleSubService(repository, authorizer, orgAuthorizer, logger, settings);
            ResetQuestion = new UserResetQuestionSubService(repository, authorizer, logger, settings, userSession);

            // Updating checks e.OriginalModel, so the stored record, not the incoming one, decides
            // whether the reserved and type rules pass.
            Adding += (sender, e) => EnforceRules(e.Model);
            Updating += (sender, e) => EnforceRules(e.OriginalModel);
            Removing += (sender, e) => EnforceRules(e.Model);

            // For org role changes, only the parent user's reserved flag is checked, by loading
            // the user through ParentId. The type rule is not applied.
            OrgRole.Adding += (sender, e) => ProtectReservedUsers(e.Model.ParentId);
            OrgRole.Updating += (sender, e) => ProtectReservedUsers(e.Model.ParentId);
            OrgRole.Removing += (sender, e) => ProtectReservedUsers(e.Model.ParentId);
        }

        /// <summary>
        /// Sets Type to the current UserType, so a default user built here passes the type check in
        /// EnforceRules when it is added.
        /// </summary>
        public override User GetDefault(bool isTemplate = false)
        {
            User m = base.GetDefault(isTemplate);
            m.Type = this.UserType;
            return m;
        }

        /// <summary>
        /// Always throws, which makes callers use the password overload. That overload and Import
        /// call base.Add directly instead.
        /// </summary>
        public override User Add(User model)
        {
            throw new NotImplementedException("Must provide password with overloaded Add method: Add(User model, string password)");
        }

        /// <summary>
        /// Adds a user to the internal database and account management system.
        /// </summary>
        /// <param name="model">User model to be added.</param>
        /// <param name="password">User password.</param>
        /// <returns>The resulting new user reference created.</returns>
        public User Add(User model, string password)
        {
            // Read before anything is written, so the rollback deletes the account only if this
            // call created it. An account that already existed is left alone.
            bool accountExisted = _accountManager.AccountExists(model.Username);
            try
            {
                // base.Add raises Adding, which runs EnforceRules. The returned entity replaces
                // model, and its Id keys the settings below.
                model = base.Add(model);

                // Save the default instance ID setting.
                _repository.Add(new UserSetting()
                {
                    UserId = model.Id,
                    Name = Settings.PageSize.ToString(),
                    Value = _settings.GetSystemValue<int>(Settings.PageSize, 25).ToString()
                });

                // Save the default org ID setting.
                _repository.Add(new UserSetting()
                {
                    UserId = model.Id, 
                    Name = CustomSettings.OrgId.ToString(), 
                    Value = model.OrgRoles != null && model.OrgRoles.Count > 0 ? model.OrgRoles.First().OrgId.ToString() : 1.ToString() 
                });

                // Both settings are saved before the account exists. PageSize falls back to 25
                // when no system value is set. OrgId takes the OrgId of the first entry in
                // OrgRoles, or "1" when OrgRoles is null or empty.
                _repository.Save();

                // A false result becomes an exception, so the catch block rolls back the user just
                // saved.
                if (!_accountManager.CreateAccount(model.Username, password, true))
                {
                    throw new Exception("Failed to create user account.");
                }

                return model;
            }
            catch (Exception)
            {
                // Roll back any changes.
                try
                {
                    // Id stays 0 when base.Add did not return a stored user, so no record removal
                    // is tried.
                    if (model.Id != 0)
                    {
                        // Goes through the Remove override, so its org permission and self-delete
                        // checks apply, and it also deletes the account by username.
                        this.Remove(model.Id);
                    }

                    // Deletes only an account this call created, and only if it still exists after
                    // the Remove above.
                    if (!accountExisted && _accountManager.AccountExists(model.Username))
                    {
                        _accountManager.DeleteAccount(model.Username);
                    }
                }
                catch (Exception) { }

                // Errors during rollback are swallowed, so this rethrow reports the original
                // failure with its stack trace.
                throw;
            }
        }

        public override User Update(User model)
        {
            // The stored record supplies the username to compare against.
            User orig = this.GetSafe(model.Id);

            // The comparison ignores case, so changing "Alice" to "alice" is allowed and passes
            // through to base.Update.
            if (!model.Username.Equals(orig.Username, StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException("Changing a user's username is not supported.");
            }

            model = base.Update(model);
            // Checks the default org setting again, in case it no longer matches the user's org
            // roles.
            OrgRole.UpdateDefaultOrgId(model.Id);
            return model;
        }

        /// <summary>
        /// Replaces the user's external IRIS org roles.
        /// </summary>
        /// <param name="userId">User ID.</param>
        /// <param name="userRoles">User's replacement list of external IRIS org roles.</param>
        /// <returns>The added external org roles.</returns>
        public IEnumerable<UserInstanceOrgRole> ReplaceExternalOrgRoles(int userId, IEnumerable<UserInstanceOrgRole> userRoles)
        {
            User origUser = GetSafe(userId);

            // The stored user and a shallow copy with the same Ids act as the before and after
            // pair. This lets the update permission check and the update events run even though
            // only child rows change.
            User model = (User)origUser.Copy(deep: false, keepIds: true);

            var existingUserRoles = _repository.GetAll<UserInstanceOrgRole>().Where(uior => uior.ParentId == userId).ToList();

            userRoles = userRoles ?? Enumerable.Empty<UserInstanceOrgRole>();

            // Except compares with UserInstanceOrgRole's Equals and GetHashCode, so rows match by
            // value only if that type overrides them. Both sequences are deferred and are
            // enumerated again by the Any checks after Save.
            var toAdd = userRoles.Except(existingUserRoles);
            var toRemove = existingUserRoles.Except(userRoles);

            var added = new List<UserInstanceOrgRole>();

            // Permission and the Updating handlers run before any row is added or removed, so a
            // rejection leaves the repository untouched.
            AssertPermission((int)OperationType.Update, origUser, model);

            base.OnUpdating(origUser, model, false);

            // Add new user-instance relationships.
            foreach (UserInstanceOrgRole userRole in toAdd)
            {
                // Every new row must name this user. A mismatch throws before Save is reached.
                if (userRole.UserId != userId)
                {
                    throw new Exception($"User IDs of {typeof(UserInstanceOrgRole).GetPluralDescription()} must match.");
                }

                added.Add(_repository.Add(userRole));
            }

            // Remove existing user-instance relationships not in the new set.
            foreach (UserInstanceOrgRole userRole in toRemove)
            {
                _repository.Remove(userRole);
            }

            // OnUpdated runs before Save, and logging comes after it. Logging happens only for the
            // directions that actually had changes.
            OnUpdated(origUser, model, false);

            _repository.Save();

            if (toRemove.Any())
            {
                Log((int)LogEvent.RemoveChild, origUser, typeof(UserInstanceOrgRole).GetDescription());
            }

            if (toAdd.Any())
            {
                Log((int)LogEvent.AddChild, origUser, typeof(UserInstanceOrgRole).GetDescription());
            }

            // Returns the entities returned by _repository.Add, not the instances passed in.
            return added;
        }

        /// <summary>
        /// Delegates to the account manager. Import uses this to give each imported user a
        /// temporary password.
        /// </summary>
        public string GeneratePassword()
        {
            return _accountManager.GeneratePassword();
        }
         
        /// <summary>
        /// Resets a user's password.
        /// </summary>
        /// <param name="id">User ID.</param>
        public void ResetPassword(int id, string newPassword)
        {
            // Uses the same shallow copy pattern as ReplaceExternalOrgRoles to drive the
            // permission check and the update events. Only the account manager is changed, not the
            // repository.
            User origUser = GetSafe(id);
            User model = (User)origUser.Copy(deep: false, keepIds: true);

            AssertPermission((int)OperationType.Update, origUser, model);

            base.OnUpdating(origUser, model, false);

            // The username from the stored record selects the account. A false result throws, and
            // OnUpdated is then skipped.
            if (!_accountManager.ResetPassword(origUser.Username, newPassword))
            {
                throw new Exception("Failed to reset user account password.");
            }

            OnUpdated(origUser, model, false);
        }

        /// <summary>
        /// Allows deletion only if every org the user belongs to is among the orgs where _targetId
        /// grants Delete. For example, a user in orgs {3,5} with Delete granted only in {3} leaves
        /// {5} after Except, so the call throws. A user in org 1 is instead checked against every
        /// org except 1. Both queries are deferred until Any runs.
        /// </summary>
        public override User Remove(int id)
        {
            // Prepare a list of the target users org ids.
            var targetOrgIds = _orgAuthorizer.GetOrgs(_targetId, (int)OperationType.Delete).Select(o => o.Id);
            // Get orgs that this user account has been added to and would be deleted from if this user were to be deleted.
            var toBeRemovedAccountOrgIds = _repository.GetAll<UserOrgRole>()
                .Where(uor => uor.ParentId == id).Select(uor => uor.OrgId);
            // First, check for DCA account.
            if (toBeRemovedAccountOrgIds.Any(orgId => orgId == 1))
            {
                // Remove all other orgs from consideration.
                toBeRemovedAccountOrgIds = _repository.GetAll<Org>().Where(o => o.Id != 1).Select(o => o.Id);
            }
            // Check for difference between the users org ids and the target orgs you have authorization to remove from.
            // This assures that you can ONLY remove users that you would also have authorization to remove from those orgs.
            // Other drawback risk: Does not include user's registered to the selected orgs, but other authorized super-user accounts.
            if (toBeRemovedAccountOrgIds.Except(targetOrgIds).Any())
            {
                throw new Exception("User belongs to another organization that you do not have delete permissions in.");
            }

            // Prevent deleting self.
            if (id == _authorizer.CurrentUser.Id)
            {
                throw new Exception("You cannot delete your own user account.");
            }

            User model = base.Remove(id);

            // The account is looked up by the username of the model returned from base.Remove. A
            // false result throws.
            if (!_accountManager.DeleteAccount(model.Username))
            {
                throw new Exception("Failed to delete user account.");
            }

            return model;
        }

        public ModelBase Import(ImportModelManager manager, ImportModelTypeMetaData modelTypeMeta, ModelBase model)
        {
            // Rejects null or non-User models before casting.
            if (model == null || !(model is User))
            {
                throw new InvalidCastException($"Model was expected to be non-null and of type: {typeof(User).Name}");
            }

            User user = (User)model;
            int _oldId = user.Id;
            string _oldUsername = user.Username;

            // Uses NameMatcher to find a stored username that differs only by case, and may change
            // user.Username to a unique value. A change is reported as an info message.
            new ModelNameGenerator<User>(new NameMatcher(_repository), m => m.Username).SetUniqueName(user);

            if (!user.Username.Equals(_oldUsername, StringComparison.OrdinalIgnoreCase))
            {
                modelTypeMeta.Results.InfoMessages.Add($"Renamed User username from \"{_oldUsername}\" to \"{user.Username}\"");
            }

            // When PersistChanges is false, the user is only renamed and mapped, not stored. When
            // true, the user is added and saved, then the account is created, with no UserSetting
            // rows and no rollback as in Add(User, string).
            if (manager.PersistChanges)
            {
                string password = GeneratePassword();

                model = base.Add(user);

                _repository.Save();

                if (!_accountManager.CreateAccount(user.Username, password, true))
                {
                    throw new Exception("Failed to create user account.");
                }

                // The generated password goes into the import results so it can be handed on.
                modelTypeMeta.Results.InfoMessages.Add($"User \"{user.Username}\" has new temporary password: {password}");
            }

            // Records the pair of the incoming Id and user.Id in modelTypeMeta.
            modelTypeMeta.Add(_oldId, user.Id);

            return user;
        }

        /// <summary>
        /// Gets a list of orgs this user has assigned.
        /// </summary>
        /// <param name="includeAllOrgs">Include the master org in the selection.</param>
        /// <returns>A list of orgs this user has assigned a role to.</returns>
        public IEnumerable<Org> GetOrgs(bool includeAllOrgs = false)
        {
            // Starts from the orgs where _targetId allows Update. Org 1 is put first only when
            // includeAllOrgs is set and the current user is authorized for Update in org 1.
            IEnumerable<Org> orgs = _orgAuthorizer.GetOrgs(_targetId, (int)OperationType.Update);
            if (includeAllOrgs && _orgAuthorizer.IsAuthorized(_orgAuthorizer.CurrentUser.Id, _targetId, (int)OperationType.Update, 1))
            {
                orgs = new Org[] { _repository.Get<Org>(1) }.Concat(orgs);
            }

            return orgs;
        }

        public IEnumerable<Role> GetRoles()
        {
            _orgAuthorizer.AssertPermission<Role>((int)OperationType.Read);
            // Requires Read on Role, leaves out reserved roles and sorts by name.
            return _repository.GetAll<Role>().Where(r => !r.IsReserved).OrderBy(r => r.Name);
        }

        /// <summary>
        /// Gets the configured API role.
        /// </summary>
        /// <returns>A role.</returns>
        public Role GetApiRole()
        {
            // The role name comes from a system setting, falling back to "API". The Read check
            // runs on the role that was fetched. GetExternalApiRole follows the same steps with
            // its own setting.
            string roleName = _settings.GetSystemValue<string>(CustomSettings.ApiRoleName, "API");

            Role role = _repository.GetByName<Role>(roleName);

            this.AssertPermission((int)OperationType.Read, role);

            return role;
        }

        /// <summary>
        /// Retrieves all instances.
        /// </summary>
        public IEnumerable<Hub.Core.Model.Instance> GetInstances()
        {
            _authorizer.AssertPermission<Hub.Core.Model.Instance>((int)OperationType.Read);
            // Leaves out the instance with Id 1 and sorts by name.
            return _repository.GetAll<Hub.Core.Model.Instance>().Where(i => i.Id != 1).OrderBy(i => i.Name);
        }

        /// <summary>
        /// Retrieves all instance orgs.
        /// </summary>
        public IEnumerable<InstanceOrg> GetInstanceOrgs()
        {
            // Read permission on Instance also governs this InstanceOrg list.
            _authorizer.AssertPermission<Hub.Core.Model.Instance>((int)OperationType.Read);
            return _repository.GetAll<InstanceOrg>().OrderBy(m => m.Name);
        }

        public Role GetExternalApiRole()
        {
            string roleName = _settings.GetSystemValue<string>(CustomSettings.ExternalApiRoleName, "External IRIS API");

            Role role = _repository.GetByName<Role>(roleName);

            this.AssertPermission((int)OperationType.Read, role);

            return role;
        }

        protected override IQueryable<User> GetContextEntities()
        {
            // Every read through this service sees only users that are not reserved and match the
            // current UserType.
            return base.GetContextEntities().Where(u => !u.IsReserved && u.Type == _userType);
        }

        private void EnforceRules(User user)
        {
            // The reserved check runs first, so a reserved user of another type gets the reserved
            // message.
            ProtectReservedUsers(user);

            if (user.Type != _userType)
            {
                throw new InvalidOperationException("User type is not valid in this context.");
            }
        }

        private void ProtectReservedUsers(int userId)
        {
            // Loads the user by Id and applies the same reserved rule.
            ProtectReservedUsers(_repository.Get<User>(userId));
        }

        private void ProtectReservedUsers(User user)
        {
            if (user.IsReserved)
            {
                throw new Exception("This is a system-reserved user that is immutable.");
            }
        }

        /// <summary>
        /// Matches users by username, ignoring case. GetMatch throws, through SingleOrDefault, if
        /// more than one stored username matches ignoring case.
        /// </summary>
        private class NameMatcher : ModelEntityMatcher<User>
        {
            public NameMatcher(IRepository repository)
                : base(repository)
            {
            }

            public override User GetMatch(User model)
            {
                return _repository.GetAll<User>().SingleOrDefault(m => m.Username.Equals(model.Username, StringComparison.OrdinalIgnoreCase));
            }

            public override bool IsPartialMatch(User modelA, User modelB)
            {
                return modelA != null && modelB != null && modelA.Username.Equals(modelB.Username, StringComparison.OrdinalIgnoreCase);
            }
        }
    }

    /// <summary>
    /// Child service for a user's org roles. Each add, update, replace and remove checks org update
    /// permission first and then calls UpdateDefaultOrgId.
    /// </summary>
    [IgnoreService]
    public class UserOrgRoleSubService : ModelChildService<User, UserOrgRole, IUserService>
    {
        private readonly IOrgAuthorizer _orgAuthorizer;

        public UserOrgRoleSubService(IRepository repository, IAuthorizer authorizer, IOrgAuthorizer orgAuthorizer, ILogger<IUserService> logger, IUserSettingsProvider settings) : 
            base(repository, authorizer, logger, settings)
        {
            _orgAuthorizer = orgAuthorizer;
        }

        public override UserOrgRole Add(UserOrgRole model)
        {
            this.AssertAddPermission(model);
            model = base.Add(model);
            this.UpdateDefaultOrgId(model.UserId);
            return model;
        }

        public override UserOrgRole Update(UserOrgRole model, params object[] origKeyValues)
        {
            // Update applies the same checks as Add, so a role cannot be changed to a reserved one
            // by this route.
            this.AssertAddPermission(model);
            model = base.Update(model, origKeyValues);
            this.UpdateDefaultOrgId(model.UserId);
            return model;
        }

        public IEnumerable<UserOrgRole> Replace(int userId, IEnumerable<int> orgIds, int roleId)
        {
            // Builds the wanted rows from orgIds, all with the same roleId. A null or empty list
            // removes all of the user's rows. With value equality, existing orgs {2,4} and orgIds
            // {4,6} remove 2 and add 6.
            IEnumerable<UserOrgRole> userOrgRoles = (orgIds ?? Enumerable.Empty<int>()).Select(orgId => new UserOrgRole()
            {
                UserId = userId,
                OrgId = orgId,
                RoleId = roleId
            });

            List<UserOrgRole> origUserOrgRoles = _repository.GetAll<UserOrgRole>()
                .Where(uor => uor.ParentId == userId).ToList();
            List<UserOrgRole> addedUserOrgRoles = new List<UserOrgRole>();

            // Removals run before additions, each checked against update permission in that row's
            // org.
            foreach (UserOrgRole uor in origUserOrgRoles.Except(userOrgRoles))
            {
                AssertUserOrgUpdatePermission(uor.OrgId);
                base.Remove(uor.GetKeyValues());
            }

            foreach (UserOrgRole uor in userOrgRoles.Except(origUserOrgRoles))
            {
                this.AssertAddPermission(uor);
                addedUserOrgRoles.Add(base.Add(uor));
            }

            this.UpdateDefaultOrgId(userId);

            return addedUserOrgRoles;
        }

        public override UserOrgRole Remove(params object[] keyValues)
        {
            // Expects the org Id as the second key value, boxed as an int. Any other type makes
            // the cast throw.
            AssertUserOrgUpdatePermission((int)keyValues[1]);
            UserOrgRole model = base.Remove(keyValues);
            this.UpdateDefaultOrgId(model.UserId);
            return model;
        }

        /// <summary>
        /// Updates the selected default org setting when appropriate.
        /// </summary>
        /// <param name="userId">User ID.</param>
        public void UpdateDefaultOrgId(int userId)
        {
            // The stored value must parse as an int, or int.Parse throws. With no setting,
            // selectedOrgId is 0, so a setting is always created. Example: setting 3 and orgs
            // {7,9} change the value to the first org Id from the query. No orgs gives 1. Save
            // runs only when something changed.
            UserSetting setting = _repository.GetAll<UserSetting>().SingleOrDefault(us => us.ParentId == userId &&
                us.Name.Equals(CustomSettings.OrgId.ToString(), StringComparison.OrdinalIgnoreCase));
            int selectedOrgId = setting != null ? int.Parse(setting.Value) : 0;
            IQueryable<int> orgIds = _repository.GetAll<UserOrgRole>().Where(uor => uor.ParentId == userId).Select(uor => uor.OrgId);

            if (!orgIds.Any(orgId => orgId == selectedOrgId))
            {
                int orgId = orgIds.Count() > 0 ? orgIds.First() : 1;
                if (setting == null)
                {
                    _repository.Add(new UserSetting { UserId = userId, Name = CustomSettings.OrgId.ToString(), Value = orgId.ToString() });
                }
                else
                {
                    setting.Value = orgId.ToString();
                    _repository.UpdatePartial(setting).Set(m => m.Value).Update();
                }
                _repository.Save();
            }
        }

        private void AssertAddPermission(UserOrgRole model)
        {
            // After the org update check, the role must either not be reserved, or be the role
            // named by the API setting while the target user is of type Api. For example, a
            // reserved role named "API" given to a Standard user throws.
            string apiRoleName = _settings.GetSystemValue<string>(CustomSettings.ApiRoleName, "API");

            AssertUserOrgUpdatePermission(model.OrgId);

            var isApiUser = _repository.GetAll<User>()
                .Where(u => u.Id == model.UserId && u.Type == UserType.Api)
                .Select(u => true);
            var reservedRolesWithPermission = _repository.GetAll<Role>()
                .Where(r => r.Id == model.RoleId && (!r.IsReserved ||
                    (isApiUser.Any() && r.Name.Equals(apiRoleName, StringComparison.OrdinalIgnoreCase))))
                .Select(r => true);

            if (!reservedRolesWithPermission.Any())
            {
                throw new UnauthorizedException($"Not authorized to add reserved role");
            }
        }

        private void AssertUserOrgUpdatePermission(int orgId)
        {
            // Checks that the current user may update _targetId in the given org.
            _orgAuthorizer.AssertPermission(_authorizer.CurrentUser.Id, _targetId, (int)OperationType.Update, orgId);
        }
    }
}

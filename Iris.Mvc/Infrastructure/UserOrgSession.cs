/*
 * Adds an organization context to a user session. After login it records the client IP on the
 * matching standard user. On initialization it caches the user's available orgs, picks a current
 * org and caches the names of the actions the user may perform there. The current org comes from
 * an explicit id, then the session value, then the stored user setting, and otherwise the first
 * available org. The choice is written back to the setting and the session. HasAccess reads only
 * the cached action set.
 */
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Iris.Mvc.Custom.Template;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Mvc.Security;
using Miroro.Common.Mvc.Template;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Iris.Mvc.Infrastructure
{
    public class UserOrgSession : UserSession, IUserOrgSession
    {
        public Org CurrentOrg { get; protected set; }

        public UserOrgSession(IRepository repository, ICurrentUser currentUser, IUserPasswordService userPasswordService, ILogger<IUserSession> logger, HttpContext httpContext) : 
            base(repository, currentUser, userPasswordService, logger, httpContext) 
        { }

        public override bool LogIn(string username, string password, bool remember = false)
        {
            bool isSuccessLogin = base.LogIn(username, password, remember);
            if (isSuccessLogin)
            {
                // The match ignores case and covers Standard users only; if no user is found, the
                // login result is still returned unchanged.
                User user = _repository.GetAll<User>().Where(u => u.Type == UserType.Standard && u.Username.Equals(username, StringComparison.OrdinalIgnoreCase)).SingleOrDefault();
                if(user != null) {
                    user.IpAddress = HttpContext.Current.Request.UserHostAddress;

                    _repository.UpdatePartial<User>(user).
                        Set(m => m.IpAddress).
                        Update();
                    _repository.Save();
                }
            }

            return isSuccessLogin;
        }

        public override void Initialize()
        {
            base.Initialize();

            InitSessionValues();
        }

        /// <summary>
        /// Because an id is passed, the action set is rebuilt for the new org.
        /// </summary>
        public void UpdateCurrentOrg(int orgId)
        {
            InitSessionValues(orgId);
        }

        public bool HasAccess(string actionPath)
        {
            var key = DataKey.AuthorizedActions.ToString();
            HashSet<string> permissions = GetValue<HashSet<string>>(key);
            return permissions == null ? false : permissions.Contains(actionPath);
        }

        private void InitSessionValues(int? orgId = null)
        {
            // The user named public, in any case, gets no orgs, current org or action set.
            if (!_currentUser.CurrentUsername.Equals("public", StringComparison.OrdinalIgnoreCase))
            {
                IEnumerable<Org> orgs = InitOrgs();
                // The user is logged out before the exception reaches the caller of Initialize or
                // UpdateCurrentOrg.
                if (!orgs.Any())
                {
                    LogOut();
                    throw new Exception("This user account has no assigned role(s). Please contact your administrator.");
                }

                InitCurrentOrg(orgs, orgId);

                InitAuthorizedActions(orgId.HasValue);
            }
        }

        /// <summary>
        /// The org list is built once per session, and later calls reuse the cached array.
        /// </summary>
        private IEnumerable<Org> InitOrgs()
        {
            var key = CustomDataKey.AvailableOrgs.ToString();
            Org[] available = GetValue<Org[]>(key);
            if (available == null)
            {
                available = GetOrgs();
                SetValue<Org[]>(key, available);
            }

            return available;
        }

        private void InitCurrentOrg(IEnumerable<Org> orgs, int? orgId = null)
        {
            var key = CustomDataKey.CurrentOrgId.ToString();

            UserSetting currentOrgSetting = _repository.GetAll<UserSetting>().
                Where(us => us.ParentId == _currentUser.CurrentUser.Id &&
                            us.Name.Equals(CustomSettings.OrgId.ToString(), StringComparison.OrdinalIgnoreCase)
                ).SingleOrDefault();

            // int.Parse throws if the stored value is not an integer. The 0 is only compared when
            // a setting exists, which never happens with it.
            int currentOrgSettingId = currentOrgSetting != null  ? int.Parse(currentOrgSetting.Value) : 0 ;

            var sessionOrgId = GetValue<int?>(key);

            if (!orgId.HasValue)
                orgId = sessionOrgId;

            // For example, with no argument, session value 5 and setting 7, org 5 is chosen and
            // the setting is then rewritten to 5.
            if (orgId.HasValue) 
                CurrentOrg = _repository.Get<Org>(orgId);
            else if (currentOrgSetting != null)
                CurrentOrg = _repository.Get<Org>(currentOrgSettingId);

            // An unknown id, or an org outside the available list, falls back to the
            // alphabetically first available org.
            if (CurrentOrg == null || !orgs.Contains(CurrentOrg))
                CurrentOrg = orgs.FirstOrDefault();

            if (CurrentOrg != null) {
                // The setting is created on first use and updated only when it differs, so
                // repeating the same org writes nothing.
                if (currentOrgSetting == null)
                {
                    _repository.Add(new UserSetting()
                    {
                        UserId      = _currentUser.CurrentUser.Id,
                        Name        = CustomSettings.OrgId.ToString(),
                        Value       = CurrentOrg.Id.ToString()
                    });
                    _repository.Save();
                }
                else if (currentOrgSettingId != CurrentOrg.Id)
                {
                    currentOrgSetting.Value = CurrentOrg.Id.ToString();

                    _repository.UpdatePartial<UserSetting>(currentOrgSetting).
                        Set(m => m.Value).
                        Update();
                    _repository.Save();
                }

                // The session is written only when the stored id changes.
                if (sessionOrgId != CurrentOrg.Id)
                    SetValue<int>(key, CurrentOrg.Id);
            }
        }

        private Iris.Core.Model.Org[] GetOrgs()
        {
            List<Org> orgs = _repository.GetAll<UserOrgRole>().
                Where(uor => uor.ParentId == _currentUser.CurrentUser.Id).
                Select(uor => uor.Org).
                Distinct().
                OrderBy(o => o.Name).
                ToList();

            // Membership in org 1 grants every other org instead of the assigned ones, and org 1
            // itself never appears in the list.
            if (orgs.Any(o => o.Id == 1))
            {
                orgs = _repository.GetAll<Org>().
                Where(o => o.Id != 1).
                OrderBy(o => o.Name).
                ToList();
            }

            Org[] listOrgs = new Org[orgs.Count];
            for(int i = 0; i < listOrgs.Length; i++)
            {
                // The cached array holds the results of Copy rather than the queried instances.
                listOrgs[i] = (Org)orgs[i].Copy(true, true);
            }
            return listOrgs;
        }

        private void InitAuthorizedActions(bool force = false)
        {
            var key = DataKey.AuthorizedActions.ToString();
            HashSet<string> permissions = GetValue<HashSet<string>>(key);
            // The set is rebuilt when forced by an org change or when it is absent. With no
            // current org nothing is stored, so HasAccess returns false.
            if (force || permissions == null)
            {
                if(CurrentOrg != null)
                {
                    // Roles held in org 1 count in every org, alongside the roles held in the
                    // current org.
                    var userPermissions = _repository.GetAll<UserOrgRole>().
                    Join(_repository.GetAll<RolePermission>(), uor => uor.RoleId, rp => rp.ParentId, (uor, rp) => new { uor, rp }).
                    Where(uor => uor.uor.ParentId == _currentUser.CurrentUser.Id &&
                        (uor.uor.OrgId == 1 || uor.uor.OrgId == CurrentOrg.Id)
                    ).
                    Select(uor => uor.rp);

                    // An action is allowed if it has no target and operation 0. It is also allowed
                    // if some role permission matches its target, or all targets, and its
                    // operation, or all operations.
                    IQueryable<ActionPermission> actionPermissions = _repository.GetAll<ActionPermission>().
                        Where(ap => (ap.TargetId == Target.NoTargetId && ap.OperationId == 0) ||
                            userPermissions.Any(rp => (rp.TargetId == Target.AllTargetsId || rp.TargetId == ap.TargetId) &&
                                (rp.OperationId == (int)OperationType.All || rp.OperationId == ap.OperationId))
                        );

                    // Names are compared ignoring case, so HasAccess matches action paths in any
                    // casing.
                    permissions = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    foreach (ActionPermission ap in actionPermissions)
                    {
                        permissions.Add(ap.Name);
                    }

                    SetValue<HashSet<string>>(key, permissions);
                }
            }
        }
    }
}

/*
 * Builds an in-memory repository seeded for authorization tests: two targets, three orgs, one role
 * with one permission, and a user who holds that role either in the All org or in Org A. The
 * constructor's parameters choose the org the role applies in and the permission's target and
 * operation. The providers come from the same repository, so they read these rows and any added
 * later.
 */
using System.Collections.Specialized;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;

namespace Iris.Tests
{
    /// <summary>An in-memory repository with the rows the authorizers read: targets, orgs, a role and a user holding it.</summary>
    public class MemoryFixture
    {
        public readonly MemoryRepository Repository = new MemoryRepository();
        public readonly User User;
        public readonly Org OrgA, OrgB;

        /// <summary>
        /// By default the user holds the role in Org A, with a permission on the given target and
        /// operation ids.
        /// </summary>
        public MemoryFixture(int roleOrgId = 0, int targetId = Target.AllTargetsId, int operationId = (int)OperationType.All)
        {
            // These two targets take the first target ids, so the first AddTarget call returns id
            // 3, as the all-org authorizer test asserts.
            Repository.Add(new Target { Name = "None", Type = "None" });
            Repository.Add(new Target { Name = "Object", Type = "Object" });
            var all = Repository.Add(new Org { Name = "All" });
            OrgA = Repository.Add(new Org { Name = "Org A" });
            OrgB = Repository.Add(new Org { Name = "Org B" });
            var role = Repository.Add(new Role { Name = "Role" });
            Repository.Add(new RolePermission { ParentId = role.Id, TargetId = targetId, OperationId = operationId });
            User = Repository.Add(new User { Username = "tester", Name = "Tester" });
            // Only a value equal to Org.AllOrgsId selects the All row; any other value, the
            // default included, gives Org A.
            var org = roleOrgId == Org.AllOrgsId ? all : OrgA;
            Repository.Add(new UserOrgRole { ParentId = User.Id, OrgId = org.Id, Org = org, RoleId = role.Id });
        }

        public int AddTarget<T>() => Repository.Add(new Target { Name = typeof(T).Name, Type = typeof(T).Name }).Id;

        /// <summary>
        /// Each access builds a new object over the same repository. The settings providers get an
        /// empty application settings collection, so their values can come only from the
        /// repository.
        /// </summary>
        public ICurrentUser CurrentUser => new CurrentUser<User>(Repository, User.Username);

        public SystemSettingsProvider Settings => new SystemSettingsProvider(Repository, new ApplicationSettings(new NameValueCollection()));

        public IUserSettingsProvider UserSettings => new UserSettingsProvider<User, UserSetting>(Repository, new ApplicationSettings(new NameValueCollection()), CurrentUser);

        /// <summary>An event under its own id (Add would renumber it), as the loggers and the WebEOC log query read it.</summary>
        public Event AddEvent(int id, OperationType operation = OperationType.None) =>
            Repository.Update(new Event { Id = id, OperationId = (int)operation, Type = new EventType() });
    }
}

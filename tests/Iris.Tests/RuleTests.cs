/*
 * Tests password rules and org-scoped authorization over a MemoryFixture repository. The password
 * service reads the fixture's repository and system settings, so a SystemSetting row added to the
 * repository changes the rules for a service built after it. The authorizer tests give the fixture
 * user one role permission, then check which org, target and operation combinations IsAuthorized
 * accepts and which orgs GetOrgs lists.
 */
using System;
using System.Linq;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Miroro.Common.Core.Model;
using Miroro.Common.Mvc.Security;
using Xunit;

namespace Iris.Tests
{
    public class PasswordPolicyTests
    {
        /// <summary>
        /// The first test builds a second service after adding a SystemSetting row, so that service
        /// applies the changed rule.
        /// </summary>
        private static UserPasswordService Service(MemoryFixture f) => new UserPasswordService(f.Repository, f.Settings, new PasswordUtility());

        [Fact]
        public void WeakPasswordIsRefusedWithEachBrokenRule()
        {
            var f = new MemoryFixture();
            var service = Service(f);
            // "aaab" breaks four rules at once, and one exception carries all four messages.
            var ex = Assert.Throws<Exception>(() => service.Validate("aaab"));
            Assert.Contains("at least 6 characters", ex.Message);
            Assert.Contains("3 consecutively repeating", ex.Message);
            Assert.Contains("number", ex.Message);
            Assert.Contains("special character", ex.Message);
            service.Validate("Str0ng!pass");
            // a rule turned off in the system settings is not applied
            f.Repository.Add(new SystemSetting { Name = Settings.PasswordSpecialRequired.ToString(), Value = false.ToString() });
            Service(f).Validate("Str0ngpass");
        }

        [Fact]
        public void AccountLocksAfterMaxInvalidAttempts()
        {
            var f = new MemoryFixture();
            var service = Service(f);
            service.Add("tester", "Str0ng!pass");
            // The loop runs RuleMaxInvalidAttempts - 1 times. With a limit of 3, two failures
            // leave the account open, and the third throws and locks it.
            for (int i = 1; i < service.RuleMaxInvalidAttempts; i++) service.HandleInvalidAttempt("tester");
            Assert.False(service.IsLocked("tester"));
            Assert.Throws<UserPasswordLockedException>(() => service.HandleInvalidAttempt("tester"));
            Assert.True(service.IsLocked("tester"));
        }

        [Fact]
        public void SingleUsePasswordMustBeChangedAndOldOnesNotReused()
        {
            var f = new MemoryFixture();
            var service = Service(f);
            service.Add("tester", "Str0ng!pass", isSingleUsePassword: true);
            // After a single-use password, a successful sign-in throws, and the user may not
            // validate that same password again.
            Assert.Throws<UserPasswordSingleUseException>(() => service.HandleSuccess("tester"));
            var ex = Assert.Throws<Exception>(() => service.Validate("tester", "Str0ng!pass"));
            Assert.Contains("must not match any password", ex.Message);
        }
    }

    public class OrgAuthorizerTests
    {
        [Fact]
        public void RoleInOneOrgGrantsThatOrgOnly()
        {
            var f = new MemoryFixture();
            var authorizer = new OrgAuthorizer(f.Repository, f.CurrentUser);
            var locationTarget = f.AddTarget<Location>();
            Assert.True(authorizer.IsAuthorized(f.User.Id, locationTarget, (int)OperationType.Update, f.OrgA.Id));
            Assert.False(authorizer.IsAuthorized(f.User.Id, locationTarget, (int)OperationType.Update, f.OrgB.Id));
            Assert.Equal(new[] { "Org A" }, authorizer.GetOrgs().Select(o => o.Name).ToArray());
        }

        [Fact]
        public void AllOrgRoleGrantsEveryOrgButOnlyItsTargetAndOperation()
        {
            // The role is held in the All org but only reads target id 3, the id the next
            // AddTarget call receives.
            var f = new MemoryFixture(roleOrgId: Org.AllOrgsId, targetId: 3, operationId: (int)OperationType.Read);
            var authorizer = new OrgAuthorizer(f.Repository, f.CurrentUser);
            var locationTarget = f.AddTarget<Location>();
            Assert.Equal(3, locationTarget);
            Assert.True(authorizer.IsAuthorized(f.User.Id, locationTarget, (int)OperationType.Read, f.OrgB.Id));
            Assert.False(authorizer.IsAuthorized(f.User.Id, locationTarget, (int)OperationType.Delete, f.OrgB.Id));
            // Owner gets target id 4, which the permission does not cover, so reading it is
            // refused even in an org the role spans.
            Assert.False(authorizer.IsAuthorized(f.User.Id, f.AddTarget<Owner>(), (int)OperationType.Read, f.OrgB.Id));
            Assert.Equal(new[] { "Org A", "Org B" }, authorizer.GetOrgs().Select(o => o.Name).ToArray());
        }
    }
}

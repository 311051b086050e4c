/*
 * User entity service that also handles imports. Add takes the password separately from the User
 * model, ResetPassword takes the new password with a user id, and GeneratePassword returns a
 * string. Its lookups cover organizations, roles, instances and the two API roles.
 */
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using System;
using System.Collections.Generic;

namespace Iris.Core.Model
{
    public interface IUserService : IModelEntityService<User>, IDisposable, IImportHandler
    {
        /// <summary>
        /// UserType has a setter on the service, so it is state held by the service instance rather
        /// than passed with each call.
        /// </summary>
        UserType UserType { get; set; }

        UserOrgRoleSubService OrgRole { get; }
        UserResetQuestionSubService ResetQuestion { get; }

        User Add(User model, string password);
        IEnumerable<UserInstanceOrgRole> ReplaceExternalOrgRoles(int userId, IEnumerable<UserInstanceOrgRole> userRoles);

        string GeneratePassword();
        void ResetPassword(int id, string newPassword);

        IEnumerable<Org> GetOrgs(bool includeAllOrgs = false);
        IEnumerable<Role> GetRoles();
        Role GetApiRole();
        IEnumerable<Instance> GetInstances();
        IEnumerable<InstanceOrg> GetInstanceOrgs();
        Role GetExternalApiRole();
    }
}

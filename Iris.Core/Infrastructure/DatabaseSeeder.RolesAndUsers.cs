/*
 * Seeds the database with the built-in roles and the two reserved users. SeedRoles builds each
 * role through CreateRole from a map of model types to allowed operations. Every type and
 * operation pair becomes a permission row, whose target id is looked up in targetMap by the type's
 * short name. SeedUsers then upserts a public user and an administrator and reads back their ids.
 * It gives each one a password, page-size and org settings, and a role link in orgAll. SeedUsers
 * finds the "Public" and "System Administrator" roles by name, so SeedRoles must have run and
 * saved first.
 */
using Iris.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Miroro.Common.Core.Infrastructure;
using System.Data.Entity.Migrations;
using Miroro.Common.Core.Model;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Resource;
using System.Resources;

namespace Iris.Core.Infrastructure
{
    public sealed partial class DatabaseSeeder : IDatabaseSeeder
    {
        /// <summary>
        /// Creates seven roles in a fixed order, each from a dictionary of model type to
        /// operations. targetMap must hold a key for the short name of every type used, including
        /// "Object" for the System Administrator entry, or CreateRole throws KeyNotFoundException.
        /// An empty dictionary, as for Public, gives a role with no permission rows.
        /// </summary>
        private void SeedRoles(DatabaseContext context, IDictionary<string, int> targetMap)
        {

            // Permissions (org): PolicyNone
            // Permissions (resource): PolicyNone
            CreateRole(context, "Public", true, targetMap, new Dictionary<Type, OperationType[]>
            {
            });

            // Permissions (org): PolicyAll
            // Permissions (resource): PolicyAll
            CreateRole(context, "System Administrator", true, targetMap, new Dictionary<Type, OperationType[]>
            {
                {typeof(Object), new OperationType[]{OperationType.All}},
            });

            // Commits the two reserved roles on their own, so they are already stored if a later
            // CreateRole call fails, for example on a type missing from targetMap.
            context.SaveChanges();

            // Permissions (org): PolicyRestricted
            // Permissions (resource): PolicyRestricted
            CreateRole(context, "Resource Typing Definition Manager", false, targetMap, new Dictionary<Type, OperationType[]>
            {
                {typeof(DefinitionResource), new OperationType[]{OperationType.All}},
                {typeof(Kind), new OperationType[]{OperationType.All}},
                {typeof(Component), new OperationType[]{OperationType.All}},
                {typeof(Metric), new OperationType[]{OperationType.All}},
                {typeof(Capability), new OperationType[]{OperationType.All}},
                {typeof(Category), new OperationType[]{OperationType.All}},
                {typeof(MissionArea), new OperationType[]{OperationType.All}},
                {typeof(CoreCapability), new OperationType[]{OperationType.All}},
                {typeof(DefinitionType), new OperationType[]{OperationType.All}},
					 {typeof(Iris.Core.Model.DefinitionConfig), new OperationType[]{OperationType.All}}
				 });

            // Permissions (org): Custom role (all or mixed)
            // Permissions (resource): PolicyRestricted
            CreateRole(context, "Organization Administrator", false, targetMap, new Dictionary<Type, OperationType[]>
            {
                {typeof(Certification), new OperationType[]{OperationType.All}},
                {typeof(Contact), new OperationType[]{OperationType.All}},
                {typeof(ContactGroup), new OperationType[]{OperationType.All}},
                {typeof(Iris.Core.Model.Contract), new OperationType[]{OperationType.All}},
                {typeof(CustomAttribute), new OperationType[]{OperationType.All}},
                {typeof(Location), new OperationType[]{OperationType.All}},
                {typeof(Manufacturer), new OperationType[]{OperationType.All}},
                {typeof(Owner), new OperationType[]{OperationType.All}},
                {typeof(DefinitionResource), new OperationType[]{OperationType.Read}},
                {typeof(Category), new OperationType[]{OperationType.Read}},
                {typeof(MissionArea), new OperationType[]{OperationType.Read}},
                {typeof(CoreCapability), new OperationType[]{OperationType.Read}},
                {typeof(Kind), new OperationType[]{OperationType.Read}},
                {typeof(DefinitionType), new OperationType[]{OperationType.Read}},
                { typeof(Resource), new OperationType[] { OperationType.All } },
                { typeof(Role), new OperationType[] { OperationType.Read } },
                { typeof(User), new OperationType[] { OperationType.All } },
            });

            // Permissions (org): PolicyRestricted
            // Permissions (resource): PolicyRestricted
            CreateRole(context, "Resource Manager", false, targetMap, new Dictionary<Type, OperationType[]>
            {
                {typeof(Certification), new OperationType[]{OperationType.All}},
                {typeof(Contact), new OperationType[]{OperationType.All}},
                {typeof(ContactGroup), new OperationType[]{OperationType.All}},
                {typeof(Iris.Core.Model.Contract), new OperationType[]{OperationType.All}},
                {typeof(CustomAttribute), new OperationType[]{OperationType.All}},
                {typeof(Location), new OperationType[]{OperationType.All}},
                {typeof(Manufacturer), new OperationType[]{OperationType.All}},
                {typeof(Owner), new OperationType[]{OperationType.All}},
                {typeof(DefinitionResource), new OperationType[]{OperationType.Read}},
                {typeof(Category), new OperationType[]{OperationType.Read}},
                {typeof(MissionArea), new OperationType[]{OperationType.Read}},
                {typeof(CoreCapability), new OperationType[]{OperationType.Read}},
                {typeof(Kind), new OperationType[]{OperationType.Read}},
                {typeof(DefinitionType), new OperationType[]{OperationType.Read}},
					 {typeof(Resource), new OperationType[]{OperationType.All}}
				 });

            // Permissions (org): Custom role (customized from chosen role)
            // Permissions (resource): Custom role (derived from selected frameworks - above)
            CreateRole(context, "Resource Entry", false, targetMap, new Dictionary<Type, OperationType[]>
			{
                {typeof(Certification), new OperationType[]{OperationType.Create, OperationType.Read, OperationType.Update}},
                {typeof(Contact), new OperationType[]{OperationType.Create, OperationType.Read, OperationType.Update}},
                {typeof(ContactGroup), new OperationType[]{OperationType.Create, OperationType.Read, OperationType.Update}},
                {typeof(Iris.Core.Model.Contract), new OperationType[]{OperationType.Create, OperationType.Read, OperationType.Update}},
                {typeof(CustomAttribute), new OperationType[]{OperationType.Read}},
                {typeof(Location), new OperationType[]{OperationType.Create, OperationType.Read, OperationType.Update}},
                {typeof(Manufacturer), new OperationType[]{OperationType.Create, OperationType.Read, OperationType.Update}},
                {typeof(Owner), new OperationType[]{OperationType.Create, OperationType.Read, OperationType.Update}},
                {typeof(DefinitionResource), new OperationType[]{OperationType.Read}},
                {typeof(Category), new OperationType[]{OperationType.Read}},
                {typeof(MissionArea), new OperationType[]{OperationType.Read}},
                {typeof(CoreCapability), new OperationType[]{OperationType.Read}},
                {typeof(Kind), new OperationType[]{OperationType.Read}},
                {typeof(DefinitionType), new OperationType[]{OperationType.Read}},
                { typeof(Resource), new OperationType[] { OperationType.Create, OperationType.Read, OperationType.Update } },
            });

            // Permissions (org): Custom role (restricted, no modifications)
            // Permissions (resource): PolicyRestricted
            CreateRole(context, "Resource Viewer", false, targetMap, new Dictionary<Type, OperationType[]>
            {
                {typeof(Certification), new OperationType[]{OperationType.Read}},
                {typeof(Contact), new OperationType[]{OperationType.Read}},
                {typeof(ContactGroup), new OperationType[]{OperationType.Read}},
                {typeof(Iris.Core.Model.Contract), new OperationType[]{OperationType.Read}},
                {typeof(Location), new OperationType[]{OperationType.Read}},
                {typeof(Manufacturer), new OperationType[]{OperationType.Read}},
                {typeof(Owner), new OperationType[]{OperationType.Read}},
                {typeof(DefinitionResource), new OperationType[]{OperationType.Read}},
                {typeof(Category), new OperationType[]{OperationType.Read}},
                {typeof(MissionArea), new OperationType[]{OperationType.Read}},
                {typeof(CoreCapability), new OperationType[]{OperationType.Read}},
                {typeof(Kind), new OperationType[]{OperationType.Read}},
                {typeof(DefinitionType), new OperationType[]{OperationType.Read}},
                { typeof(Resource), new OperationType[] { OperationType.Read } },
            });

            // Persists the five non-reserved roles queued by the calls above; CreateRole never
            // saves, so none of them reaches the database before this call.
            context.SaveChanges();

        }

        /// <summary>
        /// Queues one role for insert or update without saving it, and copies isReserved onto the
        /// role unchanged. Each operation listed for a type becomes its own RolePermission. For
        /// example, Resource Entry's Certification entry with Create, Read and Update adds three
        /// rows that share one TargetId.
        /// </summary>
        private static void CreateRole(DatabaseContext context, string roleName, bool isReserved, IDictionary<string, int> targetMap, IDictionary<Type, OperationType[]> permissions)
        {
            var dbSet = context.Set<Role>();

            // Create on the set makes a new instance of the role entity without adding it to the
            // context; AddOrUpdate below does that.
            var p = dbSet.Create();
            p.Name = roleName;
            p.IsReserved = isReserved;
            // Starts from an empty list, so the role carries exactly the permissions built from
            // the dictionary passed in.
            p.Permissions = new List<RolePermission>();

            foreach(var kvp in permissions)
            {
                foreach(var perm in kvp.Value)
                {
                    // TargetId comes from targetMap keyed by Type.Name rather than the full name,
                    // so Iris.Core.Model.Contract is looked up as "Contract". OperationId stores
                    // the enum's integer value.
                    p.Permissions.Add(new RolePermission()
                    {
                        TargetId = targetMap[kvp.Key.Name],
                        OperationId = (int)perm
                    });
                }
            }

            // Matches on Name: a role already stored under this name is updated with these values,
            // otherwise it is added, so reseeding does not duplicate stored roles.
            dbSet.AddOrUpdate(m => m.Name, new[] { p });
        }

        /// <summary>
        /// Seeds the public and administrator users and the rows that hang off them. orgAll
        /// receives both role links, while orgDefault is only written into each user's OrgId
        /// setting. The Public and System Administrator roles must already be saved, since their
        /// ids are read back by name.
        /// </summary>
        private void SeedUsers(DatabaseContext context, Org orgAll, Org orgDefault)
        {

            var userSet = context.Set<User>();
            var roleSet = context.Set<Role>();
            var userOrgRoleSet = context.Set<UserOrgRole>();

            // The administrator's username comes from configuration and falls back to "admin". It
            // is kept in a local because the id lookup below matches on it.
            string adminUsername = _appSettings.GetValue<string>(Settings.AdminUsername, "admin");

            // The public user is reserved and of the standard type; its username "public" is what
            // the first id lookup below matches on.
            userSet.AddOrUpdate(q => q.Id,
                new User
                {
                    Username = "public",
                    Name = "Public User",
                    IsReserved = true,
                    Type = UserType.Standard
                }
            );

            // Reads the same setting with the same default as adminUsername, so the lookup by
            // adminUsername below finds this user.
            userSet.AddOrUpdate(q => q.Id,
               new User
               {
                   Username = _appSettings.GetValue<string>(Settings.AdminUsername, "admin"),
                   Name = "Administrator User",
                   IsReserved = true,
                   Type = UserType.Standard
               }
            );

            // Saves the users so they exist in the database before their ids are queried; every
            // row added below needs one of those ids.
            context.SaveChanges();

            // SingleOrDefault gives the default id when no user matches and throws if more than
            // one does, so usernames must be unique when case is ignored.
            var publicUserId = userSet.Where(u => u.Username.Equals("public", StringComparison.OrdinalIgnoreCase)).Select(u => u.Id).SingleOrDefault();
            var adminUserId = userSet.Where(u => u.Username.Equals(adminUsername, StringComparison.OrdinalIgnoreCase)).Select(u => u.Id).SingleOrDefault();

            var userPasswordSet = context.Set<UserPassword>();

            // This is a placeholder password for the public user (can't be used for authentication)
            userPasswordSet.AddOrUpdate(new[]
            {
                new UserPassword()
                {
                    // Locked is set a thousand years after the seeding time, taken in local time
                    // from DateTime.Now.
                    UserId = publicUserId,
                    Password = "N/A",
                    Created = DateTime.Now,
                    Locked = DateTime.Now.AddYears(1000)
                }
            });

            var userSettingSet = context.Set<UserSetting>();

            // Each user gets two settings stored as strings: the page size from configuration,
            // with a default of 25, and the id of orgDefault under the OrgId name.
            userSettingSet.AddOrUpdate(new[]
            {
                new UserSetting()
                {
                    UserId = publicUserId,
                    Name = Settings.PageSize.ToString(),
                    Value = _appSettings.GetValue<int>(Settings.PageSize, 25).ToString()
                },
                new UserSetting()
                {
                    UserId = publicUserId,
                    Name = CustomSettings.OrgId.ToString(),
                    Value = orgDefault.Id.ToString()
                }
            });

            // The administrator's password is the configured value, with a fallback default,
            // passed through _passwordUtility.Hash before storage and flagged IsSingleUse. No
            // identifier expression is given, so AddOrUpdate matches UserPassword rows on their
            // entity key.
            userPasswordSet.AddOrUpdate(new[]
            {
                new UserPassword()
                {
                    UserId = adminUserId,
                    Password = _passwordUtility.Hash(_appSettings.GetValue<string>(Settings.AdminPassword, "admin123")),
                    Created = DateTime.Now,
                    IsSingleUse = true
                }
            });

            userSettingSet.AddOrUpdate(new[]
            {
                new UserSetting()
                {
                    UserId = adminUserId,
                    Name = Settings.PageSize.ToString(),
                    Value = _appSettings.GetValue<int>(Settings.PageSize, 25).ToString()
                },
                new UserSetting()
                {
                    UserId = adminUserId,
                    Name = CustomSettings.OrgId.ToString(),
                    Value = orgDefault.Id.ToString()
                }
            });

            // Links are matched on ParentId, OrgId and RoleId. RoleId is looked up by role name
            // ignoring case, and falls back to the default id if SeedRoles saved no such role.
            userOrgRoleSet.AddOrUpdate(q => new { q.ParentId, q.OrgId, q.RoleId },
                new[] {
                    new UserOrgRole()
                    {
                        UserId = publicUserId,
                        OrgId = orgAll.Id,
                        RoleId = roleSet.Where(r => r.Name.Equals("Public", StringComparison.OrdinalIgnoreCase)).Select(r => r.Id).SingleOrDefault()
                    }
                }
            );
            // Same shape as the public link: the administrator gets the System Administrator role
            // across orgAll.
            userOrgRoleSet.AddOrUpdate(q => new { q.ParentId, q.OrgId, q.RoleId },
                new[] {
                    new UserOrgRole()
                    {
                        UserId = adminUserId,
                        OrgId = orgAll.Id,
                        RoleId = roleSet.Where(r => r.Name.Equals("System Administrator", StringComparison.OrdinalIgnoreCase)).Select(r => r.Id).SingleOrDefault()
                    }
                }
            );

            // Persists the passwords, settings and role links queued since the save above; none of
            // them is stored until this call.
            context.SaveChanges();

        }

    }
}

using Iris.Core.Map;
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
using Iris.Core.Contract;

namespace Iris.Core.Infrastructure
{
    public sealed partial class DatabaseSeeder : IDatabaseSeeder
    {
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
                {typeof(Object), new OperationType[]{OperationType.ALL}},
            });

            context.SaveChanges();

            // Permissions (org): PolicyRestricted
            // Permissions (resource): PolicyRestricted
            CreateRole(context, "Resource Typing Definition Manager", false, targetMap, new Dictionary<Type, OperationType[]>
            {
                {typeof(DefinitionResource), new OperationType[]{OperationType.ALL}},
                {typeof(Kind), new OperationType[]{OperationType.ALL}},
                {typeof(Component), new OperationType[]{OperationType.ALL}},
                {typeof(Metric), new OperationType[]{OperationType.ALL}},
                {typeof(Capability), new OperationType[]{OperationType.ALL}},
                {typeof(Category), new OperationType[]{OperationType.ALL}},
                {typeof(MissionArea), new OperationType[]{OperationType.ALL}},
                {typeof(CoreCapability), new OperationType[]{OperationType.ALL}},
                {typeof(DefinitionType), new OperationType[]{OperationType.ALL}},
					 {typeof(Iris.Core.Model.DefinitionConfig), new OperationType[]{OperationType.ALL}}
				 });

            // Permissions (org): Custom role (all or mixed)
            // Permissions (resource): PolicyRestricted
            CreateRole(context, "Organization Administrator", false, targetMap, new Dictionary<Type, OperationType[]>
            {
                {typeof(Certification), new OperationType[]{OperationType.ALL}},
                {typeof(Contact), new OperationType[]{OperationType.ALL}},
                {typeof(ContactGroup), new OperationType[]{OperationType.ALL}},
                {typeof(Iris.Core.Model.Contract), new OperationType[]{OperationType.ALL}},
                {typeof(CustomAttribute), new OperationType[]{OperationType.ALL}},
                {typeof(Location), new OperationType[]{OperationType.ALL}},
                {typeof(Manufacturer), new OperationType[]{OperationType.ALL}},
                {typeof(Owner), new OperationType[]{OperationType.ALL}},
                {typeof(DefinitionResource), new OperationType[]{OperationType.QUERY}},
                {typeof(Category), new OperationType[]{OperationType.QUERY}},
                {typeof(MissionArea), new OperationType[]{OperationType.QUERY}},
                {typeof(CoreCapability), new OperationType[]{OperationType.QUERY}},
                {typeof(Kind), new OperationType[]{OperationType.QUERY}},
                {typeof(DefinitionType), new OperationType[]{OperationType.QUERY}},
                { typeof(Resource), new OperationType[] { OperationType.ALL } },
                { typeof(Role), new OperationType[] { OperationType.QUERY } },
                { typeof(User), new OperationType[] { OperationType.ALL } },
            });

            // Permissions (org): PolicyRestricted
            // Permissions (resource): PolicyRestricted
            CreateRole(context, "Resource Manager", false, targetMap, new Dictionary<Type, OperationType[]>
            {
                {typeof(Certification), new OperationType[]{OperationType.ALL}},
                {typeof(Contact), new OperationType[]{OperationType.ALL}},
                {typeof(ContactGroup), new OperationType[]{OperationType.ALL}},
                {typeof(Iris.Core.Model.Contract), new OperationType[]{OperationType.ALL}},
                {typeof(CustomAttribute), new OperationType[]{OperationType.ALL}},
                {typeof(Location), new OperationType[]{OperationType.ALL}},
                {typeof(Manufacturer), new OperationType[]{OperationType.ALL}},
                {typeof(Owner), new OperationType[]{OperationType.ALL}},
                {typeof(DefinitionResource), new OperationType[]{OperationType.QUERY}},
                {typeof(Category), new OperationType[]{OperationType.QUERY}},
                {typeof(MissionArea), new OperationType[]{OperationType.QUERY}},
                {typeof(CoreCapability), new OperationType[]{OperationType.QUERY}},
                {typeof(Kind), new OperationType[]{OperationType.QUERY}},
                {typeof(DefinitionType), new OperationType[]{OperationType.QUERY}},
					 {typeof(Resource), new OperationType[]{OperationType.ALL}}
				 });

            // Permissions (org): Custom role (customized from chosen role)
            // Permissions (resource): Custom role (derived from selected frameworks - above)
            CreateRole(context, "Resource Entry", false, targetMap, new Dictionary<Type, OperationType[]>
			{
                {typeof(Certification), new OperationType[]{OperationType.CREATE, OperationType.QUERY, OperationType.UPDATE}},
                {typeof(Contact), new OperationType[]{OperationType.CREATE, OperationType.QUERY, OperationType.UPDATE}},
                {typeof(ContactGroup), new OperationType[]{OperationType.CREATE, OperationType.QUERY, OperationType.UPDATE}},
                {typeof(Iris.Core.Model.Contract), new OperationType[]{OperationType.CREATE, OperationType.QUERY, OperationType.UPDATE}},
                {typeof(CustomAttribute), new OperationType[]{OperationType.QUERY}},
                {typeof(Location), new OperationType[]{OperationType.CREATE, OperationType.QUERY, OperationType.UPDATE}},
                {typeof(Manufacturer), new OperationType[]{OperationType.CREATE, OperationType.QUERY, OperationType.UPDATE}},
                {typeof(Owner), new OperationType[]{OperationType.CREATE, OperationType.QUERY, OperationType.UPDATE}},
                {typeof(DefinitionResource), new OperationType[]{OperationType.QUERY}},
                {typeof(Category), new OperationType[]{OperationType.QUERY}},
                {typeof(MissionArea), new OperationType[]{OperationType.QUERY}},
                {typeof(CoreCapability), new OperationType[]{OperationType.QUERY}},
                {typeof(Kind), new OperationType[]{OperationType.QUERY}},
                {typeof(DefinitionType), new OperationType[]{OperationType.QUERY}},
                { typeof(Resource), new OperationType[] { OperationType.CREATE, OperationType.QUERY, OperationType.UPDATE } },
            });

            // Permissions (org): Custom role (restricted, no modifications)
            // Permissions (resource): PolicyRestricted
            CreateRole(context, "Resource Viewer", false, targetMap, new Dictionary<Type, OperationType[]>
            {
                {typeof(Certification), new OperationType[]{OperationType.QUERY}},
                {typeof(Contact), new OperationType[]{OperationType.QUERY}},
                {typeof(ContactGroup), new OperationType[]{OperationType.QUERY}},
                {typeof(Iris.Core.Model.Contract), new OperationType[]{OperationType.QUERY}},
                {typeof(Location), new OperationType[]{OperationType.QUERY}},
                {typeof(Manufacturer), new OperationType[]{OperationType.QUERY}},
                {typeof(Owner), new OperationType[]{OperationType.QUERY}},
                {typeof(DefinitionResource), new OperationType[]{OperationType.QUERY}},
                {typeof(Category), new OperationType[]{OperationType.QUERY}},
                {typeof(MissionArea), new OperationType[]{OperationType.QUERY}},
                {typeof(CoreCapability), new OperationType[]{OperationType.QUERY}},
                {typeof(Kind), new OperationType[]{OperationType.QUERY}},
                {typeof(DefinitionType), new OperationType[]{OperationType.QUERY}},
                { typeof(Resource), new OperationType[] { OperationType.QUERY } },
            });

            context.SaveChanges();

        }

        private static void CreateRole(DatabaseContext context, string roleName, bool isReserved, IDictionary<string, int> targetMap, IDictionary<Type, OperationType[]> permissions)
        {
            var dbSet = context.Set<Role>();

            var p = dbSet.Create();
            p.Name = roleName;
            p.IsReserved = isReserved;
            p.Permissions = new List<RolePermission>();

            foreach(var kvp in permissions)
            {
                foreach(var perm in kvp.Value)
                {
                    p.Permissions.Add(new RolePermission()
                    {
                        TargetId = targetMap[kvp.Key.Name],
                        OperationId = (int)perm
                    });
                }
            }

            dbSet.AddOrUpdate(m => m.Name, new[] { p });
        }

        private void SeedUsers(DatabaseContext context, Org orgAll, Org orgDefault)
        {

            var userSet = context.Set<User>();
            var roleSet = context.Set<Role>();
            var userOrgRoleSet = context.Set<UserOrgRole>();

            string adminUsername = _appSettings.GetValue<string>(Settings.STD_ADMIN_USER, "admin");

            userSet.AddOrUpdate(q => q.Id,
                new User
                {
                    Username = "public",
                    Name = "Public User",
                    IsReserved = true,
                    Type = UserType.Standard
                }
            );

            userSet.AddOrUpdate(q => q.Id,
               new User
               {
                   Username = _appSettings.GetValue<string>(Settings.STD_ADMIN_USER, "admin"),
                   Name = "Administrator User",
                   IsReserved = true,
                   Type = UserType.Standard
               }
            );

            context.SaveChanges();

            var publicUserId = userSet.Where(u => u.Username.Equals("public", StringComparison.OrdinalIgnoreCase)).Select(u => u.Id).SingleOrDefault();
            var adminUserId = userSet.Where(u => u.Username.Equals(adminUsername, StringComparison.OrdinalIgnoreCase)).Select(u => u.Id).SingleOrDefault();

            var userPasswordSet = context.Set<UserPassword>();

            // This is a placeholder password for the public user (can't be used for authentication)
            userPasswordSet.AddOrUpdate(new[]
            {
                new UserPassword()
                {
                    UserId = publicUserId,
                    Password = "N/A",
                    Created = DateTime.Now,
                    Locked = DateTime.Now.AddYears(1000)
                }
            });

            var userSettingSet = context.Set<UserSetting>();

            userSettingSet.AddOrUpdate(new[]
            {
                new UserSetting()
                {
                    UserId = publicUserId,
                    Name = Settings.BROWSE_RESULTS_PER_PAGE.ToString(),
                    Value = _appSettings.GetValue<int>(Settings.BROWSE_RESULTS_PER_PAGE, 25).ToString()
                },
                new UserSetting()
                {
                    UserId = publicUserId,
                    Name = CustomSettings.OrgId.ToString(),
                    Value = orgDefault.Id.ToString()
                }
            });

            userPasswordSet.AddOrUpdate(new[]
            {
                new UserPassword()
                {
                    UserId = adminUserId,
                    Password = _passwordUtility.Hash(_appSettings.GetValue<string>(Settings.STD_ADMIN_PASSWORD, "admin123")),
                    Created = DateTime.Now,
                    IsSingleUse = true
                }
            });

            userSettingSet.AddOrUpdate(new[]
            {
                new UserSetting()
                {
                    UserId = adminUserId,
                    Name = Settings.BROWSE_RESULTS_PER_PAGE.ToString(),
                    Value = _appSettings.GetValue<int>(Settings.BROWSE_RESULTS_PER_PAGE, 25).ToString()
                },
                new UserSetting()
                {
                    UserId = adminUserId,
                    Name = CustomSettings.OrgId.ToString(),
                    Value = orgDefault.Id.ToString()
                }
            });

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

            context.SaveChanges();

        }

    }
}

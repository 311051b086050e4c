/*
 * Runs one data migration step against a live DatabaseContext. It ensures an API role with read
 * access to resources exists and registers action permissions, each tying a web action (area,
 * controller, action) to an entity target and an operation. It then renames a few existing action
 * permissions, marks the public user, the admin user and the System Administrator role as
 * reserved, and grants the Organization Administrator role a fixed set of create, update and
 * delete rights. Every step works through the same context and the target-id dictionary built at
 * the start. The renames and flag changes only edit tracked entities, so they reach the database
 * when the context is saved.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using Iris.Core.Model;
using Miroro.Common.Core;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Resource;

namespace Iris.Core.Infrastructure
{
    public sealed partial class DatabaseSeeder : IDatabaseSeeder
    {
        /// <summary>
        /// Reads everything it needs from the given context. It throws through Single or dictionary
        /// lookups, rather than skipping, when an expected user, role or target is missing. The
        /// only exception is the Organization Administrator role, which is optional.
        /// </summary>
        private void DataMigration2(DatabaseContext context)
        {
            var actionPermissionDbSet = context.Set<ActionPermission>();
            var roleDbSet = context.Set<Role>();
            var userDbSet = context.Set<User>();

            // Maps each target's Type string to its Id. The lookups below index this map with
            // typeof(X).Name, so the Type column must hold the bare class name. ToDictionary
            // throws if two targets share a Type, and indexing throws KeyNotFoundException for a
            // type that has no target row.
            var targetsDictionary = context.Set<Target>().ToDictionary(m => m.Type, m => m.Id);
            // These settings fall back to "admin" and "API" when not configured. The admin name is
            // used further down to find the admin user.
            var adminUsername = _appSettings.GetValue(Settings.AdminUsername, "admin");
            var apiRoleName = _appSettings.GetValue(CustomSettings.ApiRoleName, "API");

            // Gives the API role Read on the Resource target and nothing else. The boolean
            // argument, and what happens when the role already exists, are decided inside
            // CreateRole.
            CreateRole(context, apiRoleName, true,
                targetsDictionary,
                new Dictionary<Type, OperationType[]>
                {
                    {
                        typeof(Resource),
                        new[]
                        {
                            OperationType.Read
                        }
                    }
                });

            // Each CreateActionPermission call binds one controller action, in the given area (""
            // for none), to an entity target and the operation it needs. All the ApiUser actions
            // are checked against the User target.
            CreateActionPermission(actionPermissionDbSet, targetsDictionary, "",
                "ApiUser", "Index", typeof(User), CustomOperationType.Read);

            CreateActionPermission(actionPermissionDbSet, targetsDictionary, "",
                "ApiUser", "View", typeof(User), CustomOperationType.Read);

            CreateActionPermission(actionPermissionDbSet, targetsDictionary, "",
                "ApiUser", "Create", typeof(User), CustomOperationType.Create);

            CreateActionPermission(actionPermissionDbSet, targetsDictionary, "",
                "ApiUser", "Edit", typeof(User), CustomOperationType.Update);

            CreateActionPermission(actionPermissionDbSet, targetsDictionary, "",
                "ApiUser", "Delete", typeof(User), CustomOperationType.Delete);

            CreateActionPermission(actionPermissionDbSet, targetsDictionary, "",
                "ApiUser", "ExportCsv", typeof(User), CustomOperationType.Read);

            CreateActionPermission(actionPermissionDbSet, targetsDictionary, "",
                "ApiUser", "ExportCsvSearch", typeof(User), CustomOperationType.Read);

            CreateActionPermission(actionPermissionDbSet, targetsDictionary, "",
                "ApiUser", "ExportXml", typeof(User), CustomOperationType.Read);

            CreateActionPermission(actionPermissionDbSet, targetsDictionary, "",
                "ApiUser", "ExportXmlSearch", typeof(User), CustomOperationType.Read);

            // Changing a user's organization roles or resetting their password edits the user, so
            // these actions map to Update rather than Create or Delete.
            CreateActionPermission(actionPermissionDbSet, targetsDictionary, "",
                "ApiUser", "AddOrgRole", typeof(User), CustomOperationType.Update);

            CreateActionPermission(actionPermissionDbSet, targetsDictionary, "",
                "ApiUser", "RemoveOrgRole", typeof(User), CustomOperationType.Update);

            CreateActionPermission(actionPermissionDbSet, targetsDictionary, "",
                "ApiUser", "ResetPassword", typeof(User), CustomOperationType.Update);

            // Area for controllers that live under the DefinitionResource area. Any type not
            // listed here falls back to the empty area.
            var controllerAreas = new Dictionary<Type, string>
            {
                { typeof(Capability), "DefinitionResource" },
                { typeof(Component), "DefinitionResource" },
                { typeof(DefinitionResource), "DefinitionResource" },
                { typeof(Kind), "DefinitionResource" },
                { typeof(Metric), "DefinitionResource" }
            };

            // Controller names that differ from the entity type name. Any other type uses its own
            // class name as the controller.
            var controllerNames = new Dictionary<Type, string>
            {
                { typeof(DefinitionResource), "Definition" }
            };

            // Adds the two CSV export actions for every type GetModelEntityTypes returns. For
            // example, Kind gives area "DefinitionResource" and controller "Kind", and
            // DefinitionResource gives area "DefinitionResource" and controller "Definition". A
            // type found in neither map, such as Contact, would give area "" and controller
            // "Contact".
            foreach (var modelEntityType in GetModelEntityTypes(context))
            {
                var area = controllerAreas.ContainsKey(modelEntityType) ? controllerAreas[modelEntityType] : "";
                var controller = controllerNames.ContainsKey(modelEntityType)
                    ? controllerNames[modelEntityType]
                    : modelEntityType.Name;

                CreateActionPermission(actionPermissionDbSet, targetsDictionary, area,
                    controller, "ExportCsv", modelEntityType, CustomOperationType.Read);

                CreateActionPermission(actionPermissionDbSet, targetsDictionary, area,
                    controller, "ExportCsvSearch", modelEntityType, CustomOperationType.Read);
            }

            // These extra Definition actions edit a DefinitionResource's core capabilities and
            // notes. They count as Update on the DefinitionResource target, not as Create or
            // Delete on the child records.
            CreateActionPermission(actionPermissionDbSet, targetsDictionary, "DefinitionResource",
                "Definition", "AddCoreCapability", typeof(DefinitionResource), CustomOperationType.Update);

            CreateActionPermission(actionPermissionDbSet, targetsDictionary, "DefinitionResource",
                "Definition", "RemoveCoreCapability", typeof(DefinitionResource), CustomOperationType.Update);

            CreateActionPermission(actionPermissionDbSet, targetsDictionary, "DefinitionResource",
                "Definition", "AddNote", typeof(DefinitionResource), CustomOperationType.Update);

            CreateActionPermission(actionPermissionDbSet, targetsDictionary, "DefinitionResource",
                "Definition", "UpdateNote", typeof(DefinitionResource), CustomOperationType.Update);

            CreateActionPermission(actionPermissionDbSet, targetsDictionary, "DefinitionResource",
                "Definition", "RemoveNote", typeof(DefinitionResource), CustomOperationType.Update);

            // A CSV import creates records, so each import action is tied to Create on the
            // imported type's target.
            CreateActionPermission(actionPermissionDbSet, targetsDictionary, "",
                "Contact", "ImportCsv", typeof(Contact), CustomOperationType.Create);

            CreateActionPermission(actionPermissionDbSet, targetsDictionary, "",
                "Location", "ImportCsv", typeof(Location), CustomOperationType.Create);

            CreateActionPermission(actionPermissionDbSet, targetsDictionary, "",
                "Resource", "ImportCsv", typeof(Resource), CustomOperationType.Create);

            // Viewing a group's contacts is checked as Read on ContactGroup, not on Contact.
            CreateActionPermission(actionPermissionDbSet, targetsDictionary, "",
                "ContactGroup", "ViewContact", typeof(ContactGroup), CustomOperationType.Read);

            // Renames matching action permission rows to the new action name. The Where is a query
            // on the DbSet, so it only finds rows already in the database, and the loop edits
            // tracked entities. On a rerun nothing matches, so the loop does nothing.
            foreach (var p in actionPermissionDbSet.Where(m => m.Area == "" && m.Controller == "Account" && m.Action == "LogOff"))
            {
                p.Action = "LogOut";
            }

            foreach (var p in actionPermissionDbSet.Where(m => m.Area == "" && m.Controller == "Account" && m.Action == "Login"))
            {
                p.Action = "LogIn";
            }

            // Moves every root-area action of the Importer controller to XmlImporter and keeps the
            // action names unchanged.
            foreach (var p in actionPermissionDbSet.Where(m => m.Area == "" && m.Controller == "Importer"))
            {
                p.Controller = "XmlImporter";
            }

            // Finds the public user under either name. Single throws if no user matches, or if
            // users exist under both names.
            var publicUser = userDbSet.Single(u => u.Username.Equals("N/A", StringComparison.OrdinalIgnoreCase) ||
                                                   u.Username.Equals("public", StringComparison.OrdinalIgnoreCase));

            // Setting the name to "public" keeps it matching the lookup above, so the migration
            // can run again.
            publicUser.Username = "public";
            publicUser.IsReserved = true;

            // Looks up the admin user by the configured name. Single throws if no user, or more
            // than one, matches.
            var adminUser = userDbSet.Single(u => u.Username.Equals(adminUsername, StringComparison.OrdinalIgnoreCase));

            adminUser.IsReserved = true;

            // Unlike the admin user name, this role name is fixed in code and not read from
            // settings.
            var adminRole = roleDbSet.Single(r => r.Name.Equals("System Administrator", StringComparison.OrdinalIgnoreCase));

            adminRole.IsReserved = true;

            // Selects only the Id. SingleOrDefault returns 0 when no role has this name and throws
            // if more than one does.
            var orgAdminRoleId = roleDbSet
                .Where(r => r.Name.Equals("Organization Administrator", StringComparison.OrdinalIgnoreCase))
                .Select(r => r.Id)
                .SingleOrDefault();

            // A value of 0 means the role is absent, so its grants are skipped instead of failing
            // the way the Single lookups above do.
            if (orgAdminRoleId != 0)
            {
                // AddOrUpdate compares each entry with existing rows on the ParentId, TargetId and
                // OperationId columns in the key expression. It updates a matching row and inserts
                // the entry otherwise, so a second run does not depend on the rows being new.
                context.Set<RolePermission>().AddOrUpdate(
                    m => new { m.ParentId, m.TargetId, m.OperationId },
                    new[]
                    {
                        new RolePermission
                        {
                            // Makes 21 grants in total. Capability, Component and Metric get
                            // Create, Update and Delete. CoreCapability, DefinitionResource,
                            // DefinitionType, Category, Kind and MissionArea get only Create and
                            // Delete. Each TargetId lookup throws if that type has no target row.
                            RoleId = orgAdminRoleId,
                            TargetId = targetsDictionary[typeof(Capability).Name],
                            OperationId = (int)OperationType.Create,
                        },
                        new RolePermission
                        {
                            RoleId = orgAdminRoleId,
                            TargetId = targetsDictionary[typeof(Capability).Name],
                            OperationId = (int)OperationType.Update,
                        },
                        new RolePermission
                        {
                            RoleId = orgAdminRoleId,
                            TargetId = targetsDictionary[typeof(Capability).Name],
                            OperationId = (int)OperationType.Delete,
                        },
                        new RolePermission
                        {
                            RoleId = orgAdminRoleId,
                            TargetId = targetsDictionary[typeof(Component).Name],
                            OperationId = (int)OperationType.Create,
                        },
                        new RolePermission
                        {
                            RoleId = orgAdminRoleId,
                            TargetId = targetsDictionary[typeof(Component).Name],
                            OperationId = (int)OperationType.Update,
                        },
                        new RolePermission
                        {
                            RoleId = orgAdminRoleId,
                            TargetId = targetsDictionary[typeof(Component).Name],
                            OperationId = (int)OperationType.Delete,
                        },
                        new RolePermission
                        {
                            RoleId = orgAdminRoleId,
                            TargetId = targetsDictionary[typeof(CoreCapability).Name],
                            OperationId = (int)OperationType.Create,
                        },
                        new RolePermission
                        {
                            RoleId = orgAdminRoleId,
                            TargetId = targetsDictionary[typeof(CoreCapability).Name],
                            OperationId = (int)OperationType.Delete,
                        },
                        new RolePermission
                        {
                            RoleId = orgAdminRoleId,
                            TargetId = targetsDictionary[typeof(DefinitionResource).Name],
                            OperationId = (int)OperationType.Create,
                        },
                        new RolePermission
                        {
                            RoleId = orgAdminRoleId,
                            TargetId = targetsDictionary[typeof(DefinitionResource).Name],
                            OperationId = (int)OperationType.Delete,
                        },
                        new RolePermission
                        {
                            RoleId = orgAdminRoleId,
                            TargetId = targetsDictionary[typeof(DefinitionType).Name],
                            OperationId = (int)OperationType.Create,
                        },
                        new RolePermission
                        {
                            RoleId = orgAdminRoleId,
                            TargetId = targetsDictionary[typeof(DefinitionType).Name],
                            OperationId = (int)OperationType.Delete,
                        },
                        new RolePermission
                        {
                            RoleId = orgAdminRoleId,
                            TargetId = targetsDictionary[typeof(Category).Name],
                            OperationId = (int)OperationType.Create,
                        },
                        new RolePermission
                        {
                            RoleId = orgAdminRoleId,
                            TargetId = targetsDictionary[typeof(Category).Name],
                            OperationId = (int)OperationType.Delete,
                        },
                        new RolePermission
                        {
                            RoleId = orgAdminRoleId,
                            TargetId = targetsDictionary[typeof(Kind).Name],
                            OperationId = (int)OperationType.Create,
                        },
                        new RolePermission
                        {
                            RoleId = orgAdminRoleId,
                            TargetId = targetsDictionary[typeof(Kind).Name],
                            OperationId = (int)OperationType.Delete,
                        },
                        new RolePermission
                        {
                            RoleId = orgAdminRoleId,
                            TargetId = targetsDictionary[typeof(Metric).Name],
                            OperationId = (int)OperationType.Create,
                        },
                        new RolePermission
                        {
                            RoleId = orgAdminRoleId,
                            TargetId = targetsDictionary[typeof(Metric).Name],
                            OperationId = (int)OperationType.Update,
                        },
                        new RolePermission
                        {
                            RoleId = orgAdminRoleId,
                            TargetId = targetsDictionary[typeof(Metric).Name],
                            OperationId = (int)OperationType.Delete,
                        },
                        new RolePermission
                        {
                            RoleId = orgAdminRoleId,
                            TargetId = targetsDictionary[typeof(MissionArea).Name],
                            OperationId = (int)OperationType.Create,
                        },
                        new RolePermission
                        {
                            RoleId = orgAdminRoleId,
                            TargetId = targetsDictionary[typeof(MissionArea).Name],
                            OperationId = (int)OperationType.Delete,
                        },
                    });
            }
        }
    }
}

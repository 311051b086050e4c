/*
 * Stages one data migration step on a DatabaseContext. It grants Person read access to the two API
 * roles, renames role 3 and extends the permissions of roles 3 to 7 where they exist, and creates
 * three personnel roles. It then moves action permissions into a Definition area and registers
 * per-action permissions for the Definition, Training and Person screens, followed by a run of API
 * log events. It ends by updating a metric type, the definition configs, the criteria categories
 * and an asset status. The role and permission grants rely on the map from target type name to
 * target id that is built first.
 */
#region Namespace

using Iris.Core.Model;
using Iris.Hub.Core.Model;
using LinqKit;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using Newtonsoft.Json;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Position;
using Belrelin.Core.Model.Resource;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Data.Entity.Validation;
using System.Linq;
using Hub = Iris.Core.Model;
using Task = System.Threading.Tasks.Task;

#endregion

namespace Iris.Core.Infrastructure
{
    /// <summary>
    /// Seeder class that will seed the database
    /// </summary>
    public sealed partial class DatabaseSeeder : IDatabaseSeeder
    {
        #region Methods

        /// <summary>
        /// Expects a Target row for every type it looks up and at least one DefinitionConfig row,
        /// because the lookups below throw otherwise. The ToDictionary call on the next lines also
        /// throws ArgumentException if two Target rows share a Type value. Edits are made on
        /// tracked entities and DbSets, so they reach the database only when the context is saved.
        /// </summary>
        private void DataMigration4(DatabaseContext context)
        {
            // Get the target set and mapping
            Dictionary<string, int> targetSet = context.Set<Target>().ToDictionary(m => m.Type, m => m.Id);

            // Properties
            DbSet<Role> roleSet = context.Set<Role>();
            // RolePermission rows are staged through the AddOrUpdate extension from
            // System.Data.Entity.Migrations. It looks for an existing row that matches the
            // properties in the identifier expression. If it finds one, it copies the supplied
            // values onto it; if not, it adds the new entity.
            DbSet<RolePermission> rolePermissionSet = context.Set<RolePermission>();
            // typeof(X).Name is the bare class name without namespace, for example "File", so a
            // Target row's Type must hold exactly that text. If it doesn't, the dictionary indexer
            // throws KeyNotFoundException and stops the migration before any role is touched.
            int fileTarget = targetSet[typeof(File).Name];
            int linkTarget = targetSet[typeof(Link).Name];
            int componentTarget = targetSet[typeof(Component).Name];
            int metricTarget = targetSet[typeof(Metric).Name];
            int capabilityTarget = targetSet[typeof(Capability).Name];
            int criteriaCategoryTarget = targetSet[typeof(CriteriaCategory).Name];
            int definitionPositionTarget = targetSet[typeof(DefinitionPosition).Name];
            int trainingTarget = targetSet[typeof(Training).Name];
            // The Person target id is the only one the two API role grants below use; each of them
            // gets Read on it.
            int personTarget = targetSet[typeof(Person).Name];

            #region Update API role

            // Get the API role settings
            string apiRoleName = _appSettings.GetValue<string>(CustomSettings.ApiRoleName, "API");
            // Projecting to Id makes SingleOrDefault yield 0 when no role has the configured name.
            // If two roles match the name, it throws InvalidOperationException instead.
            int apiRoleId = context.Set<Role>().Where(r => r.Name.Equals(apiRoleName, StringComparison.OrdinalIgnoreCase)).Select(r => r.Id).SingleOrDefault();
            // The external API role is resolved the same way, with "External IRIS API" passed as
            // the default argument of the settings lookup.
            string externalApiRoleName = _appSettings.GetValue<string>(CustomSettings.ExternalApiRoleName, "External IRIS API");
            int externalApiRoleId = context.Set<Role>().Where(r => r.Name.Equals(externalApiRoleName, StringComparison.OrdinalIgnoreCase)).Select(r => r.Id).SingleOrDefault();
            // 0 is the not-found marker coming from SingleOrDefault on int, so the grant is
            // skipped when the role is absent. A role whose real Id is 0 would be skipped as well.
            if (apiRoleId != default(int))
            {
                // Add rights to read people
                rolePermissionSet.AddOrUpdate(
                    m => new { m.ParentId, m.TargetId, m.OperationId },
                    new RolePermission { RoleId = apiRoleId, TargetId = personTarget, OperationId = (int)OperationType.Read });
            }
            // This check is independent of the API role check, so either, both or neither role can
            // receive the Person Read grant in one run.
            if (externalApiRoleId != default(int))
            {
                // Add rights to read people
                rolePermissionSet.AddOrUpdate(
                    m => new { m.ParentId, m.TargetId, m.OperationId },
                    new RolePermission { RoleId = externalApiRoleId, TargetId = personTarget, OperationId = (int)OperationType.Read });

            }

            #endregion Update API role

            #region Update Typing Library Manager role

            // Get the role
            Role role = roleSet.SingleOrDefault(m => m.Id == 3);
            // Role 3 is found by its fixed Id rather than by name, so it is renamed whatever it is
            // called now; the new Name is only set on the tracked entity. It also gets Read on
            // criteria categories and definition positions. Roles 4 to 7 below are only given
            // permissions, not edited, so an Any check is enough for them. Roles 5 and 6 receive
            // identical lists.
            if (role != null)
            {
                // Update the role name
                role.Name = "Typing Library Manager";
                
                // Add rights to read positions
                rolePermissionSet.AddOrUpdate(
                    m => new { m.ParentId, m.TargetId, m.OperationId },
                    new RolePermission { RoleId = 3, TargetId = criteriaCategoryTarget, OperationId = (int)OperationType.Read },
                    new RolePermission { RoleId = 3, TargetId = definitionPositionTarget, OperationId = (int)OperationType.Read });
            }
            // Update User role if exists
            if (roleSet.Any(m => m.Id == 4))
            {
                // Create the permissions for the role
                rolePermissionSet.AddOrUpdate(
                    m => new { m.ParentId, m.TargetId, m.OperationId },
                    new RolePermission { RoleId = 4, TargetId = fileTarget, OperationId = (int)OperationType.Create },
                    new RolePermission { RoleId = 4, TargetId = linkTarget, OperationId = (int)OperationType.Create },
                    new RolePermission { RoleId = 4, TargetId = criteriaCategoryTarget, OperationId = (int)OperationType.Delete },
                    new RolePermission { RoleId = 4, TargetId = criteriaCategoryTarget, OperationId = (int)OperationType.Create },
                    new RolePermission { RoleId = 4, TargetId = criteriaCategoryTarget, OperationId = (int)OperationType.Update },
                    new RolePermission { RoleId = 4, TargetId = definitionPositionTarget, OperationId = (int)OperationType.Delete },
                    new RolePermission { RoleId = 4, TargetId = definitionPositionTarget, OperationId = (int)OperationType.Create },
                    new RolePermission { RoleId = 4, TargetId = definitionPositionTarget, OperationId = (int)OperationType.Update },
                    new RolePermission { RoleId = 4, TargetId = trainingTarget, OperationId = (int)OperationType.Read },
                    new RolePermission { RoleId = 4, TargetId = personTarget, OperationId = (int)OperationType.Read });
            }

            // Update User Supervisor role if exists
            if (roleSet.Any(m => m.Id == 5))
            {
                // Create the permissions for the role
                rolePermissionSet.AddOrUpdate(
                    m => new { m.ParentId, m.TargetId, m.OperationId },
                    new RolePermission { RoleId = 5, TargetId = fileTarget, OperationId = (int)OperationType.Create },
                    new RolePermission { RoleId = 5, TargetId = linkTarget, OperationId = (int)OperationType.Create },
                    new RolePermission { RoleId = 5, TargetId = componentTarget, OperationId = (int)OperationType.Delete },
                    new RolePermission { RoleId = 5, TargetId = metricTarget, OperationId = (int)OperationType.Delete },
                    new RolePermission { RoleId = 5, TargetId = capabilityTarget, OperationId = (int)OperationType.Delete },
                    new RolePermission { RoleId = 5, TargetId = criteriaCategoryTarget, OperationId = (int)OperationType.Delete },
                    new RolePermission { RoleId = 5, TargetId = definitionPositionTarget, OperationId = (int)OperationType.Delete });
            }

            // Update role 6 if exists
            if (roleSet.Any(m => m.Id == 6))
            {
                // Create the permissions for the role
                rolePermissionSet.AddOrUpdate(
                    m => new { m.ParentId, m.TargetId, m.OperationId },
                    new RolePermission { RoleId = 6, TargetId = fileTarget, OperationId = (int)OperationType.Create },
                    new RolePermission { RoleId = 6, TargetId = linkTarget, OperationId = (int)OperationType.Create },
                    new RolePermission { RoleId = 6, TargetId = componentTarget, OperationId = (int)OperationType.Delete },
                    new RolePermission { RoleId = 6, TargetId = metricTarget, OperationId = (int)OperationType.Delete },
                    new RolePermission { RoleId = 6, TargetId = capabilityTarget, OperationId = (int)OperationType.Delete },
                    new RolePermission { RoleId = 6, TargetId = criteriaCategoryTarget, OperationId = (int)OperationType.Delete },
                    new RolePermission { RoleId = 6, TargetId = definitionPositionTarget, OperationId = (int)OperationType.Delete });
            }

            // Update Administrator role if exists
            if (roleSet.Any(m => m.Id == 7))
            {
                // Create the permissions for the role
                rolePermissionSet.AddOrUpdate(
                    m => new { m.ParentId, m.TargetId, m.OperationId },
                    new RolePermission { RoleId = 7, TargetId = componentTarget, OperationId = (int)OperationType.Delete },
                    new RolePermission { RoleId = 7, TargetId = metricTarget, OperationId = (int)OperationType.Delete },
                    new RolePermission { RoleId = 7, TargetId = capabilityTarget, OperationId = (int)OperationType.Delete },
                    new RolePermission { RoleId = 7, TargetId = criteriaCategoryTarget, OperationId = (int)OperationType.Delete },
                    new RolePermission { RoleId = 7, TargetId = definitionPositionTarget, OperationId = (int)OperationType.Delete });
            }

            #endregion Update Typing Library Manager role

            #region Create Personnel Manager role

            // CreateRole receives the role name, a false flag, the target map, and a dictionary
            // from entity type to the operations for that type. This Personnel Manager map has 21
            // types: Delete on the 12 from Category to WebEoc, Create on File and Link, and Read
            // on the seven from Contact to Person. Listing a type twice in the initializer would
            // throw ArgumentException while the dictionary is built.
            CreateRole(context, "Personnel Manager", false,
                targetSet, new Dictionary<Type, OperationType[]>
                {
                    { typeof(Category), new [] { OperationType.Delete } },
                    { typeof(MissionArea), new [] { OperationType.Delete } },
                    { typeof(CoreCapability), new [] { OperationType.Delete } },
                    { typeof(DefinitionType), new [] { OperationType.Delete } },
                    { typeof(CriteriaCategory), new [] { OperationType.Delete } },
                    { typeof(DefinitionPosition), new [] { OperationType.Delete } },
                    { typeof(Kind), new [] { OperationType.Delete } },
                    { typeof(Component), new [] { OperationType.Delete } },
                    { typeof(Metric), new [] { OperationType.Delete } },
                    { typeof(Capability), new [] { OperationType.Delete } },
                    { typeof(DefinitionResource), new [] { OperationType.Delete } },
                    { typeof(Iris.Core.Model.WebEoc), new [] { OperationType.Delete } },
                    { typeof(File), new [] { OperationType.Create } },
                    { typeof(Link), new [] { OperationType.Create } },
                    { typeof(Contact), new [] { OperationType.Read } },
                    { typeof(ContactGroup), new [] { OperationType.Read } },
                    { typeof(Contract), new [] { OperationType.Read } },
                    { typeof(CustomAttribute), new [] { OperationType.Read } },
                    { typeof(Location), new [] { OperationType.Read } },
                    { typeof(Training), new [] { OperationType.Read } },
                    { typeof(Person), new [] { OperationType.Read } }
                });

            #endregion Create Personnel Manager role

            #region Create Personnel Entry role

            // Personnel Entry lists the same 21 types as Personnel Manager, with identical entries
            // for the first 14. It differs in giving Create, Delete and Update instead of Read on
            // Contact, ContactGroup, Contract, Location, Training and Person, and only Delete on
            // CustomAttribute.
            CreateRole(context, "Personnel Entry", false,
                targetSet, new Dictionary<Type, OperationType[]>
                {
                    { typeof(Category), new [] { OperationType.Delete } },
                    { typeof(MissionArea), new [] { OperationType.Delete } },
                    { typeof(CoreCapability), new [] { OperationType.Delete } },
                    { typeof(DefinitionType), new [] { OperationType.Delete } },
                    { typeof(CriteriaCategory), new [] { OperationType.Delete } },
                    { typeof(DefinitionPosition), new [] { OperationType.Delete } },
                    { typeof(Kind), new [] { OperationType.Delete } },
                    { typeof(Component), new [] { OperationType.Delete } },
                    { typeof(Metric), new [] { OperationType.Delete } },
                    { typeof(Capability), new [] { OperationType.Delete } },
                    { typeof(DefinitionResource), new [] { OperationType.Delete } },
                    { typeof(Iris.Core.Model.WebEoc), new [] { OperationType.Delete } },
                    { typeof(File), new [] { OperationType.Create } },
                    { typeof(Link), new [] { OperationType.Create } },
                    { typeof(Contact), new [] { OperationType.Create, OperationType.Delete, OperationType.Update } },
                    { typeof(ContactGroup), new [] { OperationType.Create, OperationType.Delete, OperationType.Update } },
                    { typeof(Contract), new [] { OperationType.Create, OperationType.Delete, OperationType.Update } },
                    { typeof(CustomAttribute), new [] { OperationType.Delete } },
                    { typeof(Location), new [] { OperationType.Create, OperationType.Delete, OperationType.Update } },
                    { typeof(Training), new [] { OperationType.Create, OperationType.Delete, OperationType.Update } },
                    { typeof(Person), new [] { OperationType.Create, OperationType.Delete, OperationType.Update } }
                });

            #endregion Create Personnel Entry role

            #region Create Personnel Viewer role

            // Personnel Viewer maps 19 types, each to Delete alone: the 12 from Category to WebEoc
            // plus the seven from Contact to Person. Unlike the two roles above, it has no Create
            // entry for File or Link.
            CreateRole(context, "Personnel Viewer", false,
                targetSet, new Dictionary<Type, OperationType[]>
                {
                    { typeof(Category), new [] { OperationType.Delete } },
                    { typeof(MissionArea), new [] { OperationType.Delete } },
                    { typeof(CoreCapability), new [] { OperationType.Delete } },
                    { typeof(DefinitionType), new [] { OperationType.Delete } },
                    { typeof(CriteriaCategory), new [] { OperationType.Delete } },
                    { typeof(DefinitionPosition), new [] { OperationType.Delete } },
                    { typeof(Kind), new [] { OperationType.Delete } },
                    { typeof(Component), new [] { OperationType.Delete } },
                    { typeof(Metric), new [] { OperationType.Delete } },
                    { typeof(Capability), new [] { OperationType.Delete } },
                    { typeof(DefinitionResource), new [] { OperationType.Delete } },
                    { typeof(Iris.Core.Model.WebEoc), new [] { OperationType.Delete } },
                    { typeof(Contact), new [] { OperationType.Delete } },
                    { typeof(ContactGroup), new [] { OperationType.Delete } },
                    { typeof(Contract), new [] { OperationType.Delete } },
                    { typeof(CustomAttribute), new [] { OperationType.Delete } },
                    { typeof(Location), new [] { OperationType.Delete } },
                    { typeof(Training), new [] { OperationType.Delete } },
                    { typeof(Person), new [] { OperationType.Delete } }
                });

            #endregion Create Personnel Viewer role

            #region Update Action Permissions

            // Create the action permission set
            DbSet<ActionPermission> actionPermissionSet = context.Set<ActionPermission>();

            // Delete permissions for Service controller
            actionPermissionSet.RemoveRange(actionPermissionSet.Where(m => m.Area == "DefinitionResource" && m.Controller == "Service"));
            
            // Change Definition Resource Definition to Resource
            foreach (ActionPermission permission in actionPermissionSet
                .Where(m => m.Area == "DefinitionResource" && m.Controller == "Definition"))
            {
                // The RemoveRange call above enumerates its query and marks each Service row as
                // Deleted before this loop runs. The rows changed here are tracked entities, so
                // the new Area and Controller values are written when the context is saved.
                permission.Area = "Definition"; // Need to change to Definition since area was added
                // Example: a row with Area "DefinitionResource" and Controller "Definition" ends
                // up with Area "Definition" and Controller "Resource". Its other columns are
                // unchanged.
                permission.Controller = "Resource";
            }

            // Move remaining definition permissions into the Definition area
            foreach (ActionPermission permission in actionPermissionSet
                .Where(ap => ap.Area == "DefinitionResource" ||
                    ap.Area == "" && (ap.Controller == "Category" ||
                    ap.Controller == "CoreCapability" ||
                    ap.Controller == "DefinitionType" ||
                    ap.Controller == "MissionArea")))
            {
                // Because && binds tighter than ||, a row qualifies when its Area is
                // "DefinitionResource", or when its Area is empty and its Controller is Category,
                // CoreCapability, DefinitionType or MissionArea. For example, Area "" with
                // Controller "MissionArea" moves to "Definition", while Area "" with Controller
                // "Person" stays. The query reads the database, and nothing is saved between the
                // two loops, so rows the previous loop renamed can come back here. For those rows
                // it only reassigns the Area they already hold.
                permission.Area = "Definition"; // Need to change to Definition since area was added
            }

            #region Definition Area

            // Combined Controller
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Combined", "Index", typeof(DefinitionResource), CustomOperationType.Read);
            // Each CreateActionPermission call passes the action set, the target map, then the
            // area, controller and action names, the entity type and the operation paired with
            // them. Combined/Index appears twice, once per type, so a single action name is tied
            // to both DefinitionResource and DefinitionPosition with Read.
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Combined", "Index", typeof(DefinitionPosition), CustomOperationType.Read);
            
            // Updater Controller
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Updater", "Download", typeof(DefinitionConfig), CustomOperationType.Update);
            // All three Updater actions, Download included, are paired with Update on
            // DefinitionConfig rather than Read.
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Updater", "Edit", typeof(DefinitionConfig), CustomOperationType.Update);
            // Updater is registered only against DefinitionConfig, the type whose rows are renamed
            // and added at the end of this method.
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Updater", "Index", typeof(DefinitionConfig), CustomOperationType.Update);
            
            // CriteriaCategory Controller
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "CriteriaCategory", "Create", typeof(CriteriaCategory), CustomOperationType.Create);
            // CriteriaCategory follows the pairing used across these lists: Create goes with
            // Create, Delete with Delete, Edit with Update, and Index, View and the exports with
            // Read.
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "CriteriaCategory", "Delete", typeof(CriteriaCategory), CustomOperationType.Delete);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "CriteriaCategory", "Edit", typeof(CriteriaCategory), CustomOperationType.Update);
            // Both the plain and the Search variants of the CSV and XML exports are listed, each
            // as Read.
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "CriteriaCategory", "ExportCsv", typeof(CriteriaCategory), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "CriteriaCategory", "ExportCsvSearch", typeof(CriteriaCategory), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "CriteriaCategory", "ExportXml", typeof(CriteriaCategory), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "CriteriaCategory", "ExportXmlSearch", typeof(CriteriaCategory), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "CriteriaCategory", "Index", typeof(CriteriaCategory), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "CriteriaCategory", "View", typeof(CriteriaCategory), CustomOperationType.Read);
            
            // Position Controller
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "AddCategory", typeof(DefinitionPosition), CustomOperationType.Update);
            // Position has 40 actions, the largest list here. Every Add, Remove and Update of a
            // sub-item, such as a category, comment, file, link, reference, type, ordering or
            // note, is paired with Update on the DefinitionPosition itself, not with Create or
            // Delete.
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "AddCategoryType", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "AddComment", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "AddFile", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "AddLink", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "AddReference", typeof(DefinitionPosition), CustomOperationType.Update);
            // Create and Delete are the only Position actions paired with the Create and Delete
            // operations.
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "Create", typeof(DefinitionPosition), CustomOperationType.Create);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "Delete", typeof(DefinitionPosition), CustomOperationType.Delete);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "Edit", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "ExportCsv", typeof(DefinitionPosition), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "ExportCsvSearch", typeof(DefinitionPosition), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "ExportXml", typeof(DefinitionPosition), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "ExportXmlSearch", typeof(DefinitionPosition), CustomOperationType.Read);
            // GetFile is paired with Read, while AddFile and RemoveFile are paired with Update.
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "GetFile", typeof(DefinitionPosition), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "Index", typeof(DefinitionPosition), CustomOperationType.Read);
            // Publish is paired with Update on the position, like the sub-item edits.
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "Publish", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "RemoveCategory", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "RemoveCategoryType", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "RemoveComment", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "RemoveFile", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "RemoveLink", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "RemoveReference", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "UpdateCategory", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "UpdateCategoryType", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "UpdateComment", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "UpdateLink", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "UpdateReference", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "View", typeof(DefinitionPosition), CustomOperationType.Read);
            // ViewExternal gets its own Read entry next to View; the Person controller below
            // registers the same pair.
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "ViewExternal", typeof(DefinitionPosition), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "AddCoreCapability", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "RemoveCoreCapability", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "AddType", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "UpdateType", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "RemoveType", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "AddOrdering", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "UpdateOrdering", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "RemoveOrdering", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "AddNote", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "UpdateNote", typeof(DefinitionPosition), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "Definition", "Position", "RemoveNote", typeof(DefinitionPosition), CustomOperationType.Update);

            #endregion Definition Area

            #region Default Area

            // Training Controller
            CreateActionPermission(actionPermissionSet, targetSet, "", "Training", "Create", typeof(Training), CustomOperationType.Create);
            // Default-area entries use an empty Area string, which is the same value the
            // move-to-Definition query above tests for. Training registers 15 actions.
            CreateActionPermission(actionPermissionSet, targetSet, "", "Training", "Delete", typeof(Training), CustomOperationType.Delete);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Training", "Edit", typeof(Training), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Training", "ExportCsv", typeof(Training), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Training", "ExportCsvSearch", typeof(Training), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Training", "ExportXml", typeof(Training), CustomOperationType.Read);
            // GetFile is Read, like the export entries it sits among.
            CreateActionPermission(actionPermissionSet, targetSet, "", "Training", "GetFile", typeof(Training), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Training", "ExportXmlSearch", typeof(Training), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Training", "Index", typeof(Training), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Training", "View", typeof(Training), CustomOperationType.Read);
            // File and link changes on a Training are Update on the Training, the same as on the
            // Position controller.
            CreateActionPermission(actionPermissionSet, targetSet, "", "Training", "AddFile", typeof(Training), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Training", "RemoveFile", typeof(Training), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Training", "AddLink", typeof(Training), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Training", "UpdateLink", typeof(Training), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Training", "RemoveLink", typeof(Training), CustomOperationType.Update);

            // Person Controller
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "Index", typeof(Person), CustomOperationType.Read);
            // Person registers 51 actions. SearchAdvanced and the image and thumbnail getters are
            // paired with Read.
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "SearchAdvanced", typeof(Person), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "View", typeof(Person), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "ViewExternal", typeof(Person), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "GetFile", typeof(Person), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "GetImage", typeof(Person), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "GetThumbnail", typeof(Person), CustomOperationType.Read);
            // As on the other controllers, Create is paired with Create and Edit with Update.
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "Create", typeof(Person), CustomOperationType.Create);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "Edit", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "Delete", typeof(Person), CustomOperationType.Delete);
            // Clone is paired with Create rather than Read.
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "Clone", typeof(Person), CustomOperationType.Create);
            // The bulk actions follow their single-item counterparts: DeleteBulk is Delete and
            // EditBulk is Update.
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "DeleteBulk", typeof(Person), CustomOperationType.Delete);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "EditBulk", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "ExportCsv", typeof(Person), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "ExportCsvSearch", typeof(Person), CustomOperationType.Read);
            // Only the Person controller has KML exports; like the CSV and XML exports, they are
            // Read.
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "ExportKml", typeof(Person), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "ExportKmlSearch", typeof(Person), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "ExportXml", typeof(Person), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "ExportXmlSearch", typeof(Person), CustomOperationType.Read);
            // ImportCsv is paired with Create, the same as Create and Clone.
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "ImportCsv", typeof(Person), CustomOperationType.Create);
            // Phone, contract, custom attribute, file, image, link, position, text and training
            // changes on a Person are all paired with Update on the Person.
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "AddPhone", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "RemovePhone", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "UpdatePhone", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "AddContract", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "UpdateContract", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "RemoveContract", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "AddCustomAttribute", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "AddCustomAttributeValue", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "UpdateCustomAttributeValue", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "RemoveCustomAttributeValue", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "AddFile", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "RemoveFile", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "AddImage", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "RemoveImage", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "AddLink", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "UpdateLink", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "RemoveLink", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "AddPosition", typeof(Person), CustomOperationType.Update);
            // GetPositionFile is Read while RemovePositionFile is Update, so the file getters stay
            // readable to roles that hold only Read on Person.
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "GetPositionFile", typeof(Person), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "RemovePositionFile", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "UpdatePosition", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "RemovePosition", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "AddText", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "UpdateText", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "RemoveText", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "AddTraining", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "UpdateTraining", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "RemoveTraining", typeof(Person), CustomOperationType.Update);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "AddTrainingFile", typeof(Person), CustomOperationType.Update);
            // GetTrainingFile is Read while AddTrainingFile and RemoveTrainingFile are Update, the
            // same split as GetFile against AddFile and RemoveFile.
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "GetTrainingFile", typeof(Person), CustomOperationType.Read);
            CreateActionPermission(actionPermissionSet, targetSet, "", "Person", "RemoveTrainingFile", typeof(Person), CustomOperationType.Update);

            #endregion Default Area

            #endregion Update Action Permissions

            #region Create Events

            // Create the event set
            DbSet<Event> eventSet = context.Set<Event>();

            // API
            AddOrUpdateEvent(eventSet, typeof(CustomLogEvent), CustomLogEvent.ApiV2GetInstance);
            // Each AddOrUpdateEvent call passes the event set, typeof(CustomLogEvent) and one
            // CustomLogEvent member. The 14 calls from ApiV2GetInstance to ApiV2GetAssetDefinition
            // differ only in that member.
            AddOrUpdateEvent(eventSet, typeof(CustomLogEvent), CustomLogEvent.ApiV2GetOrgs);
            AddOrUpdateEvent(eventSet, typeof(CustomLogEvent), CustomLogEvent.ApiV2GetAssetHeaders);
            AddOrUpdateEvent(eventSet, typeof(CustomLogEvent), CustomLogEvent.ApiV2GetOrgAssetHeaders);
            AddOrUpdateEvent(eventSet, typeof(CustomLogEvent), CustomLogEvent.ApiV2SearchAssetHeaders);
            AddOrUpdateEvent(eventSet, typeof(CustomLogEvent), CustomLogEvent.ApiV2SearchOrgAssetHeaders);
            AddOrUpdateEvent(eventSet, typeof(CustomLogEvent), CustomLogEvent.ApiV2SearchAdvancedAssetHeaders);
            AddOrUpdateEvent(eventSet, typeof(CustomLogEvent), CustomLogEvent.ApiV2GetAssets);
            AddOrUpdateEvent(eventSet, typeof(CustomLogEvent), CustomLogEvent.ApiV2GetOrgAssets);
            AddOrUpdateEvent(eventSet, typeof(CustomLogEvent), CustomLogEvent.ApiV2SearchAssets);
            AddOrUpdateEvent(eventSet, typeof(CustomLogEvent), CustomLogEvent.ApiV2SearchOrgAssets);
            AddOrUpdateEvent(eventSet, typeof(CustomLogEvent), CustomLogEvent.ApiV2SearchAdvancedAssets);
            AddOrUpdateEvent(eventSet, typeof(CustomLogEvent), CustomLogEvent.ApiV2GetAsset);
            AddOrUpdateEvent(eventSet, typeof(CustomLogEvent), CustomLogEvent.ApiV2GetAssetDefinition);

            #endregion Create Events

            #region Data Stuffs

            // Update metric type
            MetricType mt = context.Set<MetricType>().Where(mt2 => mt2.Name.Equals("TotalTier2Definitions", StringComparison.OrdinalIgnoreCase)).SingleOrDefault();
            // SingleOrDefault returns null when no metric type is named TotalTier2Definitions,
            // which skips the rename. It throws InvalidOperationException when more than one is.
            if (mt != null)
            {
                // Example: a MetricType named "TotalTier2Definitions" is renamed to what
                // TotalLocalTierDefinitions.ToString() returns, which for an enum member is
                // "TotalLocalTierDefinitions".
                mt.Name = MetricTypeValue.TotalLocalTierDefinitions.ToString();
                // The description is looked up on the MetricTypeValue type by that same member
                // name, so the new Name and Description both come from one member.
                mt.Description = typeof(MetricTypeValue).GetDescription(MetricTypeValue.TotalLocalTierDefinitions.ToString());
            }

            // From here on, the method updates the definition configs and then upserts criteria
            // categories and an asset status, each matched by Name.
            DbSet<DefinitionConfig> defConfigSet = context.Set<DefinitionConfig>();
            // First() throws InvalidOperationException on an empty table. Otherwise the row it
            // returns is renamed to "DefinitionResource", the simple name of that type.
            defConfigSet.First().Name = typeof(DefinitionResource).Name;
            // AddOrUpdate matches on Name. A "DefinitionPosition" config is inserted when no row
            // with that name is found; otherwise the matching row is updated with the supplied
            // values. The criteria categories and the TemporarilyUnavailable asset status that
            // follow are staged the same way, keyed on their names.
            defConfigSet.AddOrUpdate(m => m.Name, new DefinitionConfig { Name = typeof(DefinitionPosition).Name });

            // Update criteria categories
            context.Set<CriteriaCategory>().AddOrUpdate(cc => cc.Name,
                new CriteriaCategory { Name = "Education" },
                new CriteriaCategory { Name = "Training" },
                new CriteriaCategory { Name = "Experience" },
                new CriteriaCategory { Name = "Physical/Medical Fitness" },
                new CriteriaCategory { Name = "Currency" },
                new CriteriaCategory { Name = "Professional and Technical Licenses and Certifications" });

            // Update asset statuses
            context.Set<AssetStatus>().AddOrUpdate(q => q.Name,
                new AssetStatus
                {
                    Type = AssetStatusType.TemporarilyUnavailable,
                    Name = typeof(AssetStatusType).GetDescription(AssetStatusType.TemporarilyUnavailable.ToString()),
                }
                );

            #endregion Data Stuffs
        } // DataMigration4()  **************************************************

        #endregion Methods
    } // DatabaseSeeder ********************************************************
} // Iris.Core.Infrastructure ************************************************

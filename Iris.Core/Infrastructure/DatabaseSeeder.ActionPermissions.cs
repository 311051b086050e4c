/*
 * Seeds the table that maps each web route (area, controller and action) to a target type and an
 * operation, for use as permission rules. SeedActionPermissions first generates nine standard
 * routes for every entity type it is given and saves them. It then stages a fixed list of extra
 * routes, such as file, link and child-item actions, account and backup pages, and the
 * multi-target Home pages. Every row goes through CreateActionPermission, which turns the target
 * type into an id through targetMap, keyed by the type's simple name. It then upserts the row on
 * all five fields, so running the seeder again does not duplicate rows.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using Iris.Hub.Core.Model;
using Iris.Core.Model;
using LinqKit;
using Miroro.Common.Core;
using Miroro.Common.Core.Infrastructure;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Resource;
using ActionPermission = Miroro.Common.Core.Model.ActionPermission;
using Property = Iris.Core.Model.CustomAttribute;
using Role = Miroro.Common.Core.Model.Role;

namespace Iris.Core.Infrastructure
{
	public sealed partial class DatabaseSeeder : IDatabaseSeeder
	{
		/// <summary>
		/// targetMap must hold a key for the simple Name of every type used below, including
		/// "Object" for the typeof(object) rows and "CustomAttribute" for the Property alias;
		/// otherwise the indexer in CreateActionPermission throws and seeding stops partway.
		/// entityTypes may be empty, in which case only the fixed rows are staged.
		/// </summary>
		private void SeedActionPermissions(DatabaseContext context, IEnumerable<Type> entityTypes, IDictionary<string, int> targetMap)
		{
			// All rows are added through this one set, so they are tracked by the same context
			// that is saved after the loop.
			DbSet<ActionPermission> actionPermissions = context.Set<ActionPermission>();

			// Types listed here get their generated routes under the "DefinitionResource" area;
			// any other entity type falls back to the empty area. Lookups use the exact Type, so a
			// subclass of a listed type is not matched and gets the empty area.
			Dictionary<Type, string> areaOverrides = new Dictionary<Type, string>
			{
				{ typeof( Capability ), "DefinitionResource" },
				{ typeof( Component ), "DefinitionResource" },
				{ typeof( DefinitionResource ), "DefinitionResource" },
				{ typeof( Kind ), "DefinitionResource" },
				{ typeof( Metric ), "DefinitionResource" }
			};

			// Only DefinitionResource has a controller name that differs from its type name. For
			// example, DefinitionResource yields area "DefinitionResource" with controller
			// "Definition", Metric yields area "DefinitionResource" with controller "Metric", and
			// Contact yields area "" with controller "Contact".
			Dictionary<Type, string> controllerOverrides = new Dictionary<Type, string>
			{
				{ typeof( DefinitionResource ), "Definition" }
			};

			// Each entity type produces exactly nine rows: six Read routes (Index, View and the
			// four CSV/XML exports), plus Create, Edit as Update, and Delete. Five entity types
			// therefore stage forty-five rows before the save below.
			foreach ( Type item in entityTypes )
			{
				// An empty string, not null, marks "no area", matching the "" literal used for the
				// fixed rows further down, so both paths produce comparable keys.
				string area = areaOverrides.ContainsKey( item ) ? areaOverrides[item] : string.Empty;
				// Without an override the controller is the CLR type's simple Name, so renaming an
				// entity class changes the seeded controller name. It also changes the targetMap
				// key looked up for it.
				string controller = controllerOverrides.ContainsKey( item ) ? controllerOverrides[item] : item.Name;

				// Index and View both map to Read, so a role granted Read on a type reaches both
				// the list and the detail route.
				this.CreateActionPermission(actionPermissions, targetMap, area, controller, "Index", item, CustomOperationType.Read);
				this.CreateActionPermission(actionPermissions, targetMap, area, controller, "View", item, CustomOperationType.Read);
				// The action name and the operation are independent: "Edit" is stored with Update,
				// not with an "Edit" operation. Permission checks therefore work on the operation
				// id, not on the action text.
				this.CreateActionPermission(actionPermissions, targetMap, area, controller, "Create", item, CustomOperationType.Create);
				this.CreateActionPermission(actionPermissions, targetMap, area, controller, "Edit", item, CustomOperationType.Update);
				this.CreateActionPermission(actionPermissions, targetMap, area, controller, "Delete", item, CustomOperationType.Delete);
				// The search variants of the exports get their own rows, so each route that the
				// web layer resolves needs a separate entry even when the operation is the same.
				this.CreateActionPermission(actionPermissions, targetMap, area, controller, "ExportCsv", item, CustomOperationType.Read);
				this.CreateActionPermission(actionPermissions, targetMap, area, controller, "ExportCsvSearch", item, CustomOperationType.Read);
				this.CreateActionPermission(actionPermissions, targetMap, area, controller, "ExportXml", item, CustomOperationType.Read);
				this.CreateActionPermission(actionPermissions, targetMap, area, controller, "ExportXmlSearch", item, CustomOperationType.Read);
			}

			// The save happens between the generated and the fixed rows. AddOrUpdate below looks
			// up existing rows in the database, so the rows generated by the loop must already be
			// stored for a fixed entry with the same five values to match them instead of being
			// inserted again. The rows staged after this point reach the database only when the
			// context is saved again, which this method does not do, so the caller must save.
			context.SaveChanges();

			// These routes belong to the Definition controller inside the DefinitionResource area
			// and all target DefinitionResource. Every add, remove and update of child items
			// counts as an Update of the parent, and only GetFile is a Read.
			this.CreateActionPermission(actionPermissions, targetMap, "DefinitionResource", "Definition", "AddCapability", typeof( DefinitionResource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "DefinitionResource", "Definition", "AddCapabilityType", typeof( DefinitionResource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "DefinitionResource", "Definition", "AddComment", typeof( DefinitionResource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "DefinitionResource", "Definition", "AddFile", typeof( DefinitionResource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "DefinitionResource", "Definition", "AddLink", typeof( DefinitionResource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "DefinitionResource", "Definition", "AddReference", typeof( DefinitionResource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "DefinitionResource", "Definition", "GetFile", typeof( DefinitionResource ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "DefinitionResource", "Definition", "Publish", typeof( DefinitionResource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "DefinitionResource", "Definition", "RemoveCapability", typeof( DefinitionResource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "DefinitionResource", "Definition", "RemoveCapabilityType", typeof( DefinitionResource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "DefinitionResource", "Definition", "RemoveComment", typeof( DefinitionResource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "DefinitionResource", "Definition", "RemoveFile", typeof( DefinitionResource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "DefinitionResource", "Definition", "RemoveLink", typeof( DefinitionResource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "DefinitionResource", "Definition", "RemoveReference", typeof( DefinitionResource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "DefinitionResource", "Definition", "UpdateCapability", typeof( DefinitionResource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "DefinitionResource", "Definition", "UpdateCapabilityType", typeof( DefinitionResource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "DefinitionResource", "Definition", "UpdateComment", typeof( DefinitionResource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "DefinitionResource", "Definition", "UpdateLink", typeof( DefinitionResource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "DefinitionResource", "Definition", "UpdateReference", typeof( DefinitionResource ), CustomOperationType.Update);

			// A second controller in the same area shares the DefinitionResource target. Its three
			// routes, Index among them, are all stored with Update.
			this.CreateActionPermission(actionPermissions, targetMap, "DefinitionResource", "Service", "Download", typeof( DefinitionResource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "DefinitionResource", "Service", "Edit", typeof( DefinitionResource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "DefinitionResource", "Service", "Index", typeof( DefinitionResource ), CustomOperationType.Update);

			// Account routes are not tied to any entity, so they use the "Object" target with the
			// None operation. They still need rows here so that each route has an entry.
			this.CreateActionPermission(actionPermissions, targetMap, "", "Account", "LogOff", typeof( object ), CustomOperationType.None);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Account", "Login", typeof( object ), CustomOperationType.None);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Account", "Manage", typeof( object ), CustomOperationType.None);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Account", "ManageResetQuestions", typeof( object ), CustomOperationType.None);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Account", "ResetPassword", typeof( object ), CustomOperationType.None);

			// Every Backup route, including Index and View, shares the single BackupRestore
			// operation on the "Object" target. The same operation appears again under
			// Home/Administration below.
			this.CreateActionPermission(actionPermissions, targetMap, "", "Backup", "Cleanup", typeof( object ), CustomOperationType.BackupRestore);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Backup", "Create", typeof( object ), CustomOperationType.BackupRestore);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Backup", "Delete", typeof( object ), CustomOperationType.BackupRestore);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Backup", "Edit", typeof( object ), CustomOperationType.BackupRestore);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Backup", "Index", typeof( object ), CustomOperationType.BackupRestore);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Backup", "Restore", typeof( object ), CustomOperationType.BackupRestore);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Backup", "View", typeof( object ), CustomOperationType.BackupRestore);

			// Files and links attached to a certification are edited through the parent
			// controller, so adding or removing them is an Update of Certification. Reading a file
			// is a Read of Certification.
			this.CreateActionPermission(actionPermissions, targetMap, "", "Certification", "AddFile", typeof( Certification ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Certification", "AddLink", typeof( Certification ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Certification", "GetFile", typeof( Certification ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Certification", "RemoveFile", typeof( Certification ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Certification", "RemoveLink", typeof( Certification ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Certification", "UpdateLink", typeof( Certification ), CustomOperationType.Update);

			// Phone numbers are managed as child items of a contact, so their add, remove and
			// update routes all map to an Update of Contact.
			this.CreateActionPermission(actionPermissions, targetMap, "", "Contact", "AddPhone", typeof( Contact ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Contact", "RemovePhone", typeof( Contact ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Contact", "UpdatePhone", typeof( Contact ), CustomOperationType.Update);

			this.CreateActionPermission(actionPermissions, targetMap, "", "ContactGroup", "AddContact", typeof( ContactGroup ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "ContactGroup", "RemoveContact", typeof( ContactGroup ), CustomOperationType.Update);

			this.CreateActionPermission(actionPermissions, targetMap, "", "Contract", "AddFile", typeof( Contract ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Contract", "AddLink", typeof( Contract ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Contract", "GetFile", typeof( Contract ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Contract", "RemoveFile", typeof( Contract ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Contract", "RemoveLink", typeof( Contract ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Contract", "UpdateLink", typeof( Contract ), CustomOperationType.Update);

			// Updating the current org is stored with None on the "Object" target rather than as
			// an Update of Org.
			this.CreateActionPermission(actionPermissions, targetMap, "", "CurrentOrg", "Update", typeof( object ), CustomOperationType.None);

			// Property is the alias for Iris.Core.Model.CustomAttribute, so targetMap is looked up
			// with "CustomAttribute", which is the same text as the controller name here.
			this.CreateActionPermission(actionPermissions, targetMap, "", "CustomAttribute", "AddValue", typeof( Property ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "CustomAttribute", "RemoveValue", typeof( Property ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "CustomAttribute", "UpdateValue", typeof( Property ), CustomOperationType.Update);

			// The same Home/Administration route is stored twelve times, once per target and
			// operation pair. This works because TargetId and OperationId are part of the upsert
			// key, so the rows do not replace each other. Because the key includes all five
			// fields, removing one of these lines later does not delete the matching row that is
			// already in the database.
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "Administration", typeof( Org ), CustomOperationType.Create);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "Administration", typeof( Org ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "Administration", typeof( Role ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "Administration", typeof( Role ), CustomOperationType.Create);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "Administration", typeof( Role ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "Administration", typeof( User ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "Administration", typeof( User ), CustomOperationType.Create);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "Administration", typeof( User ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "Administration", typeof( object ), CustomOperationType.BackupRestore);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "Administration", typeof( DefinitionResource ), CustomOperationType.Create);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "Administration", typeof( Resource ), CustomOperationType.Create);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "Administration", typeof( Instance ), CustomOperationType.Update);

			// Help, Index, NewReleaseAvailable and PrivacyPolicy below are single rows on the
			// "Object" target with None, the same pattern as the Account routes.
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "Help", typeof( object ), CustomOperationType.None);

			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "Index", typeof( object ), CustomOperationType.None);

			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "NewReleaseAvailable", typeof( object ), CustomOperationType.None);

			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "PrivacyPolicy", typeof( object ), CustomOperationType.None);

			// SupportData gets one Read row for each of seventeen target types, following the
			// Administration pattern of one route with many targets.
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "SupportData", typeof( Capability ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "SupportData", typeof( Certification ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "SupportData", typeof( Component ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "SupportData", typeof( Contact ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "SupportData", typeof( ContactGroup ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "SupportData", typeof( Contract ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "SupportData", typeof( Category ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "SupportData", typeof( MissionArea ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "SupportData", typeof( CoreCapability ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "SupportData", typeof( Property ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "SupportData", typeof( DefinitionResource ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "SupportData", typeof( DefinitionType ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "SupportData", typeof( Kind ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "SupportData", typeof( Location ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "SupportData", typeof( Manufacturer ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "SupportData", typeof( Metric ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Home", "SupportData", typeof( Owner ), CustomOperationType.Read);

			// The import route is stored as a Create of Resource, not as a route on the Resource
			// controller. It is grouped with resource creation by target and operation only.
			this.CreateActionPermission(actionPermissions, targetMap, "", "Importer", "Import", typeof(Resource), CustomOperationType.Create);

			// Models are handled as child items of a manufacturer, so all four model routes,
			// including ViewModel, are stored with Update on Manufacturer.
			this.CreateActionPermission(actionPermissions, targetMap, "", "Manufacturer", "AddModel", typeof( Manufacturer ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Manufacturer", "RemoveModel", typeof( Manufacturer ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Manufacturer", "UpdateModel", typeof( Manufacturer ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Manufacturer", "ViewModel", typeof( Manufacturer ), CustomOperationType.Update);

			this.CreateActionPermission(actionPermissions, targetMap, "", "MissionArea", "AddCoreCapability", typeof( MissionArea ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "MissionArea", "RemoveCoreCapability", typeof( MissionArea ), CustomOperationType.Update);

			// If Instance is also among entityTypes, the loop has already saved the same
			// Index/Read key, and these calls match that row instead of adding a new one.
			this.CreateActionPermission(actionPermissions, targetMap, "", "Instance", "Index", typeof( Instance ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Instance", "Edit", typeof( Instance ), CustomOperationType.Update);

			// Every Resource child-item route (certifications, contacts, contact groups,
			// contracts, custom attribute values, files, images, links, texts) and the Clone and
			// bulk routes are Updates of Resource. The Get*, KML export and advanced search routes
			// are Reads.
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "AddCertification", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "AddContact", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "AddContactGroup", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "AddContract", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "AddCustomAttribute", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "AddCustomAttributeValue", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "AddFile", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "AddImage", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "AddLink", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "AddText", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "Clone", typeof( Resource ), CustomOperationType.Update);
			// DeleteBulk is stored as an Update, unlike the generated "Delete" route, which uses
			// the Delete operation.
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "DeleteBulk", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "EditBulk", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "ExportKml", typeof( Resource ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "ExportKmlSearch", typeof(Resource ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "GetFile", typeof( Resource ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "GetImage", typeof( Resource ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "GetThumbnail", typeof( Resource ), CustomOperationType.Read);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "RemoveCertification", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "RemoveContact", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "RemoveContactGroup", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "RemoveContract", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "RemoveCustomAttributeValue", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "RemoveFile", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "RemoveImage", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "RemoveLink", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "RemoveText", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "SearchAdvanced", typeof( Resource ), CustomOperationType.Read );
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "UpdateContact", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "UpdateContactGroup", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "UpdateCustomAttributeValue", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "UpdateLink", typeof( Resource ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Resource", "UpdateText", typeof( Resource ), CustomOperationType.Update);

			// Changing a role's permissions is an Update of Role, the same target the
			// Home/Administration rows use for role administration.
			this.CreateActionPermission(actionPermissions, targetMap, "", "Role", "AddPermission", typeof( Role ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "Role", "RemovePermission", typeof( Role ), CustomOperationType.Update);

			// A user's password reset here is an Update of User, separate from the
			// Account/ResetPassword row, which has the "Object" target and None.
			this.CreateActionPermission(actionPermissions, targetMap, "", "User", "AddOrgRole", typeof( User ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "User", "RemoveOrgRole", typeof( User ), CustomOperationType.Update);
			this.CreateActionPermission(actionPermissions, targetMap, "", "User", "ResetPassword", typeof( User ), CustomOperationType.Update);
		}

		/// <summary>
		/// Stages one row for an upsert. The caller decides when to save, and this method performs
		/// no save of its own.
		/// </summary>
		private void CreateActionPermission(DbSet<ActionPermission> actionPermissions, IDictionary<string, int> targetMap, string area, string controller, string action, Type type, CustomOperationType operation)
		{
			// The identifier lambda names all five columns, so a row counts as existing only when
			// area, controller, action, target id and operation id all match. Changing any one of
			// them, for example switching an action from Read to Update, inserts a new row and
			// leaves the old one in place. TargetId comes from targetMap by type Name, for example
			// typeof(object) reads targetMap["Object"]. OperationId is the enum's underlying
			// integer from Convert.ToInt32.
			actionPermissions.AddOrUpdate
			(
				m => new { m.Area, m.Controller, m.Action, m.TargetId, m.OperationId },
				new ActionPermission { Area = area, Controller = controller, Action = action, TargetId = targetMap[type.Name], OperationId = Convert.ToInt32( operation ) }
			);
		}
	}
}

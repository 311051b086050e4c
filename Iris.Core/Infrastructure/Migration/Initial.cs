/*
 * Creates the database's first schema. Up builds each table with its primary key, foreign keys and
 * indexes, then seeds two rows into dbo.Targets; Down takes the same schema apart. The tables fall
 * into linked groups: audit logging (events and logs), files and links that many owners share
 * through two-column join tables, role permissions, the catalogs of position and resource
 * definitions, organization-owned records such as resources, contacts and contracts, and users
 * with their settings. The migration framework calls Up to apply the schema and Down to revert it.
 * Down drops every foreign key before it drops any table, so the order in which it drops tables
 * follows no dependency rule.
 */
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;

namespace Iris.Core.Infrastructure.Migration
{
	public sealed partial class Initial : DbMigration, IMigrationMetadata
	{
		/// <summary>
		/// Builds the schema as a run of CreateTable calls. Each call chains the table's primary
		/// key, foreign keys and indexes. The blocks are not in foreign-key dependency order:
		/// dbo.Events, the first table, references dbo.Operations and dbo.EventTypes, which come
		/// after it. Columns built without nullable: false accept NULL, and each string column
		/// holds at most the maxLength characters shown. The raw SQL seeding runs only after the
		/// last table exists.
		/// </summary>
		public override void Up()
		{
			// Event Ids are not identity columns, so every insert must supply its own Id. Name is
			// unique, so an event can be found by name. Each event needs one operation and one
			// event type. Message is the only optional column and holds up to 500 characters.
			CreateTable(
				"dbo.Events",
				c => new
					{
						Id = c.Int(nullable: false),
						Name = c.String(nullable: false, maxLength: 100),
						Message = c.String(maxLength: 500),
						TypeId = c.Int(nullable: false),
						OperationId = c.Int(nullable: false),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.Operations", t => t.OperationId)
				.ForeignKey("dbo.EventTypes", t => t.TypeId)
				.Index(t => t.Name, unique: true)
				.Index(t => t.OperationId)
				.Index(t => t.TypeId);

			// Operations are a lookup with caller-supplied Ids and unique names of up to 50
			// characters. dbo.Events, dbo.ActionPermissions and dbo.RolePermissions reference this
			// table. No foreign key here cascades, so an operation cannot be deleted while any of
			// those rows points at it.
			CreateTable(
				"dbo.Operations",
				c => new
					{
						Id = c.Int(nullable: false),
						Name = c.String(nullable: false, maxLength: 50),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true);

			// Event types follow the same pattern as operations: the caller supplies the Id and
			// Name is unique. Only dbo.Events.TypeId references this table.
			CreateTable(
				"dbo.EventTypes",
				c => new
					{
						Id = c.Int(nullable: false),
						Name = c.String(nullable: false, maxLength: 50),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true);

			// A log row records a timestamp, the acting user's name and username, the event that
			// occurred and the target it touched. Neither user column is linked to dbo.Users by a
			// key, and both may be NULL. TargetKeys is free text of up to 50 characters stored
			// next to TargetId. The (TargetId, TargetKeys) index is not unique, so any number of
			// log rows may share the same pair.
			CreateTable(
				"dbo.Logs",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Timestamp = c.DateTime(nullable: false),
						UserFullName = c.String(maxLength: 100),
						Username = c.String(maxLength: 50),
						TargetId = c.Int(nullable: false),
						TargetKeys = c.String(maxLength: 50),
						EventId = c.Int(nullable: false),
						EventData = c.String(maxLength: 500),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.Events", t => t.EventId)
				.ForeignKey("dbo.Targets", t => t.TargetId)
				.Index(t => new { t.TargetId, t.TargetKeys })
				.Index(t => t.EventId)
				.Index(t => t.TargetId);

			// Targets get database-generated Ids and unique names, and Type is optional. dbo.Logs,
			// dbo.ActionPermissions and dbo.RolePermissions point here. The two rows seeded at the
			// end of Up also land in this table, so their Ids depend on the table being empty when
			// Up runs.
			CreateTable(
				"dbo.Targets",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 50),
						Type = c.String(maxLength: 50),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true);

			// A file row holds a name, a size and a MIME type reference; no column here holds the
			// file content. Size is a 64-bit column, so values above 2,147,483,647 still fit. Name
			// is indexed but not unique, so two files may share a name. MimeTypeId is required, so
			// the dbo.MimeTypes row must exist first.
			CreateTable(
				"dbo.Files",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 255),
						Size = c.Long(nullable: false),
						MimeTypeId = c.Int(nullable: false),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.MimeTypes", t => t.MimeTypeId)
				.Index(t => t.Name)
				.Index(t => t.MimeTypeId);

			// MIME types are unique by name, up to 255 characters. Each also stores a required
			// integer FileType. dbo.Files is the only table that references this one.
			CreateTable(
				"dbo.MimeTypes",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 255),
						FileType = c.Int(nullable: false),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true);

			// Images share their primary key with dbo.Files. Id is not an identity column and is
			// itself a foreign key to dbo.Files.Id, so the file row must be inserted first and the
			// image reuses its Id: file 42 becomes image 42. ThumbnailId is optional and points
			// back into dbo.Images, so one image can name another as its thumbnail. NULL means no
			// thumbnail.
			CreateTable(
				"dbo.Images",
				c => new
					{
						Id = c.Int(nullable: false),
						Width = c.Int(nullable: false),
						Height = c.Int(nullable: false),
						ThumbnailId = c.Int(),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.Files", t => t.Id)
				.ForeignKey("dbo.Images", t => t.ThumbnailId)
				.Index(t => t.Id)
				.Index(t => t.ThumbnailId);

			// A link pairs a required name with an address of up to 2000 characters. The Name
			// index is not unique, so names may repeat. Position and resource definitions,
			// certifications, contracts and resources attach links through their own join tables.
			CreateTable(
				"dbo.Links",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 100),
						Address = c.String(nullable: false, maxLength: 2000),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name);

			// Each row ties an Area/Controller/Action triple to one target and one operation. Area
			// is the only optional part of the triple. No index makes the triple unique, so the
			// same action may appear in several rows, for example with different operations.
			CreateTable(
				"dbo.ActionPermissions",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Area = c.String(maxLength: 50),
						Controller = c.String(nullable: false, maxLength: 50),
						Action = c.String(nullable: false, maxLength: 50),
						TargetId = c.Int(nullable: false),
						OperationId = c.Int(nullable: false),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.Operations", t => t.OperationId)
				.ForeignKey("dbo.Targets", t => t.TargetId)
				.Index(t => t.OperationId)
				.Index(t => t.TargetId);

			// Roles have generated Ids, unique names and an optional description of up to 1000
			// characters. dbo.RolePermissions grants permissions to roles, and dbo.UserOrgRoles
			// gives roles to users within an organization.
			CreateTable(
				"dbo.Roles",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 50),
						Description = c.String(maxLength: 1000),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true);

			// The three-column primary key stores each (role, target, operation) grant at most
			// once. Inserting the same grant twice fails with a key violation instead of adding a
			// duplicate. Each part must match an existing role, target and operation row.
			CreateTable(
				"dbo.RolePermissions",
				c => new
					{
						RoleId = c.Int(nullable: false),
						TargetId = c.Int(nullable: false),
						OperationId = c.Int(nullable: false),
					})
				.PrimaryKey(t => new { t.RoleId, t.TargetId, t.OperationId })
				.ForeignKey("dbo.Operations", t => t.OperationId)
				.ForeignKey("dbo.Roles", t => t.RoleId)
				.ForeignKey("dbo.Targets", t => t.TargetId)
				.Index(t => t.OperationId)
				.Index(t => t.RoleId)
				.Index(t => t.TargetId);

			// Core capabilities are a lookup with unique names of up to 100 characters. Each
			// position or resource definition points to one required primary and one optional
			// secondary core capability. dbo.MissionAreaCoreCapabilities links core capabilities
			// to mission areas.
			CreateTable(
				"dbo.CoreCapabilities",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 100),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true);

			// A plain many-to-many join. The (MissionAreaId, CoreCapabilityId) key lets one
			// capability belong to several mission areas while storing each pairing once.
			CreateTable(
				"dbo.MissionAreaCoreCapabilities",
				c => new
					{
						MissionAreaId = c.Int(nullable: false),
						CoreCapabilityId = c.Int(nullable: false),
					})
				.PrimaryKey(t => new { t.MissionAreaId, t.CoreCapabilityId })
				.ForeignKey("dbo.CoreCapabilities", t => t.CoreCapabilityId)
				.ForeignKey("dbo.MissionAreas", t => t.MissionAreaId)
				.Index(t => t.CoreCapabilityId)
				.Index(t => t.MissionAreaId);

			// Mission areas are a lookup with unique names. Only the join table above references
			// this one.
			CreateTable(
				"dbo.MissionAreas",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 100),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true);

			// Each status has a unique name and a required IsPublished flag. The flag has its own
			// index, so filtering statuses by published state can use it. Both definition tables
			// reference one status per row, and dbo.SystemSettings references three statuses
			// through separate columns.
			CreateTable(
				"dbo.DefinitionStatus",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 50),
						IsPublished = c.Boolean(nullable: false),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true)
				.Index(t => t.IsPublished);

			// Definition type names are at most 10 characters and unique. dbo.Resources.TypeId
			// references this table, as do the type tables for position categories, positions,
			// resource capabilities and resources.
			CreateTable(
				"dbo.DefinitionTypes",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 10),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true);

			// Disciplines are a lookup with unique names. Both position and resource definitions
			// require one.
			CreateTable(
				"dbo.Disciplines",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 50),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true);

			// A position definition's Name and FemaId may each appear twice, once for each
			// IsPublished value. The unique (Name, IsPublished) index allows a published and an
			// unpublished row both named X but rejects a second unpublished X; FemaId works the
			// same way. UserId and UserName are optional and have no foreign key to dbo.Users.
			// Released stays NULL until it is set. The Team and Unit texts are optional and are
			// not tied by any constraint to their IsWithTeam and IsWithUnit flags.
			CreateTable(
				"dbo.DefinitionPositions",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						FemaId = c.String(nullable: false, maxLength: 30),
						Name = c.String(nullable: false, maxLength: 100),
						Tier = c.Int(nullable: false),
						IsPublished = c.Boolean(nullable: false),
						StatusId = c.Int(nullable: false),
						UserId = c.Int(),
						UserName = c.String(maxLength: 100),
						Updated = c.DateTime(nullable: false),
						DisciplineId = c.Int(nullable: false),
						CoreCapabilityPrimaryId = c.Int(nullable: false),
						CoreCapabilitySecondaryId = c.Int(),
						IsIndividual = c.Boolean(nullable: false),
						IsWithTeam = c.Boolean(nullable: false),
						Team = c.String(maxLength: 100),
						IsWithUnit = c.Boolean(nullable: false),
						Unit = c.String(maxLength: 100),
						Released = c.DateTime(),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.CoreCapabilities", t => t.CoreCapabilityPrimaryId)
				.ForeignKey("dbo.CoreCapabilities", t => t.CoreCapabilitySecondaryId)
				.ForeignKey("dbo.Disciplines", t => t.DisciplineId)
				.ForeignKey("dbo.DefinitionStatus", t => t.StatusId)
				.Index(t => new { t.Name, t.IsPublished }, unique: true)
				.Index(t => new { t.FemaId, t.IsPublished }, unique: true)
				.Index(t => t.Name)
				.Index(t => t.CoreCapabilityPrimaryId)
				.Index(t => t.CoreCapabilitySecondaryId)
				.Index(t => t.DisciplineId)
				.Index(t => t.StatusId);

			// Each row links a position definition to a category, with a required Order and Notes
			// of up to 1000 characters. The key is a generated Id, not the pair. The
			// (DefinitionId, CategoryId) index is not unique, so one definition can hold the same
			// category more than once. dbo.DefinitionPositionCategoryTypes attaches criteria to
			// each row through this Id.
			CreateTable(
				"dbo.DefinitionPositionCategories",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						DefinitionId = c.Int(nullable: false),
						CategoryId = c.Int(nullable: false),
						Order = c.Int(nullable: false),
						Notes = c.String(nullable: false, maxLength: 1000),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.CategoryPositions", t => t.CategoryId)
				.ForeignKey("dbo.DefinitionPositions", t => t.DefinitionId)
				.Index(t => new { t.DefinitionId, t.CategoryId })
				.Index(t => t.CategoryId)
				.Index(t => t.DefinitionId);

			// Position categories have only a generated Id and a name. No index is declared on
			// Name, so duplicate names are accepted.
			CreateTable(
				"dbo.CategoryPositions",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 100),
					})
				.PrimaryKey(t => t.Id);

			// Each row attaches Criteria text of up to 4000 characters to one definition-category
			// row for one definition type. CategoryId here refers to
			// dbo.DefinitionPositionCategories.Id, not to dbo.CategoryPositions. A
			// definition-category row therefore cannot be deleted while criteria rows still point
			// at it.
			CreateTable(
				"dbo.DefinitionPositionCategoryTypes",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						CategoryId = c.Int(nullable: false),
						TypeId = c.Int(nullable: false),
						Criteria = c.String(nullable: false, maxLength: 4000),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.DefinitionPositionCategories", t => t.CategoryId)
				.ForeignKey("dbo.DefinitionTypes", t => t.TypeId)
				.Index(t => new { t.CategoryId, t.TypeId })
				.Index(t => t.CategoryId)
				.Index(t => t.TypeId);

			// Many-to-many join between position definitions and files, with each pair stored
			// once. Files have no owner column, so the same file row can also appear in the other
			// file join tables at the same time.
			CreateTable(
				"dbo.DefinitionPositionFiles",
				c => new
					{
						DefinitionId = c.Int(nullable: false),
						FileId = c.Int(nullable: false),
					})
				.PrimaryKey(t => new { t.DefinitionId, t.FileId })
				.ForeignKey("dbo.Files", t => t.FileId)
				.ForeignKey("dbo.DefinitionPositions", t => t.DefinitionId)
				.Index(t => t.FileId)
				.Index(t => t.DefinitionId);

			// The same join shape for links: each (definition, link) pair appears at most once.
			CreateTable(
				"dbo.DefinitionPositionLinks",
				c => new
					{
						DefinitionId = c.Int(nullable: false),
						LinkId = c.Int(nullable: false),
					})
				.PrimaryKey(t => new { t.DefinitionId, t.LinkId })
				.ForeignKey("dbo.Links", t => t.LinkId)
				.ForeignKey("dbo.DefinitionPositions", t => t.DefinitionId)
				.Index(t => t.LinkId)
				.Index(t => t.DefinitionId);

			// Ordering specifications form an ordered list for each definition. The (DefinitionId,
			// Order) key allows one entry per position in the list: definition 5 can have Order 1
			// and Order 2, but not two rows with Order 1. Order has no range check, so gaps and
			// negative values are accepted.
			CreateTable(
				"dbo.DefinitionPositionOrderings",
				c => new
					{
						DefinitionId = c.Int(nullable: false),
						Order = c.Int(nullable: false),
						Specification = c.String(nullable: false, maxLength: 1000),
					})
				.PrimaryKey(t => new { t.DefinitionId, t.Order })
				.ForeignKey("dbo.DefinitionPositions", t => t.DefinitionId)
				.Index(t => t.DefinitionId);

			// References use the same ordered-list key as the orderings table. Each reference
			// holds up to 1000 characters.
			CreateTable(
				"dbo.DefinitionPositionReferences",
				c => new
					{
						DefinitionId = c.Int(nullable: false),
						Order = c.Int(nullable: false),
						Reference = c.String(nullable: false, maxLength: 1000),
					})
				.PrimaryKey(t => new { t.DefinitionId, t.Order })
				.ForeignKey("dbo.DefinitionPositions", t => t.DefinitionId)
				.Index(t => t.DefinitionId);

			// Holds at most one row per (definition, type) pair. Each row carries an optional
			// description of up to 2000 characters.
			CreateTable(
				"dbo.DefinitionPositionTypes",
				c => new
					{
						DefinitionId = c.Int(nullable: false),
						TypeId = c.Int(nullable: false),
						Description = c.String(maxLength: 2000),
					})
				.PrimaryKey(t => new { t.DefinitionId, t.TypeId })
				.ForeignKey("dbo.DefinitionTypes", t => t.TypeId)
				.ForeignKey("dbo.DefinitionPositions", t => t.DefinitionId)
				.Index(t => t.TypeId)
				.Index(t => t.DefinitionId);

			// A capability combines a required component and metric with an optional Ability
			// label. The three-column index is not unique, so the same combination can be stored
			// twice. dbo.DefinitionResourceCapabilities is the table that references capabilities.
			CreateTable(
				"dbo.Capabilities",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						ComponentId = c.Int(nullable: false),
						MetricId = c.Int(nullable: false),
						Ability = c.String(maxLength: 100),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.Components", t => t.ComponentId)
				.ForeignKey("dbo.Metrics", t => t.MetricId)
				.Index(t => new { t.ComponentId, t.MetricId, t.Ability })
				.Index(t => t.ComponentId)
				.Index(t => t.MetricId);

			// Components are a lookup with unique names. Only dbo.Capabilities references this
			// table.
			CreateTable(
				"dbo.Components",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 100),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true);

			// Metric names are unique and may be up to 450 characters long. Only dbo.Capabilities
			// references this table.
			CreateTable(
				"dbo.Metrics",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 450),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true);

			// Resource categories are unique by name, up to 200 characters. Every resource
			// definition requires exactly one.
			CreateTable(
				"dbo.CategoryResources",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 200),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true);

			// Resource definitions follow the same publish rule as position definitions: (Name,
			// IsPublished) and (FemaId, IsPublished) are each unique, so one published and one
			// unpublished row can share a name or FemaId. Each definition requires a category,
			// discipline, kind, status and primary core capability; the secondary capability is
			// optional. dbo.Resources.DefinitionId is an optional link from individual resources
			// to these rows.
			CreateTable(
				"dbo.DefinitionResources",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						FemaId = c.String(nullable: false, maxLength: 30),
						Name = c.String(nullable: false, maxLength: 100),
						Tier = c.Int(nullable: false),
						IsPublished = c.Boolean(nullable: false),
						StatusId = c.Int(nullable: false),
						UserId = c.Int(),
						UserName = c.String(maxLength: 100),
						Updated = c.DateTime(nullable: false),
						CategoryId = c.Int(nullable: false),
						DisciplineId = c.Int(nullable: false),
						CoreCapabilityPrimaryId = c.Int(nullable: false),
						CoreCapabilitySecondaryId = c.Int(),
						Description = c.String(maxLength: 2000),
						KindId = c.Int(nullable: false),
						OverallFunction = c.String(maxLength: 1000),
						CompositionOrdering = c.String(maxLength: 1000),
						Released = c.DateTime(),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.CategoryResources", t => t.CategoryId)
				.ForeignKey("dbo.CoreCapabilities", t => t.CoreCapabilityPrimaryId)
				.ForeignKey("dbo.CoreCapabilities", t => t.CoreCapabilitySecondaryId)
				.ForeignKey("dbo.Disciplines", t => t.DisciplineId)
				.ForeignKey("dbo.Kinds", t => t.KindId)
				.ForeignKey("dbo.DefinitionStatus", t => t.StatusId)
				.Index(t => new { t.Name, t.IsPublished }, unique: true)
				.Index(t => new { t.FemaId, t.IsPublished }, unique: true)
				.Index(t => t.Name)
				.Index(t => t.CategoryId)
				.Index(t => t.CoreCapabilityPrimaryId)
				.Index(t => t.CoreCapabilitySecondaryId)
				.Index(t => t.DisciplineId)
				.Index(t => t.KindId)
				.Index(t => t.StatusId);

			// Links a resource definition to a capability, with a required Order and Notes. As
			// with position categories, the key is a generated Id and the pair index is not
			// unique. dbo.DefinitionResourceCapabilityTypes references this Id.
			CreateTable(
				"dbo.DefinitionResourceCapabilities",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						DefinitionId = c.Int(nullable: false),
						CapabilityId = c.Int(nullable: false),
						Order = c.Int(nullable: false),
						Notes = c.String(nullable: false, maxLength: 1000),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.Capabilities", t => t.CapabilityId)
				.ForeignKey("dbo.DefinitionResources", t => t.DefinitionId)
				.Index(t => new { t.DefinitionId, t.CapabilityId })
				.Index(t => t.CapabilityId)
				.Index(t => t.DefinitionId);

			// Attaches an Attribute of up to 1000 characters to one definition-capability row for
			// one type. The (CapabilityId, TypeId) index is not unique, so a row can hold several
			// attributes for the same type.
			CreateTable(
				"dbo.DefinitionResourceCapabilityTypes",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						CapabilityId = c.Int(nullable: false),
						TypeId = c.Int(nullable: false),
						Attribute = c.String(nullable: false, maxLength: 1000),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.DefinitionResourceCapabilities", t => t.CapabilityId)
				.ForeignKey("dbo.DefinitionTypes", t => t.TypeId)
				.Index(t => new { t.CapabilityId, t.TypeId })
				.Index(t => t.CapabilityId)
				.Index(t => t.TypeId);

			// Comments form an ordered list for each resource definition, one per (DefinitionId,
			// Order). Each comment holds up to 4000 characters.
			CreateTable(
				"dbo.DefinitionResourceComments",
				c => new
					{
						DefinitionId = c.Int(nullable: false),
						Order = c.Int(nullable: false),
						Comment = c.String(nullable: false, maxLength: 4000),
					})
				.PrimaryKey(t => new { t.DefinitionId, t.Order })
				.ForeignKey("dbo.DefinitionResources", t => t.DefinitionId)
				.Index(t => t.DefinitionId);

			// Join between resource definitions and files, with each pair stored once.
			CreateTable(
				"dbo.DefinitionResourceFiles",
				c => new
					{
						DefinitionId = c.Int(nullable: false),
						FileId = c.Int(nullable: false),
					})
				.PrimaryKey(t => new { t.DefinitionId, t.FileId })
				.ForeignKey("dbo.Files", t => t.FileId)
				.ForeignKey("dbo.DefinitionResources", t => t.DefinitionId)
				.Index(t => t.FileId)
				.Index(t => t.DefinitionId);

			// Kinds are a lookup with unique names. Every resource definition must reference one.
			CreateTable(
				"dbo.Kinds",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 50),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true);

			// Join between resource definitions and links, with each pair stored once.
			CreateTable(
				"dbo.DefinitionResourceLinks",
				c => new
					{
						DefinitionId = c.Int(nullable: false),
						LinkId = c.Int(nullable: false),
					})
				.PrimaryKey(t => new { t.DefinitionId, t.LinkId })
				.ForeignKey("dbo.Links", t => t.LinkId)
				.ForeignKey("dbo.DefinitionResources", t => t.DefinitionId)
				.Index(t => t.LinkId)
				.Index(t => t.DefinitionId);

			// Ordered references for each resource definition, one row per (DefinitionId, Order).
			CreateTable(
				"dbo.DefinitionResourceReferences",
				c => new
					{
						DefinitionId = c.Int(nullable: false),
						Order = c.Int(nullable: false),
						Reference = c.String(nullable: false, maxLength: 1000),
					})
				.PrimaryKey(t => new { t.DefinitionId, t.Order })
				.ForeignKey("dbo.DefinitionResources", t => t.DefinitionId)
				.Index(t => t.DefinitionId);

			// Holds one row per (resource definition, type) pair, each with a required image.
			// ImageId points at dbo.Images, whose Id is also a dbo.Files Id. The file row and then
			// the image row must therefore exist before this row is inserted.
			CreateTable(
				"dbo.DefinitionResourceTypes",
				c => new
					{
						DefinitionId = c.Int(nullable: false),
						TypeId = c.Int(nullable: false),
						ImageId = c.Int(nullable: false),
					})
				.PrimaryKey(t => new { t.DefinitionId, t.TypeId })
				.ForeignKey("dbo.Images", t => t.ImageId)
				.ForeignKey("dbo.DefinitionTypes", t => t.TypeId)
				.ForeignKey("dbo.DefinitionResources", t => t.DefinitionId)
				.Index(t => t.ImageId)
				.Index(t => t.TypeId)
				.Index(t => t.DefinitionId);

			// Product metric names are unique. Description is required and, like Name, limited to
			// 50 characters.
			CreateTable(
				"dbo.ProductMetrics",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 50),
						Description = c.String(nullable: false, maxLength: 50),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true);

			// Holds a single row per (installation, metric) pair, with required totals, an update
			// time and an IpAddress string. Storing a new value for a pair means updating that
			// row, because inserting it again violates the key.
			CreateTable(
				"dbo.ProductInstallationMetrics",
				c => new
					{
						InstallationId = c.Int(nullable: false),
						MetricId = c.Int(nullable: false),
						IsSending = c.Boolean(nullable: false),
						Total = c.Int(nullable: false),
						TotalUpdates = c.Int(nullable: false),
						Updated = c.DateTime(nullable: false),
						IpAddress = c.String(nullable: false, maxLength: 45),
					})
				.PrimaryKey(t => new { t.InstallationId, t.MetricId })
				.ForeignKey("dbo.ProductMetrics", t => t.MetricId)
				.ForeignKey("dbo.ProductInstallations", t => t.InstallationId)
				.Index(t => t.MetricId)
				.Index(t => t.InstallationId);

			// Installations are unique by Name. InstanceId is indexed but not unique, so two rows
			// may carry the same InstanceId under different names. The contact and organization
			// fields are optional. The product fields, OperatingSystem, Database, TotalUpdates,
			// Updated and IpAddress are required.
			CreateTable(
				"dbo.ProductInstallations",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 100),
						ProductName = c.String(nullable: false, maxLength: 50),
						InstanceId = c.String(nullable: false, maxLength: 36),
						ProductVersion = c.String(nullable: false, maxLength: 15),
						IsSending = c.Boolean(nullable: false),
						OperatingSystem = c.String(nullable: false, maxLength: 150),
						Database = c.String(nullable: false, maxLength: 150),
						ContactName = c.String(maxLength: 100),
						ContactEmail = c.String(maxLength: 255),
						ContactPhone = c.String(maxLength: 25),
						OrganizationName = c.String(maxLength: 100),
						OrganizationPostalCode = c.String(maxLength: 10),
						OrganizationSupportedPopulation = c.String(maxLength: 25),
						TotalUpdates = c.Int(nullable: false),
						Updated = c.DateTime(nullable: false),
						IpAddress = c.String(nullable: false, maxLength: 45),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.InstanceId)
				.Index(t => t.Name, unique: true);

			// Each certification belongs to one organization. Besides the unique (OrgId, Name)
			// index, a unique index on Name alone makes names unique across all organizations. A
			// second organization therefore cannot reuse a certification name that is already
			// taken. Several later tables follow this same naming rule.
			CreateTable(
				"dbo.Certifications",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						OrgId = c.Int(nullable: false),
						Name = c.String(nullable: false, maxLength: 50),
						Description = c.String(maxLength: 500),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.Orgs", t => t.OrgId)
				.Index(t => new { t.OrgId, t.Name }, unique: true)
				.Index(t => t.Name, unique: true)
				.Index(t => t.OrgId);

			// Join between certifications and files, with each pair stored once.
			CreateTable(
				"dbo.CertificationFiles",
				c => new
					{
						CertificationId = c.Int(nullable: false),
						FileId = c.Int(nullable: false),
					})
				.PrimaryKey(t => new { t.CertificationId, t.FileId })
				.ForeignKey("dbo.Files", t => t.FileId)
				.ForeignKey("dbo.Certifications", t => t.CertificationId)
				.Index(t => t.FileId)
				.Index(t => t.CertificationId);

			// Join between certifications and links, with each pair stored once.
			CreateTable(
				"dbo.CertificationLinks",
				c => new
					{
						CertificationId = c.Int(nullable: false),
						LinkId = c.Int(nullable: false),
					})
				.PrimaryKey(t => new { t.CertificationId, t.LinkId })
				.ForeignKey("dbo.Links", t => t.LinkId)
				.ForeignKey("dbo.Certifications", t => t.CertificationId)
				.Index(t => t.LinkId)
				.Index(t => t.CertificationId);

			// Organizations are unique by name, up to 50 characters. Eleven tables reference this
			// one: certifications, contacts, contact groups, contracts, custom attributes,
			// locations, manufacturers, owners, resources, user roles and user settings. No
			// foreign key cascades, so an organization cannot be deleted while any of those rows
			// points at it.
			CreateTable(
				"dbo.Orgs",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 50),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true);

			// Each contact belongs to one organization. The unique (OrgId, FirstName, LastName)
			// index blocks two contacts with the same full name in one organization, but the same
			// name may repeat in another organization. Phone numbers live in dbo.ContactPhones.
			CreateTable(
				"dbo.Contacts",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						OrgId = c.Int(nullable: false),
						FirstName = c.String(nullable: false, maxLength: 50),
						LastName = c.String(nullable: false, maxLength: 50),
						Title = c.String(maxLength: 50),
						Affiliation = c.String(maxLength: 50),
						Email = c.String(maxLength: 255),
						Notes = c.String(maxLength: 500),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.Orgs", t => t.OrgId)
				.Index(t => new { t.OrgId, t.FirstName, t.LastName }, unique: true)
				.Index(t => t.OrgId);

			// The (ContactId, TypeId) key allows at most one phone per phone type for each
			// contact. Inserting a second number of the same type fails with a key violation.
			CreateTable(
				"dbo.ContactPhones",
				c => new
					{
						ContactId = c.Int(nullable: false),
						TypeId = c.Int(nullable: false),
						Phone = c.String(nullable: false, maxLength: 25),
					})
				.PrimaryKey(t => new { t.ContactId, t.TypeId })
				.ForeignKey("dbo.PhoneTypes", t => t.TypeId)
				.ForeignKey("dbo.Contacts", t => t.ContactId)
				.Index(t => t.TypeId)
				.Index(t => t.ContactId);

			// Phone types are a lookup with unique names. Only dbo.ContactPhones references this
			// table.
			CreateTable(
				"dbo.PhoneTypes",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 50),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true);

			// Contact groups follow the certification naming rule: unique within an organization
			// and also unique by Name across all organizations.
			CreateTable(
				"dbo.ContactGroups",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						OrgId = c.Int(nullable: false),
						Name = c.String(nullable: false, maxLength: 50),
						Description = c.String(maxLength: 500),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.Orgs", t => t.OrgId)
				.Index(t => new { t.OrgId, t.Name }, unique: true)
				.Index(t => t.Name, unique: true)
				.Index(t => t.OrgId);

			// Many-to-many membership between groups and contacts, with each membership stored
			// once.
			CreateTable(
				"dbo.ContactGroupContacts",
				c => new
					{
						GroupId = c.Int(nullable: false),
						ContactId = c.Int(nullable: false),
					})
				.PrimaryKey(t => new { t.GroupId, t.ContactId })
				.ForeignKey("dbo.Contacts", t => t.ContactId)
				.ForeignKey("dbo.ContactGroups", t => t.GroupId)
				.Index(t => t.ContactId)
				.Index(t => t.GroupId);

			// Contact types are a lookup with unique names. dbo.ResourceContacts and
			// dbo.ResourceContactGroups use them to label each assignment.
			CreateTable(
				"dbo.ContactTypes",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 50),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true);

			// Contracts follow the certification naming rule and have an optional description of
			// up to 500 characters. Cost per day is stored per resource in dbo.ResourceContracts,
			// not here.
			CreateTable(
				"dbo.Contracts",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						OrgId = c.Int(nullable: false),
						Name = c.String(nullable: false, maxLength: 50),
						Description = c.String(maxLength: 500),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.Orgs", t => t.OrgId)
				.Index(t => new { t.OrgId, t.Name }, unique: true)
				.Index(t => t.Name, unique: true)
				.Index(t => t.OrgId);

			// Join between contracts and files, with each pair stored once.
			CreateTable(
				"dbo.ContractFiles",
				c => new
					{
						ContractId = c.Int(nullable: false),
						FileId = c.Int(nullable: false),
					})
				.PrimaryKey(t => new { t.ContractId, t.FileId })
				.ForeignKey("dbo.Files", t => t.FileId)
				.ForeignKey("dbo.Contracts", t => t.ContractId)
				.Index(t => t.FileId)
				.Index(t => t.ContractId);

			// Join between contracts and links, with each pair stored once.
			CreateTable(
				"dbo.ContractLinks",
				c => new
					{
						ContractId = c.Int(nullable: false),
						LinkId = c.Int(nullable: false),
					})
				.PrimaryKey(t => new { t.ContractId, t.LinkId })
				.ForeignKey("dbo.Links", t => t.LinkId)
				.ForeignKey("dbo.Contracts", t => t.ContractId)
				.Index(t => t.LinkId)
				.Index(t => t.ContractId);

			// Custom attributes follow the certification naming rule and store a required
			// ValuesShared flag. Their values live in dbo.CustomAttributeValues.
			CreateTable(
				"dbo.CustomAttributes",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						OrgId = c.Int(nullable: false),
						Name = c.String(nullable: false, maxLength: 50),
						ValuesShared = c.Boolean(nullable: false),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.Orgs", t => t.OrgId)
				.Index(t => new { t.OrgId, t.Name }, unique: true)
				.Index(t => t.Name, unique: true)
				.Index(t => t.OrgId);

			// Each value belongs to one attribute. The (CustomAttributeId, Name) and Name indexes
			// are both non-unique, so one attribute may list the same value name twice. Resources
			// choose values through dbo.ResourceCustomAttributeValues.
			CreateTable(
				"dbo.CustomAttributeValues",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						CustomAttributeId = c.Int(nullable: false),
						Name = c.String(nullable: false, maxLength: 100),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.CustomAttributes", t => t.CustomAttributeId)
				.Index(t => new { t.CustomAttributeId, t.Name })
				.Index(t => t.Name)
				.Index(t => t.CustomAttributeId);

			// Stores named web service settings: a URL of up to 2000 characters, a required API
			// key string of at most 22 characters, a required refresh interval, and two optional
			// last-update times. The three Pending counters are required integers, so a new row
			// must supply them. Name is unique, and no other table references this one.
			CreateTable(
				"dbo.DefinitionConfigs",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 50),
						WebServiceUrl = c.String(nullable: false, maxLength: 2000),
						WebServiceApiKey = c.String(nullable: false, maxLength: 22),
						RefreshInterval = c.Int(nullable: false),
						LastUpdate = c.DateTime(),
						LastHeadersUpdate = c.DateTime(),
						PendingAdds = c.Int(nullable: false),
						PendingUpdates = c.Int(nullable: false),
						PendingObsoletes = c.Int(nullable: false),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true);

			// Locations follow the certification naming rule. Every address part and both
			// coordinates are optional; Latitude and Longitude are doubles. dbo.Resources
			// references this table twice, once as the home location and once as the present
			// location.
			CreateTable(
				"dbo.Locations",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						OrgId = c.Int(nullable: false),
						Name = c.String(nullable: false, maxLength: 50),
						Description = c.String(maxLength: 500),
						Address = c.String(maxLength: 255),
						City = c.String(maxLength: 50),
						County = c.String(maxLength: 50),
						StateOrProvince = c.String(maxLength: 20),
						PostalCode = c.String(maxLength: 10),
						ResponseRegion = c.String(maxLength: 50),
						Latitude = c.Double(),
						Longitude = c.Double(),
						NationalGrid = c.String(maxLength: 30),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.Orgs", t => t.OrgId)
				.Index(t => new { t.OrgId, t.Name }, unique: true)
				.Index(t => t.Name, unique: true)
				.Index(t => t.OrgId);

			// Manufacturers follow the certification naming rule. They are the parent of
			// dbo.ManufacturerModels, and resources may reference them directly.
			CreateTable(
				"dbo.Manufacturers",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						OrgId = c.Int(nullable: false),
						Name = c.String(nullable: false, maxLength: 50),
						Description = c.String(maxLength: 500),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.Orgs", t => t.OrgId)
				.Index(t => new { t.OrgId, t.Name }, unique: true)
				.Index(t => t.Name, unique: true)
				.Index(t => t.OrgId);

			// Each model belongs to one manufacturer. The (ManufacturerId, Name) and Name indexes
			// are not unique, so a manufacturer can list the same model name twice. Length, Width,
			// Height and Weight are optional decimals with precision 18 and scale 2: up to 16
			// digits before the point and 2 after. A value like 1234.56 fits, but a third decimal
			// place cannot be kept.
			CreateTable(
				"dbo.ManufacturerModels",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						ManufacturerId = c.Int(nullable: false),
						Name = c.String(nullable: false, maxLength: 50),
						Description = c.String(maxLength: 500),
						Length = c.Decimal(precision: 18, scale: 2),
						Width = c.Decimal(precision: 18, scale: 2),
						Height = c.Decimal(precision: 18, scale: 2),
						Weight = c.Decimal(precision: 18, scale: 2),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.Manufacturers", t => t.ManufacturerId)
				.Index(t => new { t.ManufacturerId, t.Name })
				.Index(t => t.Name)
				.Index(t => t.ManufacturerId);

			// Owners follow the certification naming rule. Resources reference them through the
			// optional OwnerId.
			CreateTable(
				"dbo.Owners",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						OrgId = c.Int(nullable: false),
						Name = c.String(nullable: false, maxLength: 50),
						Description = c.String(maxLength: 500),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.Orgs", t => t.OrgId)
				.Index(t => new { t.OrgId, t.Name }, unique: true)
				.Index(t => t.Name, unique: true)
				.Index(t => t.OrgId);

			// Each resource belongs to one organization and follows the certification naming rule,
			// so its Name is unique across all organizations. StatusId is the only other required
			// link. Definition, type, owner, manufacturer, model, image and both locations are
			// optional. PresentLocationSameAsHome is a required flag stored next to the optional
			// PresentLocationId, and no constraint ties the two together. ManufacturerId and
			// ModelId are checked as separate foreign keys.
			CreateTable(
				"dbo.Resources",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						OrgId = c.Int(nullable: false),
						Name = c.String(nullable: false, maxLength: 255),
						Alias = c.String(maxLength: 255),
						DefinitionId = c.Int(),
						TypeId = c.Int(),
						HomeLocationId = c.Int(),
						PresentLocationSameAsHome = c.Boolean(nullable: false),
						PresentLocationId = c.Int(),
						OwnerId = c.Int(),
						ManufacturerId = c.Int(),
						ModelId = c.Int(),
						SerialNumber = c.String(maxLength: 50),
						StatusId = c.Int(nullable: false),
						ImageId = c.Int(),
						IsMutualAidReady = c.Boolean(nullable: false),
						MinimumLeadTime = c.Int(),
						MaximumDeploymentTime = c.Int(),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.DefinitionResources", t => t.DefinitionId)
				.ForeignKey("dbo.Locations", t => t.HomeLocationId)
				.ForeignKey("dbo.Images", t => t.ImageId)
				.ForeignKey("dbo.Manufacturers", t => t.ManufacturerId)
				.ForeignKey("dbo.ManufacturerModels", t => t.ModelId)
				.ForeignKey("dbo.Orgs", t => t.OrgId)
				.ForeignKey("dbo.Owners", t => t.OwnerId)
				.ForeignKey("dbo.Locations", t => t.PresentLocationId)
				.ForeignKey("dbo.ResourceStatus", t => t.StatusId)
				.ForeignKey("dbo.DefinitionTypes", t => t.TypeId)
				.Index(t => new { t.OrgId, t.Name }, unique: true)
				.Index(t => t.Name, unique: true)
				.Index(t => t.DefinitionId)
				.Index(t => t.HomeLocationId)
				.Index(t => t.ImageId)
				.Index(t => t.ManufacturerId)
				.Index(t => t.ModelId)
				.Index(t => t.OrgId)
				.Index(t => t.OwnerId)
				.Index(t => t.PresentLocationId)
				.Index(t => t.StatusId)
				.Index(t => t.TypeId);

			// Holds one row per (resource, certification) pair, with an optional number and expiry
			// date. Under this key a resource cannot hold the same certification twice with
			// different numbers.
			CreateTable(
				"dbo.ResourceCertifications",
				c => new
					{
						ResourceId = c.Int(nullable: false),
						CertificationId = c.Int(nullable: false),
						Number = c.String(maxLength: 50),
						Expires = c.DateTime(),
					})
				.PrimaryKey(t => new { t.ResourceId, t.CertificationId })
				.ForeignKey("dbo.Certifications", t => t.CertificationId)
				.ForeignKey("dbo.Resources", t => t.ResourceId)
				.Index(t => t.CertificationId)
				.Index(t => t.ResourceId);

			// The (ResourceId, TypeId) key allows one contact group per contact type for each
			// resource. GroupId is not part of the key.
			CreateTable(
				"dbo.ResourceContactGroups",
				c => new
					{
						ResourceId = c.Int(nullable: false),
						TypeId = c.Int(nullable: false),
						GroupId = c.Int(nullable: false),
					})
				.PrimaryKey(t => new { t.ResourceId, t.TypeId })
				.ForeignKey("dbo.ContactGroups", t => t.GroupId)
				.ForeignKey("dbo.ContactTypes", t => t.TypeId)
				.ForeignKey("dbo.Resources", t => t.ResourceId)
				.Index(t => t.GroupId)
				.Index(t => t.TypeId)
				.Index(t => t.ResourceId);

			// The same rule for single contacts: one contact per contact type for each resource.
			CreateTable(
				"dbo.ResourceContacts",
				c => new
					{
						ResourceId = c.Int(nullable: false),
						TypeId = c.Int(nullable: false),
						ContactId = c.Int(nullable: false),
					})
				.PrimaryKey(t => new { t.ResourceId, t.TypeId })
				.ForeignKey("dbo.Contacts", t => t.ContactId)
				.ForeignKey("dbo.ContactTypes", t => t.TypeId)
				.ForeignKey("dbo.Resources", t => t.ResourceId)
				.Index(t => t.ContactId)
				.Index(t => t.TypeId)
				.Index(t => t.ResourceId);

			// Links resources to contracts, with each pair stored once and an optional CostPerDay
			// stored as a double.
			CreateTable(
				"dbo.ResourceContracts",
				c => new
					{
						ResourceId = c.Int(nullable: false),
						ContractId = c.Int(nullable: false),
						CostPerDay = c.Double(),
					})
				.PrimaryKey(t => new { t.ResourceId, t.ContractId })
				.ForeignKey("dbo.Contracts", t => t.ContractId)
				.ForeignKey("dbo.Resources", t => t.ResourceId)
				.Index(t => t.ContractId)
				.Index(t => t.ResourceId);

			// Join between resources and the attribute values chosen for them, with each pair
			// stored once.
			CreateTable(
				"dbo.ResourceCustomAttributeValues",
				c => new
					{
						ResourceId = c.Int(nullable: false),
						CustomAttributeValueId = c.Int(nullable: false),
					})
				.PrimaryKey(t => new { t.ResourceId, t.CustomAttributeValueId })
				.ForeignKey("dbo.CustomAttributeValues", t => t.CustomAttributeValueId)
				.ForeignKey("dbo.Resources", t => t.ResourceId)
				.Index(t => t.CustomAttributeValueId)
				.Index(t => t.ResourceId);

			// Join between resources and files, with each pair stored once.
			CreateTable(
				"dbo.ResourceFiles",
				c => new
					{
						ResourceId = c.Int(nullable: false),
						FileId = c.Int(nullable: false),
					})
				.PrimaryKey(t => new { t.ResourceId, t.FileId })
				.ForeignKey("dbo.Files", t => t.FileId)
				.ForeignKey("dbo.Resources", t => t.ResourceId)
				.Index(t => t.FileId)
				.Index(t => t.ResourceId);

			// Join between resources and links, with each pair stored once.
			CreateTable(
				"dbo.ResourceLinks",
				c => new
					{
						ResourceId = c.Int(nullable: false),
						LinkId = c.Int(nullable: false),
					})
				.PrimaryKey(t => new { t.ResourceId, t.LinkId })
				.ForeignKey("dbo.Links", t => t.LinkId)
				.ForeignKey("dbo.Resources", t => t.ResourceId)
				.Index(t => t.LinkId)
				.Index(t => t.ResourceId);

			// Resource statuses are a lookup with unique names. Every resource must reference one.
			CreateTable(
				"dbo.ResourceStatus",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 50),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true);

			// Holds one text of up to 4000 characters per (resource, text type) pair.
			CreateTable(
				"dbo.ResourceTexts",
				c => new
					{
						ResourceId = c.Int(nullable: false),
						TypeId = c.Int(nullable: false),
						Text = c.String(nullable: false, maxLength: 4000),
					})
				.PrimaryKey(t => new { t.ResourceId, t.TypeId })
				.ForeignKey("dbo.TextTypes", t => t.TypeId)
				.ForeignKey("dbo.Resources", t => t.ResourceId)
				.Index(t => t.TypeId)
				.Index(t => t.ResourceId);

			// Text types are a lookup with unique names. Only dbo.ResourceTexts references this
			// table.
			CreateTable(
				"dbo.TextTypes",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 50),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true);

			// Reset questions are a lookup with unique names. Users' answers are stored in
			// dbo.UserResetQuestions.
			CreateTable(
				"dbo.ResetQuestions",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 50),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true);

			// Users are unique by Username. First and last names are required, and the contact
			// fields are optional. Passwords, reset answers, roles and settings are stored in
			// separate tables keyed by UserId.
			CreateTable(
				"dbo.Users",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						FirstName = c.String(nullable: false, maxLength: 50),
						LastName = c.String(nullable: false, maxLength: 50),
						Phone = c.String(maxLength: 25),
						Email = c.String(maxLength: 255),
						IpAddress = c.String(maxLength: 45),
						Username = c.String(nullable: false, maxLength: 50),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Username, unique: true);

			// The three-column key lets a user hold several roles in one organization, and roles
			// in several organizations, with each combination stored once.
			CreateTable(
				"dbo.UserOrgRoles",
				c => new
					{
						UserId = c.Int(nullable: false),
						OrgId = c.Int(nullable: false),
						RoleId = c.Int(nullable: false),
					})
				.PrimaryKey(t => new { t.UserId, t.OrgId, t.RoleId })
				.ForeignKey("dbo.Orgs", t => t.OrgId)
				.ForeignKey("dbo.Users", t => t.UserId)
				.ForeignKey("dbo.Roles", t => t.RoleId)
				.Index(t => t.OrgId)
				.Index(t => t.UserId)
				.Index(t => t.RoleId);

			// Password rows have their own generated Id, and the UserId index is not unique, so a
			// user can have any number of them. Created is required and Locked stays NULL until it
			// is set. IsSingleUse and InvalidAttempts are required, so inserts must supply a
			// starting count such as 0.
			CreateTable(
				"dbo.UserPasswords",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						UserId = c.Int(nullable: false),
						Password = c.String(nullable: false, maxLength: 128),
						Created = c.DateTime(nullable: false),
						Locked = c.DateTime(),
						IsSingleUse = c.Boolean(nullable: false),
						InvalidAttempts = c.Int(nullable: false),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.Users", t => t.UserId)
				.Index(t => t.UserId);

			// The (UserId, QuestionId) key lets each user answer a given question at most once.
			// Answer is required and holds up to 150 characters.
			CreateTable(
				"dbo.UserResetQuestions",
				c => new
					{
						UserId = c.Int(nullable: false),
						QuestionId = c.Int(nullable: false),
						Answer = c.String(nullable: false, maxLength: 150),
					})
				.PrimaryKey(t => new { t.UserId, t.QuestionId })
				.ForeignKey("dbo.ResetQuestions", t => t.QuestionId)
				.ForeignKey("dbo.Users", t => t.UserId)
				.Index(t => t.QuestionId)
				.Index(t => t.UserId);

			// Settings rows have a generated Id, and no constraint limits the table to a single
			// row. Three required columns point at dbo.DefinitionStatus rows, so those statuses
			// must exist before a settings row is inserted. The intervals, PageSize and
			// IsUpdateAvailable are also required.
			CreateTable(
				"dbo.SystemSettings",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						MetricsSendInterval = c.Int(nullable: false),
						VersionCheckInterval = c.Int(nullable: false),
						LastVersionCheck = c.DateTime(),
						IsUpdateAvailable = c.Boolean(nullable: false),
						PageSize = c.Int(nullable: false),
						InitialStatusId = c.Int(nullable: false),
						InterimGuidanceStatusId = c.Int(nullable: false),
						ObsoleteStatusId = c.Int(nullable: false),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.DefinitionStatus", t => t.InitialStatusId)
				.ForeignKey("dbo.DefinitionStatus", t => t.InterimGuidanceStatusId)
				.ForeignKey("dbo.DefinitionStatus", t => t.ObsoleteStatusId)
				.Index(t => t.InitialStatusId)
				.Index(t => t.InterimGuidanceStatusId)
				.Index(t => t.ObsoleteStatusId);

			// UserId is both the primary key and a foreign key to dbo.Users, so each user has at
			// most one settings row. OrgId and PageSize are required.
			CreateTable(
				"dbo.UserSettings",
				c => new
					{
						UserId = c.Int(nullable: false),
						PageSize = c.Int(nullable: false),
						OrgId = c.Int(nullable: false),
					})
				.PrimaryKey(t => t.UserId)
				.ForeignKey("dbo.Orgs", t => t.OrgId)
				.ForeignKey("dbo.Users", t => t.UserId)
				.Index(t => t.OrgId)
				.Index(t => t.UserId);

			// Each row stores a named connection profile. The WSDL URL, username, password,
			// position and board name are required; Jurisdiction and Incident are optional. Name
			// is unique, and no other table references this one.
			CreateTable(
				"dbo.WebEocs",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Name = c.String(nullable: false, maxLength: 50),
						Description = c.String(nullable: false, maxLength: 500),
						WsdlUrl = c.String(nullable: false, maxLength: 2000),
						Username = c.String(nullable: false, maxLength: 50),
						Password = c.String(nullable: false, maxLength: 50),
						Position = c.String(nullable: false, maxLength: 50),
						Jurisdiction = c.String(maxLength: 50),
						Incident = c.String(maxLength: 50),
						BoardName = c.String(nullable: false, maxLength: 50),
					})
				.PrimaryKey(t => t.Id)
				.Index(t => t.Name, unique: true);

			//Targets seeding: Target.NoTargetId (1) and Target.AllTargetsId (2), the wildcard of role permissions
			Sql("insert into dbo.Targets (Type, Name) values ('None', 'None')");
			// These two inserts must stay in this order. Identity values are assigned in insert
			// order, so swapping them would swap the Ids of the two rows. Both names are unique,
			// so running these inserts again against the same table fails.
			Sql("insert into dbo.Targets (Type, Name) values ('Object', 'Object')");
		}

		/// <summary>
		/// Reverses Up in three passes: first every foreign key, then the indexes, then the tables.
		/// Because all foreign keys are gone first, no DropTable can be blocked by a reference.
		/// That is why dropping dbo.Orgs before dbo.Certifications below does not fail. The rows
		/// seeded into dbo.Targets are removed along with their table.
		/// </summary>
		public override void Down()
		{
			// Each foreign key is named by dependent table, column and principal table, as in Up.
			// This pass runs roughly from the last tables Up creates back to the first.
			DropForeignKey("dbo.UserSettings", "UserId", "dbo.Users");
			DropForeignKey("dbo.UserSettings", "OrgId", "dbo.Orgs");
			DropForeignKey("dbo.SystemSettings", "ObsoleteStatusId", "dbo.DefinitionStatus");
			DropForeignKey("dbo.SystemSettings", "InterimGuidanceStatusId", "dbo.DefinitionStatus");
			DropForeignKey("dbo.SystemSettings", "InitialStatusId", "dbo.DefinitionStatus");
			DropForeignKey("dbo.UserResetQuestions", "UserId", "dbo.Users");
			DropForeignKey("dbo.UserResetQuestions", "QuestionId", "dbo.ResetQuestions");
			DropForeignKey("dbo.UserPasswords", "UserId", "dbo.Users");
			DropForeignKey("dbo.UserOrgRoles", "RoleId", "dbo.Roles");
			DropForeignKey("dbo.UserOrgRoles", "UserId", "dbo.Users");
			DropForeignKey("dbo.UserOrgRoles", "OrgId", "dbo.Orgs");
			// Foreign keys from dbo.Resources are mixed in with those of its child tables. The
			// order inside this pass does not matter, because dropping one constraint never
			// depends on another.
			DropForeignKey("dbo.Resources", "TypeId", "dbo.DefinitionTypes");
			DropForeignKey("dbo.ResourceTexts", "ResourceId", "dbo.Resources");
			DropForeignKey("dbo.ResourceTexts", "TypeId", "dbo.TextTypes");
			DropForeignKey("dbo.Resources", "StatusId", "dbo.ResourceStatus");
			DropForeignKey("dbo.Resources", "PresentLocationId", "dbo.Locations");
			DropForeignKey("dbo.Resources", "OwnerId", "dbo.Owners");
			DropForeignKey("dbo.Resources", "OrgId", "dbo.Orgs");
			DropForeignKey("dbo.Resources", "ModelId", "dbo.ManufacturerModels");
			DropForeignKey("dbo.Resources", "ManufacturerId", "dbo.Manufacturers");
			DropForeignKey("dbo.ResourceLinks", "ResourceId", "dbo.Resources");
			DropForeignKey("dbo.ResourceLinks", "LinkId", "dbo.Links");
			DropForeignKey("dbo.Resources", "ImageId", "dbo.Images");
			DropForeignKey("dbo.Resources", "HomeLocationId", "dbo.Locations");
			DropForeignKey("dbo.ResourceFiles", "ResourceId", "dbo.Resources");
			DropForeignKey("dbo.ResourceFiles", "FileId", "dbo.Files");
			// The optional link from resources to resource definitions is dropped here, well
			// before either table goes in the last pass.
			DropForeignKey("dbo.Resources", "DefinitionId", "dbo.DefinitionResources");
			DropForeignKey("dbo.ResourceCustomAttributeValues", "ResourceId", "dbo.Resources");
			DropForeignKey("dbo.ResourceCustomAttributeValues", "CustomAttributeValueId", "dbo.CustomAttributeValues");
			DropForeignKey("dbo.ResourceContracts", "ResourceId", "dbo.Resources");
			DropForeignKey("dbo.ResourceContracts", "ContractId", "dbo.Contracts");
			DropForeignKey("dbo.ResourceContacts", "ResourceId", "dbo.Resources");
			DropForeignKey("dbo.ResourceContacts", "TypeId", "dbo.ContactTypes");
			DropForeignKey("dbo.ResourceContacts", "ContactId", "dbo.Contacts");
			DropForeignKey("dbo.ResourceContactGroups", "ResourceId", "dbo.Resources");
			DropForeignKey("dbo.ResourceContactGroups", "TypeId", "dbo.ContactTypes");
			DropForeignKey("dbo.ResourceContactGroups", "GroupId", "dbo.ContactGroups");
			DropForeignKey("dbo.ResourceCertifications", "ResourceId", "dbo.Resources");
			DropForeignKey("dbo.ResourceCertifications", "CertificationId", "dbo.Certifications");
			DropForeignKey("dbo.Owners", "OrgId", "dbo.Orgs");
			DropForeignKey("dbo.Manufacturers", "OrgId", "dbo.Orgs");
			DropForeignKey("dbo.ManufacturerModels", "ManufacturerId", "dbo.Manufacturers");
			DropForeignKey("dbo.Locations", "OrgId", "dbo.Orgs");
			DropForeignKey("dbo.CustomAttributeValues", "CustomAttributeId", "dbo.CustomAttributes");
			DropForeignKey("dbo.CustomAttributes", "OrgId", "dbo.Orgs");
			DropForeignKey("dbo.Contracts", "OrgId", "dbo.Orgs");
			DropForeignKey("dbo.ContractLinks", "ContractId", "dbo.Contracts");
			DropForeignKey("dbo.ContractLinks", "LinkId", "dbo.Links");
			DropForeignKey("dbo.ContractFiles", "ContractId", "dbo.Contracts");
			DropForeignKey("dbo.ContractFiles", "FileId", "dbo.Files");
			DropForeignKey("dbo.ContactGroups", "OrgId", "dbo.Orgs");
			DropForeignKey("dbo.ContactGroupContacts", "GroupId", "dbo.ContactGroups");
			DropForeignKey("dbo.ContactGroupContacts", "ContactId", "dbo.Contacts");
			DropForeignKey("dbo.ContactPhones", "ContactId", "dbo.Contacts");
			DropForeignKey("dbo.ContactPhones", "TypeId", "dbo.PhoneTypes");
			DropForeignKey("dbo.Contacts", "OrgId", "dbo.Orgs");
			DropForeignKey("dbo.Certifications", "OrgId", "dbo.Orgs");
			DropForeignKey("dbo.CertificationLinks", "CertificationId", "dbo.Certifications");
			DropForeignKey("dbo.CertificationLinks", "LinkId", "dbo.Links");
			DropForeignKey("dbo.CertificationFiles", "CertificationId", "dbo.Certifications");
			DropForeignKey("dbo.CertificationFiles", "FileId", "dbo.Files");
			DropForeignKey("dbo.ProductInstallationMetrics", "InstallationId", "dbo.ProductInstallations");
			DropForeignKey("dbo.ProductInstallationMetrics", "MetricId", "dbo.ProductMetrics");
			DropForeignKey("dbo.DefinitionResourceTypes", "DefinitionId", "dbo.DefinitionResources");
			DropForeignKey("dbo.DefinitionResourceTypes", "TypeId", "dbo.DefinitionTypes");
			DropForeignKey("dbo.DefinitionResourceTypes", "ImageId", "dbo.Images");
			DropForeignKey("dbo.DefinitionResources", "StatusId", "dbo.DefinitionStatus");
			DropForeignKey("dbo.DefinitionResourceReferences", "DefinitionId", "dbo.DefinitionResources");
			DropForeignKey("dbo.DefinitionResourceLinks", "DefinitionId", "dbo.DefinitionResources");
			DropForeignKey("dbo.DefinitionResourceLinks", "LinkId", "dbo.Links");
			DropForeignKey("dbo.DefinitionResources", "KindId", "dbo.Kinds");
			DropForeignKey("dbo.DefinitionResourceFiles", "DefinitionId", "dbo.DefinitionResources");
			DropForeignKey("dbo.DefinitionResourceFiles", "FileId", "dbo.Files");
			DropForeignKey("dbo.DefinitionResources", "DisciplineId", "dbo.Disciplines");
			DropForeignKey("dbo.DefinitionResources", "CoreCapabilitySecondaryId", "dbo.CoreCapabilities");
			DropForeignKey("dbo.DefinitionResources", "CoreCapabilityPrimaryId", "dbo.CoreCapabilities");
			DropForeignKey("dbo.DefinitionResourceComments", "DefinitionId", "dbo.DefinitionResources");
			DropForeignKey("dbo.DefinitionResources", "CategoryId", "dbo.CategoryResources");
			DropForeignKey("dbo.DefinitionResourceCapabilityTypes", "TypeId", "dbo.DefinitionTypes");
			DropForeignKey("dbo.DefinitionResourceCapabilityTypes", "CapabilityId", "dbo.DefinitionResourceCapabilities");
			DropForeignKey("dbo.DefinitionResourceCapabilities", "DefinitionId", "dbo.DefinitionResources");
			DropForeignKey("dbo.DefinitionResourceCapabilities", "CapabilityId", "dbo.Capabilities");
			DropForeignKey("dbo.Capabilities", "MetricId", "dbo.Metrics");
			DropForeignKey("dbo.Capabilities", "ComponentId", "dbo.Components");
			DropForeignKey("dbo.DefinitionPositionTypes", "DefinitionId", "dbo.DefinitionPositions");
			DropForeignKey("dbo.DefinitionPositionTypes", "TypeId", "dbo.DefinitionTypes");
			DropForeignKey("dbo.DefinitionPositions", "StatusId", "dbo.DefinitionStatus");
			DropForeignKey("dbo.DefinitionPositionReferences", "DefinitionId", "dbo.DefinitionPositions");
			DropForeignKey("dbo.DefinitionPositionOrderings", "DefinitionId", "dbo.DefinitionPositions");
			DropForeignKey("dbo.DefinitionPositionLinks", "DefinitionId", "dbo.DefinitionPositions");
			DropForeignKey("dbo.DefinitionPositionLinks", "LinkId", "dbo.Links");
			DropForeignKey("dbo.DefinitionPositionFiles", "DefinitionId", "dbo.DefinitionPositions");
			DropForeignKey("dbo.DefinitionPositionFiles", "FileId", "dbo.Files");
			DropForeignKey("dbo.DefinitionPositions", "DisciplineId", "dbo.Disciplines");
			DropForeignKey("dbo.DefinitionPositions", "CoreCapabilitySecondaryId", "dbo.CoreCapabilities");
			DropForeignKey("dbo.DefinitionPositions", "CoreCapabilityPrimaryId", "dbo.CoreCapabilities");
			DropForeignKey("dbo.DefinitionPositionCategoryTypes", "TypeId", "dbo.DefinitionTypes");
			DropForeignKey("dbo.DefinitionPositionCategoryTypes", "CategoryId", "dbo.DefinitionPositionCategories");
			DropForeignKey("dbo.DefinitionPositionCategories", "DefinitionId", "dbo.DefinitionPositions");
			DropForeignKey("dbo.DefinitionPositionCategories", "CategoryId", "dbo.CategoryPositions");
			DropForeignKey("dbo.MissionAreaCoreCapabilities", "MissionAreaId", "dbo.MissionAreas");
			DropForeignKey("dbo.MissionAreaCoreCapabilities", "CoreCapabilityId", "dbo.CoreCapabilities");
			DropForeignKey("dbo.RolePermissions", "TargetId", "dbo.Targets");
			DropForeignKey("dbo.RolePermissions", "RoleId", "dbo.Roles");
			DropForeignKey("dbo.RolePermissions", "OperationId", "dbo.Operations");
			DropForeignKey("dbo.ActionPermissions", "TargetId", "dbo.Targets");
			DropForeignKey("dbo.ActionPermissions", "OperationId", "dbo.Operations");
			// Both the ThumbnailId self-reference and the shared-key link from dbo.Images to
			// dbo.Files are removed here, before either table is dropped.
			DropForeignKey("dbo.Images", "ThumbnailId", "dbo.Images");
			DropForeignKey("dbo.Images", "Id", "dbo.Files");
			DropForeignKey("dbo.Files", "MimeTypeId", "dbo.MimeTypes");
			DropForeignKey("dbo.Logs", "TargetId", "dbo.Targets");
			DropForeignKey("dbo.Logs", "EventId", "dbo.Events");
			DropForeignKey("dbo.Events", "TypeId", "dbo.EventTypes");
			DropForeignKey("dbo.Events", "OperationId", "dbo.Operations");
			// Indexes are named by table and column list. Each column array must keep the order
			// used in Up, because the default index name is built from the columns in that order.
			DropIndex("dbo.WebEocs", new[] {"Name"});
			DropIndex("dbo.UserSettings", new[] {"UserId"});
			DropIndex("dbo.UserSettings", new[] {"OrgId"});
			DropIndex("dbo.SystemSettings", new[] {"ObsoleteStatusId"});
			DropIndex("dbo.SystemSettings", new[] {"InterimGuidanceStatusId"});
			DropIndex("dbo.SystemSettings", new[] {"InitialStatusId"});
			DropIndex("dbo.UserResetQuestions", new[] {"UserId"});
			DropIndex("dbo.UserResetQuestions", new[] {"QuestionId"});
			DropIndex("dbo.UserPasswords", new[] {"UserId"});
			DropIndex("dbo.UserOrgRoles", new[] {"RoleId"});
			DropIndex("dbo.UserOrgRoles", new[] {"UserId"});
			DropIndex("dbo.UserOrgRoles", new[] {"OrgId"});
			DropIndex("dbo.Users", new[] {"Username"});
			DropIndex("dbo.ResetQuestions", new[] {"Name"});
			DropIndex("dbo.ResourceStatus", new[] {"Name"});
			DropIndex("dbo.TextTypes", new[] {"Name"});
			DropIndex("dbo.Resources", new[] {"TypeId"});
			DropIndex("dbo.ResourceTexts", new[] {"ResourceId"});
			DropIndex("dbo.ResourceTexts", new[] {"TypeId"});
			DropIndex("dbo.Resources", new[] {"StatusId"});
			DropIndex("dbo.Resources", new[] {"PresentLocationId"});
			DropIndex("dbo.Resources", new[] {"OwnerId"});
			DropIndex("dbo.Resources", new[] {"OrgId"});
			DropIndex("dbo.Resources", new[] {"ModelId"});
			DropIndex("dbo.Resources", new[] {"ManufacturerId"});
			DropIndex("dbo.ResourceLinks", new[] {"ResourceId"});
			DropIndex("dbo.ResourceLinks", new[] {"LinkId"});
			DropIndex("dbo.Resources", new[] {"ImageId"});
			DropIndex("dbo.Resources", new[] {"HomeLocationId"});
			DropIndex("dbo.ResourceFiles", new[] {"ResourceId"});
			DropIndex("dbo.ResourceFiles", new[] {"FileId"});
			DropIndex("dbo.Resources", new[] {"DefinitionId"});
			DropIndex("dbo.Resources", new[] {"Name"});
			// The composite unique index is listed with OrgId first, matching how Up creates it.
			DropIndex("dbo.Resources", new[] {"OrgId", "Name"});
			DropIndex("dbo.ResourceCustomAttributeValues", new[] {"ResourceId"});
			DropIndex("dbo.ResourceCustomAttributeValues", new[] {"CustomAttributeValueId"});
			DropIndex("dbo.ResourceContracts", new[] {"ResourceId"});
			DropIndex("dbo.ResourceContracts", new[] {"ContractId"});
			DropIndex("dbo.ResourceContacts", new[] {"ResourceId"});
			DropIndex("dbo.ResourceContacts", new[] {"TypeId"});
			DropIndex("dbo.ResourceContacts", new[] {"ContactId"});
			DropIndex("dbo.ResourceContactGroups", new[] {"ResourceId"});
			DropIndex("dbo.ResourceContactGroups", new[] {"TypeId"});
			DropIndex("dbo.ResourceContactGroups", new[] {"GroupId"});
			DropIndex("dbo.ResourceCertifications", new[] {"ResourceId"});
			DropIndex("dbo.ResourceCertifications", new[] {"CertificationId"});
			DropIndex("dbo.Owners", new[] {"OrgId"});
			DropIndex("dbo.Owners", new[] {"Name"});
			DropIndex("dbo.Owners", new[] {"OrgId", "Name"});
			DropIndex("dbo.Manufacturers", new[] {"OrgId"});
			DropIndex("dbo.Manufacturers", new[] {"Name"});
			DropIndex("dbo.Manufacturers", new[] {"OrgId", "Name"});
			DropIndex("dbo.ManufacturerModels", new[] {"ManufacturerId"});
			DropIndex("dbo.ManufacturerModels", new[] {"Name"});
			DropIndex("dbo.ManufacturerModels", new[] {"ManufacturerId", "Name"});
			DropIndex("dbo.Locations", new[] {"OrgId"});
			DropIndex("dbo.Locations", new[] {"Name"});
			DropIndex("dbo.Locations", new[] {"OrgId", "Name"});
			DropIndex("dbo.DefinitionConfigs", new[] {"Name"});
			DropIndex("dbo.CustomAttributeValues", new[] {"CustomAttributeId"});
			DropIndex("dbo.CustomAttributeValues", new[] {"Name"});
			DropIndex("dbo.CustomAttributeValues", new[] {"CustomAttributeId", "Name"});
			DropIndex("dbo.CustomAttributes", new[] {"OrgId"});
			DropIndex("dbo.CustomAttributes", new[] {"Name"});
			DropIndex("dbo.CustomAttributes", new[] {"OrgId", "Name"});
			DropIndex("dbo.Contracts", new[] {"OrgId"});
			DropIndex("dbo.Contracts", new[] {"Name"});
			DropIndex("dbo.Contracts", new[] {"OrgId", "Name"});
			DropIndex("dbo.ContractLinks", new[] {"ContractId"});
			DropIndex("dbo.ContractLinks", new[] {"LinkId"});
			DropIndex("dbo.ContractFiles", new[] {"ContractId"});
			DropIndex("dbo.ContractFiles", new[] {"FileId"});
			DropIndex("dbo.ContactTypes", new[] {"Name"});
			DropIndex("dbo.ContactGroups", new[] {"OrgId"});
			DropIndex("dbo.ContactGroups", new[] {"Name"});
			DropIndex("dbo.ContactGroups", new[] {"OrgId", "Name"});
			DropIndex("dbo.ContactGroupContacts", new[] {"GroupId"});
			DropIndex("dbo.ContactGroupContacts", new[] {"ContactId"});
			DropIndex("dbo.PhoneTypes", new[] {"Name"});
			DropIndex("dbo.ContactPhones", new[] {"ContactId"});
			DropIndex("dbo.ContactPhones", new[] {"TypeId"});
			DropIndex("dbo.Contacts", new[] {"OrgId"});
			// The three-column contact name index is dropped with its columns in their original
			// order.
			DropIndex("dbo.Contacts", new[] {"OrgId", "FirstName", "LastName"});
			DropIndex("dbo.Certifications", new[] {"OrgId"});
			DropIndex("dbo.Certifications", new[] {"Name"});
			DropIndex("dbo.Certifications", new[] {"OrgId", "Name"});
			DropIndex("dbo.CertificationLinks", new[] {"CertificationId"});
			DropIndex("dbo.CertificationLinks", new[] {"LinkId"});
			DropIndex("dbo.CertificationFiles", new[] {"CertificationId"});
			DropIndex("dbo.CertificationFiles", new[] {"FileId"});
			DropIndex("dbo.ProductInstallations", new[] {"Name"});
			DropIndex("dbo.ProductInstallations", new[] {"InstanceId"});
			DropIndex("dbo.Orgs", new[] {"Name"});
			DropIndex("dbo.ProductInstallationMetrics", new[] {"InstallationId"});
			DropIndex("dbo.ProductInstallationMetrics", new[] {"MetricId"});
			DropIndex("dbo.ProductMetrics", new[] {"Name"});
			DropIndex("dbo.Kinds", new[] {"Name"});
			DropIndex("dbo.DefinitionResourceTypes", new[] {"DefinitionId"});
			DropIndex("dbo.DefinitionResourceTypes", new[] {"TypeId"});
			DropIndex("dbo.DefinitionResourceTypes", new[] {"ImageId"});
			DropIndex("dbo.DefinitionResources", new[] {"StatusId"});
			DropIndex("dbo.DefinitionResourceReferences", new[] {"DefinitionId"});
			DropIndex("dbo.DefinitionResourceLinks", new[] {"DefinitionId"});
			DropIndex("dbo.DefinitionResourceLinks", new[] {"LinkId"});
			DropIndex("dbo.DefinitionResources", new[] {"KindId"});
			DropIndex("dbo.DefinitionResourceFiles", new[] {"DefinitionId"});
			DropIndex("dbo.DefinitionResourceFiles", new[] {"FileId"});
			DropIndex("dbo.DefinitionResources", new[] {"DisciplineId"});
			DropIndex("dbo.DefinitionResources", new[] {"CoreCapabilitySecondaryId"});
			DropIndex("dbo.DefinitionResources", new[] {"CoreCapabilityPrimaryId"});
			DropIndex("dbo.DefinitionResourceComments", new[] {"DefinitionId"});
			DropIndex("dbo.DefinitionResources", new[] {"CategoryId"});
			DropIndex("dbo.DefinitionResources", new[] {"Name"});
			// Both publish-scoped unique indexes are removed here, each by its column pair in the
			// original order.
			DropIndex("dbo.DefinitionResources", new[] {"FemaId", "IsPublished"});
			DropIndex("dbo.DefinitionResources", new[] {"Name", "IsPublished"});
			DropIndex("dbo.DefinitionResourceCapabilityTypes", new[] {"TypeId"});
			DropIndex("dbo.DefinitionResourceCapabilityTypes", new[] {"CapabilityId"});
			DropIndex("dbo.DefinitionResourceCapabilityTypes", new[] {"CapabilityId", "TypeId"});
			DropIndex("dbo.DefinitionResourceCapabilities", new[] {"DefinitionId"});
			DropIndex("dbo.DefinitionResourceCapabilities", new[] {"CapabilityId"});
			DropIndex("dbo.DefinitionResourceCapabilities", new[] {"DefinitionId", "CapabilityId"});
			DropIndex("dbo.CategoryResources", new[] {"Name"});
			DropIndex("dbo.Components", new[] {"Name"});
			DropIndex("dbo.Metrics", new[] {"Name"});
			DropIndex("dbo.Capabilities", new[] {"MetricId"});
			DropIndex("dbo.Capabilities", new[] {"ComponentId"});
			// The three-column capability index is dropped with its columns in the order Up gives
			// them.
			DropIndex("dbo.Capabilities", new[] {"ComponentId", "MetricId", "Ability"});
			DropIndex("dbo.DefinitionPositionTypes", new[] {"DefinitionId"});
			DropIndex("dbo.DefinitionPositionTypes", new[] {"TypeId"});
			DropIndex("dbo.DefinitionPositions", new[] {"StatusId"});
			DropIndex("dbo.DefinitionPositionReferences", new[] {"DefinitionId"});
			DropIndex("dbo.DefinitionPositionOrderings", new[] {"DefinitionId"});
			DropIndex("dbo.DefinitionPositionLinks", new[] {"DefinitionId"});
			DropIndex("dbo.DefinitionPositionLinks", new[] {"LinkId"});
			DropIndex("dbo.DefinitionPositionFiles", new[] {"DefinitionId"});
			DropIndex("dbo.DefinitionPositionFiles", new[] {"FileId"});
			DropIndex("dbo.DefinitionPositions", new[] {"DisciplineId"});
			DropIndex("dbo.DefinitionPositions", new[] {"CoreCapabilitySecondaryId"});
			DropIndex("dbo.DefinitionPositions", new[] {"CoreCapabilityPrimaryId"});
			DropIndex("dbo.DefinitionPositions", new[] {"Name"});
			DropIndex("dbo.DefinitionPositions", new[] {"FemaId", "IsPublished"});
			DropIndex("dbo.DefinitionPositions", new[] {"Name", "IsPublished"});
			DropIndex("dbo.DefinitionPositionCategoryTypes", new[] {"TypeId"});
			DropIndex("dbo.DefinitionPositionCategoryTypes", new[] {"CategoryId"});
			DropIndex("dbo.DefinitionPositionCategoryTypes", new[] {"CategoryId", "TypeId"});
			DropIndex("dbo.DefinitionPositionCategories", new[] {"DefinitionId"});
			DropIndex("dbo.DefinitionPositionCategories", new[] {"CategoryId"});
			DropIndex("dbo.DefinitionPositionCategories", new[] {"DefinitionId", "CategoryId"});
			DropIndex("dbo.Disciplines", new[] {"Name"});
			DropIndex("dbo.DefinitionStatus", new[] {"IsPublished"});
			DropIndex("dbo.DefinitionStatus", new[] {"Name"});
			DropIndex("dbo.DefinitionTypes", new[] {"Name"});
			DropIndex("dbo.MissionAreas", new[] {"Name"});
			DropIndex("dbo.MissionAreaCoreCapabilities", new[] {"MissionAreaId"});
			DropIndex("dbo.MissionAreaCoreCapabilities", new[] {"CoreCapabilityId"});
			DropIndex("dbo.CoreCapabilities", new[] {"Name"});
			DropIndex("dbo.RolePermissions", new[] {"TargetId"});
			DropIndex("dbo.RolePermissions", new[] {"RoleId"});
			DropIndex("dbo.RolePermissions", new[] {"OperationId"});
			DropIndex("dbo.Roles", new[] {"Name"});
			DropIndex("dbo.ActionPermissions", new[] {"TargetId"});
			DropIndex("dbo.ActionPermissions", new[] {"OperationId"});
			DropIndex("dbo.Links", new[] {"Name"});
			DropIndex("dbo.Images", new[] {"ThumbnailId"});
			DropIndex("dbo.Images", new[] {"Id"});
			DropIndex("dbo.MimeTypes", new[] {"Name"});
			DropIndex("dbo.Files", new[] {"MimeTypeId"});
			DropIndex("dbo.Files", new[] {"Name"});
			DropIndex("dbo.Targets", new[] {"Name"});
			DropIndex("dbo.Logs", new[] {"TargetId"});
			DropIndex("dbo.Logs", new[] {"EventId"});
			// The composite log index on (TargetId, TargetKeys) is dropped here, alongside the
			// single-column indexes of dbo.Logs.
			DropIndex("dbo.Logs", new[] {"TargetId", "TargetKeys"});
			DropIndex("dbo.EventTypes", new[] {"Name"});
			DropIndex("dbo.Events", new[] {"TypeId"});
			DropIndex("dbo.Events", new[] {"OperationId"});
			DropIndex("dbo.Events", new[] {"Name"});
			DropIndex("dbo.Operations", new[] {"Name"});
			// Tables are dropped last. With every foreign key already gone, any order works here.
			DropTable("dbo.WebEocs");
			DropTable("dbo.UserSettings");
			DropTable("dbo.SystemSettings");
			DropTable("dbo.UserResetQuestions");
			DropTable("dbo.UserPasswords");
			DropTable("dbo.UserOrgRoles");
			DropTable("dbo.Users");
			DropTable("dbo.ResetQuestions");
			DropTable("dbo.TextTypes");
			DropTable("dbo.ResourceTexts");
			DropTable("dbo.ResourceStatus");
			DropTable("dbo.ResourceLinks");
			DropTable("dbo.ResourceFiles");
			DropTable("dbo.ResourceCustomAttributeValues");
			DropTable("dbo.ResourceContracts");
			DropTable("dbo.ResourceContacts");
			DropTable("dbo.ResourceContactGroups");
			DropTable("dbo.ResourceCertifications");
			// dbo.Resources is dropped after its join tables in this list, although the earlier
			// passes have already removed the constraints that would otherwise require that order.
			DropTable("dbo.Resources");
			DropTable("dbo.Owners");
			DropTable("dbo.ManufacturerModels");
			DropTable("dbo.Manufacturers");
			DropTable("dbo.Locations");
			DropTable("dbo.DefinitionConfigs");
			DropTable("dbo.CustomAttributeValues");
			DropTable("dbo.CustomAttributes");
			DropTable("dbo.ContractLinks");
			DropTable("dbo.ContractFiles");
			DropTable("dbo.Contracts");
			DropTable("dbo.ContactTypes");
			DropTable("dbo.ContactGroupContacts");
			DropTable("dbo.ContactGroups");
			DropTable("dbo.PhoneTypes");
			DropTable("dbo.ContactPhones");
			DropTable("dbo.Contacts");
			// dbo.Orgs is dropped while tables such as dbo.Certifications still exist. This works
			// only because the first pass removed their foreign keys to it.
			DropTable("dbo.Orgs");
			DropTable("dbo.CertificationLinks");
			DropTable("dbo.CertificationFiles");
			DropTable("dbo.Certifications");
			DropTable("dbo.ProductInstallations");
			DropTable("dbo.ProductInstallationMetrics");
			DropTable("dbo.ProductMetrics");
			DropTable("dbo.DefinitionResourceTypes");
			DropTable("dbo.DefinitionResourceReferences");
			DropTable("dbo.DefinitionResourceLinks");
			DropTable("dbo.Kinds");
			DropTable("dbo.DefinitionResourceFiles");
			DropTable("dbo.DefinitionResourceComments");
			DropTable("dbo.DefinitionResourceCapabilityTypes");
			DropTable("dbo.DefinitionResourceCapabilities");
			DropTable("dbo.DefinitionResources");
			DropTable("dbo.CategoryResources");
			DropTable("dbo.Metrics");
			DropTable("dbo.Components");
			DropTable("dbo.Capabilities");
			DropTable("dbo.DefinitionPositionTypes");
			DropTable("dbo.DefinitionPositionReferences");
			DropTable("dbo.DefinitionPositionOrderings");
			DropTable("dbo.DefinitionPositionLinks");
			DropTable("dbo.DefinitionPositionFiles");
			DropTable("dbo.DefinitionPositionCategoryTypes");
			DropTable("dbo.CategoryPositions");
			DropTable("dbo.DefinitionPositionCategories");
			DropTable("dbo.DefinitionPositions");
			DropTable("dbo.Disciplines");
			DropTable("dbo.DefinitionTypes");
			DropTable("dbo.DefinitionStatus");
			DropTable("dbo.MissionAreas");
			DropTable("dbo.MissionAreaCoreCapabilities");
			DropTable("dbo.CoreCapabilities");
			DropTable("dbo.RolePermissions");
			DropTable("dbo.Roles");
			DropTable("dbo.ActionPermissions");
			DropTable("dbo.Links");
			// dbo.Images goes before dbo.Files here. The shared-key constraint between them was
			// already dropped in the first pass.
			DropTable("dbo.Images");
			DropTable("dbo.MimeTypes");
			DropTable("dbo.Files");
			// Dropping dbo.Targets also discards the two rows seeded at the end of Up.
			DropTable("dbo.Targets");
			DropTable("dbo.Logs");
			DropTable("dbo.EventTypes");
			DropTable("dbo.Operations");
			// dbo.Events is dropped last although Up creates it first. Down has no Sql step, so
			// the table drops undo everything Up does.
			DropTable("dbo.Events");
		}
	}
}

/*
 * Moves the database schema forward one step using Entity Framework code-based migrations, and
 * back again. Up renames the resource status table to AssetStatus and replaces the TextTypes and
 * UserTypes lookup tables with plain Type columns. It also gives ResourceCertifications a single
 * identity key and creates the Personnel and Training tables with their link tables. It then
 * adjusts dbo.Targets rows and removes the log and permission rows tied to the target types it
 * drops. Down undoes these steps in dependency order: it recreates and reseeds the lookup tables,
 * removes foreign keys and indexes before dropping tables, restores the composite key and old
 * foreign keys, reverts the Targets rows and sets a DataMigrationVersion setting. The generated
 * half of this partial class supplies the migration id and target model through
 * IMigrationMetadata.
 */
namespace Iris.Core.Infrastructure.Migration
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Migration4 : DbMigration
    {
        /// <summary>
        /// The rename to AssetStatus comes first because the Personnel foreign key on StatusId
        /// created below references dbo.AssetStatus. The foreign keys into TextTypes and UserTypes
        /// are dropped here, well before those tables are dropped near the end, since a table
        /// cannot be dropped while a foreign key still references it. The composite primary key on
        /// ResourceCertifications is also removed early so that the identity Id column added later
        /// can become the key.
        /// </summary>
        public override void Up()
        {
            //rename ResourceStatus -> AssetStatus
            RenameTable("dbo.ResourceStatus", "AssetStatus");

            //drop the ResourceTexts -> TextTypes foreign key
            DropForeignKey("dbo.ResourceTexts", "TypeId", "dbo.TextTypes");

            //drop the Users -> UserTypes foreign key
            DropForeignKey("dbo.Users", "TypeId", "dbo.UserTypes");

            //drop the pk_fs_ResourceCertifications
            DropPrimaryKey("dbo.ResourceCertifications");
            
            //add PersonTrainingFiles
            CreateTable(
                "dbo.PersonTrainingFiles",
                c => new
                    {
                        PersonTrainingId = c.Int(nullable: false),
                        FileId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.PersonTrainingId, t.FileId })
                .ForeignKey("dbo.Files", t => t.FileId)
                .ForeignKey("dbo.PersonTraining", t => t.PersonTrainingId)
                .Index(t => t.PersonTrainingId)
                .Index(t => t.FileId);

            // The unique IX_ParentId_TrainingId index on (PersonId, TrainingId) lets a person hold
            // a given training only once; a second row for the same pair is rejected. Id is a
            // separate identity key, so PersonTrainingFiles can link files to one training record
            // through a single column. ExpirationDate may be null, while AchievedDate is a
            // required int.
            CreateTable(
                "dbo.PersonTraining",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        PersonId = c.Int(nullable: false),
                        TrainingId = c.Int(nullable: false),
                        AchievedDate = c.Int(nullable: false),
                        ReferenceCode = c.String(maxLength: 50),
                        ExpirationDate = c.DateTime(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Personnel", t => t.PersonId)
                .ForeignKey("dbo.Training", t => t.TrainingId)
                .Index(t => new { t.PersonId, t.TrainingId }, name: "IX_ParentId_TrainingId", unique: true)
                .Index(t => t.TrainingId);
            
            // StatusId is the only required reference to another table and points to the renamed
            // AssetStatus. Contacts is referenced twice, through ContactId and SupervisorId, and
            // Locations twice, through HomeLocationId and PresentLocationId. AssetPhaseId, UnitId,
            // ArchivedStatusId, PositionId and UnitMemberType get no foreign key or index here, so
            // the database does not check their values against any table.
            CreateTable(
                "dbo.Personnel",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        OrgId = c.Int(nullable: false),
                        Name = c.String(nullable: false, maxLength: 100),
                        AccessCardId = c.Int(nullable: false),
                        ContactId = c.Int(),
                        HomeLocationId = c.Int(),
                        ImageId = c.Int(),
                        PresentLocationId = c.Int(),
                        StatusId = c.Int(nullable: false),
                        SupervisorId = c.Int(),
                        IsRestricted = c.Boolean(nullable: false),
                        AssetPhaseId = c.Int(),
                        UnitId = c.Int(nullable: false),
                        ArchivedStatusId = c.Int(),
                        IsArchived = c.Boolean(nullable: false),
                        PositionId = c.Int(),
                        UnitMemberType = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Contacts", t => t.ContactId)
                .ForeignKey("dbo.Locations", t => t.HomeLocationId)
                .ForeignKey("dbo.Images", t => t.ImageId)
                .ForeignKey("dbo.Orgs", t => t.OrgId)
                .ForeignKey("dbo.Locations", t => t.PresentLocationId)
                .ForeignKey("dbo.AssetStatus", t => t.StatusId)
                .ForeignKey("dbo.Contacts", t => t.SupervisorId)
                .Index(t => t.OrgId)
                .Index(t => new { t.OrgId, t.Name })
                .Index(t => t.ContactId)
                .Index(t => t.HomeLocationId)
                .Index(t => t.SupervisorId)
                .Index(t => t.PresentLocationId)
                .Index(t => t.StatusId)
                .Index(t => t.ImageId);
            
            // The composite key (PersonId, ContractId) allows one row per person and contract.
            // Value is optional and holds 18 digits with 2 after the point, so the largest value
            // is 9999999999999999.99.
            CreateTable(
                "dbo.PersonContracts",
                c => new
                    {
                        PersonId = c.Int(nullable: false),
                        ContractId = c.Int(nullable: false),
                        Value = c.Decimal(precision: 18, scale: 2),
                    })
                .PrimaryKey(t => new { t.PersonId, t.ContractId })
                .ForeignKey("dbo.Contracts", t => t.ContractId)
                .ForeignKey("dbo.Personnel", t => t.PersonId)
                .Index(t => t.PersonId)
                .Index(t => t.ContractId);
            
            // A pure link table: its key is the pair of foreign keys, so linking the same person
            // to the same custom attribute value twice fails.
            CreateTable(
                "dbo.PersonCustomAttributeValues",
                c => new
                    {
                        PersonId = c.Int(nullable: false),
                        CustomAttributeValueId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.PersonId, t.CustomAttributeValueId })
                .ForeignKey("dbo.CustomAttributeValues", t => t.CustomAttributeValueId)
                .ForeignKey("dbo.Personnel", t => t.PersonId)
                .Index(t => t.PersonId)
                .Index(t => t.CustomAttributeValueId);
            
            // A link table between people and files; the composite key blocks duplicate pairs, and
            // each side has its own index for lookups from either direction.
            CreateTable(
                "dbo.PersonFiles",
                c => new
                    {
                        PersonId = c.Int(nullable: false),
                        FileId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.PersonId, t.FileId })
                .ForeignKey("dbo.Files", t => t.FileId)
                .ForeignKey("dbo.Personnel", t => t.PersonId)
                .Index(t => t.PersonId)
                .Index(t => t.FileId);
            
            // Links people to entries in dbo.Links in the same way, one row per person and link.
            CreateTable(
                "dbo.PersonLinks",
                c => new
                    {
                        PersonId = c.Int(nullable: false),
                        LinkId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.PersonId, t.LinkId })
                .ForeignKey("dbo.Links", t => t.LinkId)
                .ForeignKey("dbo.Personnel", t => t.PersonId)
                .Index(t => t.PersonId)
                .Index(t => t.LinkId);
            
            // The key (PersonId, DefinitionId) means a person holds each position definition at
            // most once. TypeId is required and references DefinitionTypes. FileId and IsActive
            // may be null, so a position can exist without an attached file or an active flag.
            CreateTable(
                "dbo.PersonPositions",
                c => new
                    {
                        PersonId = c.Int(nullable: false),
                        DefinitionId = c.Int(nullable: false),
                        FileId = c.Int(),
                        TypeId = c.Int(nullable: false),
                        IsActive = c.Boolean(),
                    })
                .PrimaryKey(t => new { t.PersonId, t.DefinitionId })
                .ForeignKey("dbo.Files", t => t.FileId)
                .ForeignKey("dbo.DefinitionPositions", t => t.DefinitionId)
                .ForeignKey("dbo.Personnel", t => t.PersonId)
                .ForeignKey("dbo.DefinitionTypes", t => t.TypeId)
                .Index(t => t.PersonId)
                .Index(t => t.DefinitionId)
                .Index(t => t.TypeId)
                .Index(t => t.FileId);
            
            // Type is a plain int in the key with no foreign key, in line with the lookup tables
            // being removed in this migration, so there is one text per person per Type value.
            // Value is required and limited to 4000 characters.
            CreateTable(
                "dbo.PersonTexts",
                c => new
                    {
                        PersonId = c.Int(nullable: false),
                        Type = c.Int(nullable: false),
                        Value = c.String(nullable: false, maxLength: 4000),
                    })
                .PrimaryKey(t => new { t.PersonId, t.Type })
                .ForeignKey("dbo.Personnel", t => t.PersonId)
                .Index(t => t.PersonId);
            
            // IX_Unique_OrgId_Type_Name makes the triple (OrgId, Type, Name) unique, so two
            // trainings in the same organisation may share a Name only if their Type differs.
            // RefreshAllowance is optional, with 2 decimal places.
            CreateTable(
                "dbo.Training",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        OrgId = c.Int(nullable: false),
                        Type = c.String(nullable: false, maxLength: 50),
                        Name = c.String(nullable: false, maxLength: 500),
                        RefreshAllowance = c.Decimal(precision: 18, scale: 2),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Orgs", t => t.OrgId)
                .Index(t => t.OrgId)
                .Index(t => new { t.OrgId, t.Type, t.Name }, name: "IX_Unique_OrgId_Type_Name", unique: true);
            
            // Links trainings to files, one row per training and file pair.
            CreateTable(
                "dbo.TrainingFiles",
                c => new
                    {
                        TrainingId = c.Int(nullable: false),
                        FileId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.TrainingId, t.FileId })
                .ForeignKey("dbo.Files", t => t.FileId)
                .ForeignKey("dbo.Training", t => t.TrainingId)
                .Index(t => t.TrainingId)
                .Index(t => t.FileId);
            
            // Links trainings to entries in dbo.Links, one row per training and link pair.
            CreateTable(
                "dbo.TrainingLinks",
                c => new
                    {
                        TrainingId = c.Int(nullable: false),
                        LinkId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.TrainingId, t.LinkId })
                .ForeignKey("dbo.Links", t => t.LinkId)
                .ForeignKey("dbo.Training", t => t.TrainingId)
                .Index(t => t.TrainingId)
                .Index(t => t.LinkId);
            
            
            // Certification files are keyed by the single ResourceCertificationId column, which
            // references ResourceCertifications through the identity Id column and primary key
            // that the steps below add, not through the old composite key.
            CreateTable(
                "dbo.ResourceCertificationFiles",
                c => new
                    {
                        ResourceCertificationId = c.Int(nullable: false),
                        FileId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.ResourceCertificationId, t.FileId })
                .ForeignKey("dbo.Files", t => t.FileId)
                .ForeignKey("dbo.ResourceCertifications", t => t.ResourceCertificationId)
                .Index(t => t.ResourceCertificationId)
                .Index(t => t.FileId);

            // Adds a required Name of at most 50 characters to DefinitionConfigs. The column it
            // replaces, WebServiceUrl, is dropped a few lines further down.
            AddColumn("dbo.DefinitionConfigs", "Name", c => c.String(nullable: false, maxLength: 50));
            // SQL Server numbers existing rows as it adds an identity column, so every
            // certification already in the table gets a distinct Id. That lets the next step make
            // Id the primary key even though the table holds data.
            AddColumn("dbo.ResourceCertifications", "Id", c => c.Int(nullable: false, identity: true));
            // This single-column key replaces the composite key dropped at the start of Up; Down
            // restores the old (ResourceId, CertificationId) key.
            AddPrimaryKey("dbo.ResourceCertifications", "Id");
            //drop column DefinitionConfigs.WebServiceUrl
            DropColumn("dbo.DefinitionConfigs", "WebServiceUrl");

            //rename column ResourceTexts.TypeId -> ResourceTexts.Type
            RenameColumn("dbo.ResourceTexts", "TypeId", "Type");
            // The renames keep the stored values, so the former lookup ids stay in Users.Type and
            // ResourceTexts.Type as plain numbers. Their foreign keys were dropped at the start of
            // Up.
            RenameColumn("dbo.Users", "TypeId", "Type");

            //drop tables TextTypes and UserTypes
            DropTable("dbo.TextTypes");
            // Both drops succeed only because the ResourceTexts and Users foreign keys into these
            // tables were dropped at the start of Up.
            DropTable("dbo.UserTypes");

            //Targets seeding
            Sql("insert into dbo.Targets (Type, Name) values ('Person', 'Person')");
            // Registers Person and Training as new target types in dbo.Targets, whose Id the Logs,
            // ActionPermissions and RolePermissions rows reference through TargetId.
            Sql("insert into dbo.Targets (Type, Name) values ('Training', 'Training')");

            //ResourceStatus
            Sql("update dbo.Targets set Type = 'AssetStatus', Name = 'Asset Status' where Type = 'ResourceStatus'");

            //Text Types and User Types
            Sql("delete dbo.Logs where TargetId in (select Id from dbo.Targets where Type in ('TextType', 'UserType'))"); //delete related log action
            // Removes the ActionPermissions rows tied to the TextType and UserType targets, found
            // through the same Targets subquery as the Logs delete above.
            Sql("delete dbo.ActionPermissions where TargetId in (select Id from dbo.Targets where Type in ('TextType', 'UserType'))"); //delete related controlpanel action
            // Removes the role permission rows for those targets in the same way, still before the
            // Targets rows themselves are deleted.
            Sql("delete dbo.RolePermissions where TargetId in (select Id from dbo.Targets where Type in ('TextType', 'UserType'))"); //delete related role permissions option
            // Runs last of the four deletes because the three subqueries above find their rows
            // through these Targets entries; once these rows are gone, the matching Logs and
            // permission rows could no longer be found.
            Sql("delete dbo.Targets where Type in ('TextType', 'UserType')");

        }
        
        /// <summary>
        /// Recreates and reseeds the lookup tables first so the foreign keys restored near the end
        /// have rows to point at. It then drops every foreign key and index on the new tables
        /// before dropping the tables, and drops the identity key before its column. Data held in
        /// the new Personnel and Training tables and in the dropped columns is not kept.
        /// </summary>
        public override void Down()
        {
            CreateTable(
                "dbo.UserTypes",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false, maxLength: 50),
                    })
                .PrimaryKey(t => t.Id);

            // In the new empty table the identity column numbers rows in insert order, so Standard
            // and API get consecutive ids. The existing Users.TypeId values must match these ids,
            // or restoring the Users foreign key below fails.
            Sql("insert into dbo.UserTypes (Name) values ('Standard')");
            // The insert order here decides which id API receives, so it must stay after Standard.
            Sql("insert into dbo.UserTypes (Name) values ('API')");
            
            CreateTable(
                "dbo.TextTypes",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false, maxLength: 50),
                    })
                .PrimaryKey(t => t.Id);

            // The six text types are inserted in a fixed order, and each gets the next identity
            // id. The ResourceTexts.TypeId values must match these ids for the ResourceTexts
            // foreign key restored below to be added.
            Sql("insert into dbo.TextTypes (Name) values ('Notes')");
            Sql("insert into dbo.TextTypes (Name) values ('Restrictions')");
            Sql("insert into dbo.TextTypes (Name) values ('Request Instructions')");
            Sql("insert into dbo.TextTypes (Name) values ('Release/Return Instructions')");
            Sql("insert into dbo.TextTypes (Name) values ('Sustainability Instructions')");
            Sql("insert into dbo.TextTypes (Name) values ('Reimbursement Instructions')");

            // Re-adds WebServiceUrl as a required column of up to 2000 characters; the values it
            // held before Up dropped it are not brought back.
            AddColumn("dbo.DefinitionConfigs", "WebServiceUrl", c => c.String(nullable: false, maxLength: 2000));
            // The column names go back to TypeId here, because the foreign keys restored later
            // name TypeId.
            RenameColumn("dbo.ResourceTexts", "Type", "TypeId");
            RenameColumn("dbo.Users", "Type", "TypeId");

            // Every foreign key on the new tables, including the ones into Files, Links, Contacts,
            // Locations and AssetStatus, is dropped before any table is dropped. Dropping
            // ResourceCertificationFiles' key into ResourceCertifications here also frees the Id
            // key for removal further down.
            DropForeignKey("dbo.ResourceCertificationFiles", "ResourceCertificationId", "dbo.ResourceCertifications");
            DropForeignKey("dbo.ResourceCertificationFiles", "FileId", "dbo.Files");
            DropForeignKey("dbo.PersonTraining", "TrainingId", "dbo.Training");
            DropForeignKey("dbo.Training", "OrgId", "dbo.Orgs");
            DropForeignKey("dbo.TrainingLinks", "TrainingId", "dbo.Training");
            DropForeignKey("dbo.TrainingLinks", "LinkId", "dbo.Links");
            DropForeignKey("dbo.TrainingFiles", "TrainingId", "dbo.Training");
            DropForeignKey("dbo.TrainingFiles", "FileId", "dbo.Files");
            DropForeignKey("dbo.PersonTraining", "PersonId", "dbo.Personnel");
            DropForeignKey("dbo.PersonTexts", "PersonId", "dbo.Personnel");
            DropForeignKey("dbo.Personnel", "SupervisorId", "dbo.Contacts");
            DropForeignKey("dbo.Personnel", "StatusId", "dbo.AssetStatus");
            DropForeignKey("dbo.Personnel", "PresentLocationId", "dbo.Locations");
            DropForeignKey("dbo.PersonPositions", "TypeId", "dbo.DefinitionTypes");
            DropForeignKey("dbo.PersonPositions", "PersonId", "dbo.Personnel");
            DropForeignKey("dbo.PersonPositions", "DefinitionId", "dbo.DefinitionPositions");
            DropForeignKey("dbo.PersonPositions", "FileId", "dbo.Files");
            DropForeignKey("dbo.Personnel", "OrgId", "dbo.Orgs");
            DropForeignKey("dbo.PersonLinks", "PersonId", "dbo.Personnel");
            DropForeignKey("dbo.PersonLinks", "LinkId", "dbo.Links");
            DropForeignKey("dbo.Personnel", "ImageId", "dbo.Images");
            DropForeignKey("dbo.Personnel", "HomeLocationId", "dbo.Locations");
            DropForeignKey("dbo.PersonFiles", "PersonId", "dbo.Personnel");
            DropForeignKey("dbo.PersonFiles", "FileId", "dbo.Files");
            DropForeignKey("dbo.PersonCustomAttributeValues", "PersonId", "dbo.Personnel");
            DropForeignKey("dbo.PersonCustomAttributeValues", "CustomAttributeValueId", "dbo.CustomAttributeValues");
            DropForeignKey("dbo.PersonContracts", "PersonId", "dbo.Personnel");
            DropForeignKey("dbo.PersonContracts", "ContractId", "dbo.Contracts");
            DropForeignKey("dbo.Personnel", "ContactId", "dbo.Contacts");
            DropForeignKey("dbo.PersonTrainingFiles", "PersonTrainingId", "dbo.PersonTraining");
            DropForeignKey("dbo.PersonTrainingFiles", "FileId", "dbo.Files");
            // The indexes are dropped after their foreign keys; most are named by their column
            // lists, as they were created without explicit names.
            DropIndex("dbo.ResourceCertificationFiles", new[] { "FileId" });
            DropIndex("dbo.ResourceCertificationFiles", new[] { "ResourceCertificationId" });
            DropIndex("dbo.TrainingLinks", new[] { "LinkId" });
            DropIndex("dbo.TrainingLinks", new[] { "TrainingId" });
            DropIndex("dbo.TrainingFiles", new[] { "FileId" });
            DropIndex("dbo.TrainingFiles", new[] { "TrainingId" });
            // This unique index was created with an explicit name, so it is dropped by that name
            // rather than by its columns.
            DropIndex("dbo.Training", "IX_Unique_OrgId_Type_Name");
            DropIndex("dbo.Training", new[] { "OrgId" });
            DropIndex("dbo.PersonTexts", new[] { "PersonId" });
            DropIndex("dbo.PersonPositions", new[] { "FileId" });
            DropIndex("dbo.PersonPositions", new[] { "TypeId" });
            DropIndex("dbo.PersonPositions", new[] { "DefinitionId" });
            DropIndex("dbo.PersonPositions", new[] { "PersonId" });
            DropIndex("dbo.PersonLinks", new[] { "LinkId" });
            DropIndex("dbo.PersonLinks", new[] { "PersonId" });
            DropIndex("dbo.PersonFiles", new[] { "FileId" });
            DropIndex("dbo.PersonFiles", new[] { "PersonId" });
            DropIndex("dbo.PersonCustomAttributeValues", new[] { "CustomAttributeValueId" });
            DropIndex("dbo.PersonCustomAttributeValues", new[] { "PersonId" });
            DropIndex("dbo.PersonContracts", new[] { "ContractId" });
            DropIndex("dbo.PersonContracts", new[] { "PersonId" });
            DropIndex("dbo.Personnel", new[] { "ImageId" });
            DropIndex("dbo.Personnel", new[] { "StatusId" });
            DropIndex("dbo.Personnel", new[] { "PresentLocationId" });
            DropIndex("dbo.Personnel", new[] { "HomeLocationId" });
            DropIndex("dbo.Personnel", new[] { "SupervisorId" });
            DropIndex("dbo.Personnel", new[] { "ContactId" });
            DropIndex("dbo.Personnel", new[] { "OrgId", "Name" });
            DropIndex("dbo.Personnel", new[] { "OrgId" });
            DropIndex("dbo.PersonTraining", new[] { "TrainingId" });
            // Dropped by name for the same reason as IX_Unique_OrgId_Type_Name above.
            DropIndex("dbo.PersonTraining", "IX_ParentId_TrainingId");
            DropIndex("dbo.PersonTrainingFiles", new[] { "FileId" });
            DropIndex("dbo.PersonTrainingFiles", new[] { "PersonTrainingId" });
            
            //drop the pk_fs_ResourceCertifications
            DropPrimaryKey("dbo.ResourceCertifications");
            // Id can only be dropped after the primary key built on it has been removed by the
            // line above.
            DropColumn("dbo.ResourceCertifications", "Id");
            // Removes the Name column that Up added, along with its values.
            DropColumn("dbo.DefinitionConfigs", "Name");

            // Dropping these tables is possible only because every foreign key that pointed into
            // them was dropped above.
            DropTable("dbo.ResourceCertificationFiles");
            DropTable("dbo.TrainingLinks");
            DropTable("dbo.TrainingFiles");
            DropTable("dbo.Training");
            DropTable("dbo.PersonTexts");
            DropTable("dbo.PersonPositions");
            DropTable("dbo.PersonLinks");
            DropTable("dbo.PersonFiles");
            DropTable("dbo.PersonCustomAttributeValues");
            DropTable("dbo.PersonContracts");
            DropTable("dbo.Personnel");
            DropTable("dbo.PersonTraining");
            DropTable("dbo.PersonTrainingFiles");
            
            //restore the pk_fs_ResourceCertifications
            AddPrimaryKey("dbo.ResourceCertifications", new[] { "ResourceId", "CertificationId" });

            //restore the Users -> UserTypes foreign key
            AddForeignKey("dbo.Users", "TypeId", "dbo.UserTypes", "Id");

            //restore the ResourceTexts -> TextTypes foreign key
            AddForeignKey("dbo.ResourceTexts", "TypeId", "dbo.TextTypes", "Id");

            //rename AssetStatus -> ResourceStatus
            RenameTable("dbo.AssetStatus", "ResourceStatus");

            //Targets seeding
            Sql("insert into dbo.Targets (Type, Name) values ('TextType', 'Text Type')");
            // The restored TextType and UserType target rows get new ids, so the Logs and
            // permission rows that Up deleted stay gone.
            Sql("insert into dbo.Targets (Type, Name) values ('UserType', 'User Type')");

            //ResourceStatus
            Sql("update dbo.Targets set Type = 'ResourceStatus', Name = 'Resource Status' where Type = 'AssetStatus'");

            //Other Types
            Sql("delete dbo.Logs where TargetId in (select Id from dbo.Targets where Type in ('Person', 'Training'))"); //delete related log action
            // Removes the ActionPermissions rows for the Person and Training targets through the
            // same Targets subquery as the Logs delete above.
            Sql("delete dbo.ActionPermissions where TargetId in (select Id from dbo.Targets where Type in ('Person', 'Training'))"); //delete related controlpanel action
            // Removes the related RolePermissions rows, still before the Targets rows themselves
            // go.
            Sql("delete dbo.RolePermissions where TargetId in (select Id from dbo.Targets where Type in ('Person', 'Training'))"); //delete related role permissions option
            // As in Up, this delete runs last because the three subqueries above locate their rows
            // through these Targets entries.
            Sql("delete dbo.Targets where Type in ('Person', 'Training')");

            // Sets the DataMigrationVersion setting to 3; Up in this class writes no value to it.
            Sql("update [dbo].[SystemSettings] set [Value] = 3 where [Name] = 'DataMigrationVersion'");
        }
    }
}

/*
 * Entity Framework 6 migration that reshapes the scheduled task, API user, personnel, training and
 * WebEOC tables. Up changes one table group at a time; Down walks the same groups in reverse order
 * and turns each change back. The Id, Source and Target members let the migration runner order
 * this step and record it in its history. Columns that Up drops lose their data, so running Down
 * recreates them empty or with default values.
 */
namespace Iris.Core.Infrastructure.Migration
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;

    /// <summary>
    /// Brings the schema Migration1-5 leave to the current model (ScheduledTask, Person, Training, WebEOC queue and
    /// instance API user columns).
    /// </summary>
    public sealed class Migration6 : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// The runner sorts migrations by this string, so its timestamp prefix sets where this step
        /// runs. It must stay equal to the file's migration name.
        /// </summary>
        string IMigrationMetadata.Id
        {
            get { return "202612101818320_Migration6"; }
        }

        string IMigrationMetadata.Source
        {
            // No source model is supplied, so nothing here describes the schema before Up.
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            // The runner stores this model as the state after Up and compares it with the current
            // model to find pending changes.
            get { return DatabaseMigrationConfiguration.Target; }
        }

        public override void Up()
        {
            // A rename keeps existing interval values, where a drop and add would lose them.
            RenameColumn("dbo.ScheduledTasks", "Interval", "RecurInterval");
            AddColumn("dbo.ScheduledTasks", "Parameters", c => c.String(maxLength: 100));
            DropColumn("dbo.ScheduledTasks", "LogMessage");

            // The new credential columns are non-nullable and replace the name columns, whose data
            // is discarded.
            AddColumn("dbo.InstanceApiUsers", "Username", c => c.String(nullable: false, maxLength: 50));
            AddColumn("dbo.InstanceApiUsers", "Password", c => c.String(nullable: false, maxLength: 128));
            DropColumn("dbo.InstanceApiUsers", "FirstName");
            DropColumn("dbo.InstanceApiUsers", "LastName");

            // The foreign key and index depend on ContactId, so they are removed before the alter
            // and rebuilt after it. Changing this order makes the alter fail.
            DropForeignKey("dbo.Personnel", "ContactId", "dbo.Contacts");
            DropIndex("dbo.Personnel", new[] { "ContactId" });
            // The column becomes NOT NULL. If any Personnel row still holds a null ContactId, the
            // alter fails.
            AlterColumn("dbo.Personnel", "ContactId", c => c.Int(nullable: false));
            CreateIndex("dbo.Personnel", "ContactId");
            AddForeignKey("dbo.Personnel", "ContactId", "dbo.Contacts", "Id");
            AddColumn("dbo.Personnel", "PresentLocationSameAsHome", c => c.Boolean(nullable: false));
            AddColumn("dbo.Personnel", "IsMutualAidReady", c => c.Boolean(nullable: false));
            // Lead and deployment times are nullable, so existing rows need no value.
            AddColumn("dbo.Personnel", "MinimumLeadTime", c => c.Int());
            AddColumn("dbo.Personnel", "MaximumDeploymentTime", c => c.Int());
            // These drops remove each column together with its data.
            DropColumn("dbo.Personnel", "AccessCardId");
            DropColumn("dbo.Personnel", "IsRestricted");
            DropColumn("dbo.Personnel", "AssetPhaseId");
            DropColumn("dbo.Personnel", "UnitId");
            DropColumn("dbo.Personnel", "ArchivedStatusId");
            DropColumn("dbo.Personnel", "IsArchived");
            DropColumn("dbo.Personnel", "PositionId");
            DropColumn("dbo.Personnel", "UnitMemberType");

            // Only the column names change here; the stored values are kept.
            RenameColumn("dbo.PersonContracts", "Value", "CostPerDay");
            RenameColumn("dbo.PersonTexts", "Value", "Text");

            DropForeignKey("dbo.PersonPositions", "TypeId", "dbo.DefinitionTypes");
            DropIndex("dbo.PersonPositions", new[] { "TypeId" });
            // TypeId becomes nullable, with the same order of dropping the key and index,
            // altering, then rebuilding.
            AlterColumn("dbo.PersonPositions", "TypeId", c => c.Int());
            CreateIndex("dbo.PersonPositions", "TypeId");
            AddForeignKey("dbo.PersonPositions", "TypeId", "dbo.DefinitionTypes", "Id");
            DropColumn("dbo.PersonPositions", "IsActive");

            RenameColumn("dbo.PersonTraining", "ReferenceCode", "Number");
            RenameColumn("dbo.PersonTraining", "ExpirationDate", "Expires");
            DropColumn("dbo.PersonTraining", "AchievedDate");

            // The index covers Type and Name, so it is dropped before they are altered. When it is
            // rebuilt as unique, any duplicate (OrgId, Type, Name) rows make creation fail.
            DropIndex("dbo.Training", "IX_Unique_OrgId_Type_Name");
            // Converting Type to int fails if any existing value is not numeric.
            AlterColumn("dbo.Training", "Type", c => c.Int(nullable: false));
            // Down sets Name to length 500, so this shortens it to 50. Longer stored names make
            // the alter fail.
            AlterColumn("dbo.Training", "Name", c => c.String(nullable: false, maxLength: 50));
            CreateIndex("dbo.Training", new[] { "OrgId", "Type", "Name" }, unique: true, name: "IX_Unique_OrgId_Type_Name");
            AddColumn("dbo.Training", "Description", c => c.String(maxLength: 500));
            DropColumn("dbo.Training", "RefreshAllowance");

            // The composite index covers Type and InternalIds and must be removed before either
            // column changes type.
            DropIndex("dbo.WebEocData", new[] { "WebEocId", "Type", "InternalIds" });
            AlterColumn("dbo.WebEocData", "Type", c => c.Int(nullable: false));
            AlterColumn("dbo.WebEocData", "InternalIds", c => c.String(nullable: false, maxLength: 50));
            // Rebuilt as unique. Duplicate (WebEocId, Type, InternalIds) rows stop the migration
            // here.
            CreateIndex("dbo.WebEocData", new[] { "WebEocId", "Type", "InternalIds" }, unique: true);
            DropForeignKey("dbo.WebEocData", "OperationId", "dbo.Operations");
            DropIndex("dbo.WebEocData", new[] { "OperationId" });
            // OperationId becomes nullable, which lets WebEocData rows exist without an operation.
            AlterColumn("dbo.WebEocData", "OperationId", c => c.Int());
            CreateIndex("dbo.WebEocData", "OperationId");
            AddForeignKey("dbo.WebEocData", "OperationId", "dbo.Operations", "Id");
            // Both new tracking columns are nullable, so existing rows keep null until written.
            AddColumn("dbo.WebEocData", "ExternalId", c => c.Int());
            AddColumn("dbo.WebEocData", "LastSent", c => c.DateTime());
            DropColumn("dbo.WebEocData", "LocalId");
            DropColumn("dbo.WebEocData", "ModifiedOn");

            DropColumn("dbo.WebEocOrgs", "ModifiedOn");
        }

        public override void Down()
        {
            // Each reverse step mirrors one Up step, starting with the last Up group.
            AddColumn("dbo.WebEocOrgs", "ModifiedOn", c => c.DateTime());

            AddColumn("dbo.WebEocData", "ModifiedOn", c => c.DateTime());
            // LocalId and ModifiedOn come back empty; values dropped by Up are not restored.
            AddColumn("dbo.WebEocData", "LocalId", c => c.Int());
            DropColumn("dbo.WebEocData", "LastSent");
            DropColumn("dbo.WebEocData", "ExternalId");
            DropForeignKey("dbo.WebEocData", "OperationId", "dbo.Operations");
            DropIndex("dbo.WebEocData", new[] { "OperationId" });
            // OperationId returns to NOT NULL. Any row left with a null OperationId makes this
            // alter fail.
            AlterColumn("dbo.WebEocData", "OperationId", c => c.Int(nullable: false));
            CreateIndex("dbo.WebEocData", "OperationId");
            AddForeignKey("dbo.WebEocData", "OperationId", "dbo.Operations", "Id");
            DropIndex("dbo.WebEocData", new[] { "WebEocId", "Type", "InternalIds" });
            AlterColumn("dbo.WebEocData", "InternalIds", c => c.Int());
            AlterColumn("dbo.WebEocData", "Type", c => c.String(nullable: false, maxLength: 50));
            // The index is rebuilt only after both column types are changed back, because it
            // covers both.
            CreateIndex("dbo.WebEocData", new[] { "WebEocId", "Type", "InternalIds" }, unique: true);

            // RefreshAllowance returns as a nullable decimal with scale 2, so existing rows get
            // null.
            AddColumn("dbo.Training", "RefreshAllowance", c => c.Decimal(precision: 18, scale: 2));
            DropColumn("dbo.Training", "Description");
            DropIndex("dbo.Training", "IX_Unique_OrgId_Type_Name");
            AlterColumn("dbo.Training", "Name", c => c.String(nullable: false, maxLength: 500));
            AlterColumn("dbo.Training", "Type", c => c.String(nullable: false, maxLength: 50));
            // Unlike Up, this rebuild omits the unique flag, so duplicate Training names are
            // allowed again.
            CreateIndex("dbo.Training", new[] { "OrgId", "Type", "Name" }, name: "IX_Unique_OrgId_Type_Name");

            // AchievedDate is re-added as a non-nullable int, so every existing row needs a value.
            AddColumn("dbo.PersonTraining", "AchievedDate", c => c.Int(nullable: false));
            RenameColumn("dbo.PersonTraining", "Expires", "ExpirationDate");
            RenameColumn("dbo.PersonTraining", "Number", "ReferenceCode");

            AddColumn("dbo.PersonPositions", "IsActive", c => c.Boolean());
            DropForeignKey("dbo.PersonPositions", "TypeId", "dbo.DefinitionTypes");
            DropIndex("dbo.PersonPositions", new[] { "TypeId" });
            // TypeId returns to NOT NULL. Rows whose TypeId was left null make this alter fail.
            AlterColumn("dbo.PersonPositions", "TypeId", c => c.Int(nullable: false));
            CreateIndex("dbo.PersonPositions", "TypeId");
            AddForeignKey("dbo.PersonPositions", "TypeId", "dbo.DefinitionTypes", "Id");

            RenameColumn("dbo.PersonTexts", "Text", "Value");
            RenameColumn("dbo.PersonContracts", "CostPerDay", "Value");

            AddColumn("dbo.Personnel", "UnitMemberType", c => c.Int());
            AddColumn("dbo.Personnel", "PositionId", c => c.Int());
            AddColumn("dbo.Personnel", "IsArchived", c => c.Boolean(nullable: false));
            AddColumn("dbo.Personnel", "ArchivedStatusId", c => c.Int());
            // UnitId and AccessCardId are re-added as non-nullable ints, so existing rows need
            // values for them.
            AddColumn("dbo.Personnel", "UnitId", c => c.Int(nullable: false));
            AddColumn("dbo.Personnel", "AssetPhaseId", c => c.Int());
            AddColumn("dbo.Personnel", "IsRestricted", c => c.Boolean(nullable: false));
            AddColumn("dbo.Personnel", "AccessCardId", c => c.Int(nullable: false));
            DropColumn("dbo.Personnel", "MaximumDeploymentTime");
            DropColumn("dbo.Personnel", "MinimumLeadTime");
            DropColumn("dbo.Personnel", "IsMutualAidReady");
            DropColumn("dbo.Personnel", "PresentLocationSameAsHome");
            DropForeignKey("dbo.Personnel", "ContactId", "dbo.Contacts");
            DropIndex("dbo.Personnel", new[] { "ContactId" });
            // ContactId becomes nullable again, after its key and index are dropped as in Up.
            AlterColumn("dbo.Personnel", "ContactId", c => c.Int());
            CreateIndex("dbo.Personnel", "ContactId");
            AddForeignKey("dbo.Personnel", "ContactId", "dbo.Contacts", "Id");

            AddColumn("dbo.InstanceApiUsers", "LastName", c => c.String(nullable: false, maxLength: 128));
            // The name columns return non-nullable while the credentials they replaced are
            // dropped, so stored usernames and passwords are lost.
            AddColumn("dbo.InstanceApiUsers", "FirstName", c => c.String(nullable: false, maxLength: 50));
            DropColumn("dbo.InstanceApiUsers", "Password");
            DropColumn("dbo.InstanceApiUsers", "Username");

            AddColumn("dbo.ScheduledTasks", "LogMessage", c => c.String(maxLength: 100));
            DropColumn("dbo.ScheduledTasks", "Parameters");
            // The last Down step undoes the first Up step, so the ScheduledTasks column is named
            // Interval again.
            RenameColumn("dbo.ScheduledTasks", "RecurInterval", "Interval");
        }
    }
}

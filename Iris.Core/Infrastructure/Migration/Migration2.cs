namespace Iris.Core.Infrastructure.Migration
{
    using System;
    using System.Data.Entity.Migrations;
    using Iris.Core.Model;
    using Miroro.Common.Core.Utility;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Migration2 : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(Migration2));
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "201404021720099_Migration2"; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target
        {
            get { return DatabaseMigrationConfiguration.Target; }
        }
        
        public override void Up()
        {
            RenameColumn("dbo.SystemSettings", "InterimGuidanceStatusId", "PublishStatusId");
            Sql("update [dbo].[SystemSettings] set [PublishStatusId] = (select Id from [dbo].[DefinitionStatus] " +
                "where Name = 'Published')");
            
            Sql("update [dbo].[DefinitionResources] set [StatusId] = " + 
                "(select Id from [dbo].[DefinitionStatus] where Name = 'Published') where Tier = " +
                "2 and IsPublished = 1");
            
            CreateTable(
                "dbo.DefinitionPositionNotes",
                c => new
                    {
                        DefinitionId = c.Int(nullable: false),
                        Order = c.Int(nullable: false),
                        Note = c.String(nullable: false, maxLength: 4000),
                    })
                .PrimaryKey(t => new { t.DefinitionId, t.Order })
                .ForeignKey("dbo.DefinitionPositions", t => t.DefinitionId, cascadeDelete: false)
                .Index(t => t.DefinitionId);

            Sql("insert into [dbo].[DefinitionPositionNotes] ([DefinitionId], [Order], [Note]) " +
                " (select Id, 1, 'Nationally typed resources represent the minimum criteria for the associated " +
                "category.' from [dbo].[DefinitionPositions])");
            
            CreateTable(
                "dbo.DefinitionPositionCoreCapabilities",
                c => new
                    {
                        DefinitionId = c.Int(nullable: false),
                        CoreCapabilityId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.DefinitionId, t.CoreCapabilityId })
                .ForeignKey("dbo.CoreCapabilities", t => t.CoreCapabilityId, cascadeDelete: false)
                .ForeignKey("dbo.DefinitionPositions", t => t.DefinitionId, cascadeDelete: false)
                .Index(t => t.DefinitionId)
                .Index(t => t.CoreCapabilityId);
            
            CreateTable(
                "dbo.DefinitionResourceNotes",
                c => new
                    {
                        DefinitionId = c.Int(nullable: false),
                        Order = c.Int(nullable: false),
                        Note = c.String(nullable: false, maxLength: 4000),
                    })
                .PrimaryKey(t => new { t.DefinitionId, t.Order })
                .ForeignKey("dbo.DefinitionResources", t => t.DefinitionId, cascadeDelete: false)
                .Index(t => t.DefinitionId);
            
            Sql("insert into [dbo].[DefinitionResourceNotes] ([DefinitionId], [Order], [Note]) " +
                " (select Id, 1, 'Nationally typed resources represent the minimum criteria for the associated " +
                "component and capability.' from [dbo].[DefinitionResources])");

            CreateTable(
                "dbo.DefinitionResourceCoreCapabilities",
                c => new
                    {
                        DefinitionId = c.Int(nullable: false),
                        CoreCapabilityId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.DefinitionId, t.CoreCapabilityId })
                .ForeignKey("dbo.CoreCapabilities", t => t.CoreCapabilityId, cascadeDelete: false)
                .ForeignKey("dbo.DefinitionResources", t => t.DefinitionId, cascadeDelete: false)
                .Index(t => t.DefinitionId)
                .Index(t => t.CoreCapabilityId);
            
            CreateTable(
                "dbo.UserTypes",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false, maxLength: 50),
                    })
                .PrimaryKey(t => t.Id);
            
            foreach (UserType userType in Enum.GetValues(typeof(UserType)))
            {
                Sql($"insert into [dbo].[UserTypes] ([Name]) " +
                    $" values ('{typeof(UserType).GetDescription(userType.ToString())}')");
            }

            AddColumn("dbo.Roles", "IsReserved", c => c.Boolean(nullable: false));
            AddColumn("dbo.DefinitionStatus", "IsWatermark", c => c.Boolean(nullable: false));
            
            AddColumn("dbo.DefinitionStatus", "Description", c => c.String(maxLength: 2000));

            AddColumn("dbo.Disciplines", "Number", c => c.Int(nullable: false));
            
            Sql("update [dbo].[Disciplines] set [Number] = " +
                "case when [Name] = 'Animal Emergency Response' then 1" +
                    " when [Name] = 'Incident Management' then 2" +
                    " when [Name] = 'Emergency Medical Services' then 3" +
                    " when [Name] = 'Fire and HazMat' then 4" +
                    " when [Name] = 'Law Enforcement' then 6" +
                    " when [Name] = 'Public Works' then 7" +
                    " when [Name] = 'Search and Rescue' then 8" +
                    " when [Name] = 'Mass Care' then 9" +
                    " when [Name] = 'Medical and Public Health' then 12" +
                    $" else 12 + [Id] end");
            
            CreateIndex("dbo.Disciplines", "Number", unique: true);
            
            AddColumn("dbo.ProductInstallations", "OrganizationCity", c => c.String(maxLength: 50));
            AddColumn("dbo.ProductInstallations", "OrganizationStateOrProvince", c => c.String(maxLength: 20));
            AddColumn("dbo.ProductInstallations", "FirstUpdated", c => c.DateTime());
           
            AddColumn("dbo.Contacts", "Name", c => c.String(nullable: false, maxLength: 100));
            Sql("update [dbo].[Contacts] set [Name] = substring([FirstName] + ' ' + [LastName], 0, 100)");
            CreateIndex("dbo.Contacts", new[] { "OrgId", "Name" }, unique: true);
            
            AddColumn("dbo.Users", "Name", c => c.String(nullable: false, maxLength: 100));
            Sql("update [dbo].[Users] set [Name] = substring([FirstName] + ' ' + [LastName], 0, 100)");
            CreateIndex("dbo.Users", "Name");
            
            AddColumn("dbo.Users", "TypeId", c => c.Int(nullable: false));
            Sql("update [dbo].[Users] set [TypeId] = 1");
            AddColumn("dbo.Users", "IsReserved", c => c.Boolean(nullable: false));
            CreateIndex("dbo.Users", "TypeId");
            AddForeignKey("dbo.Users", "TypeId", "dbo.UserTypes", "Id", cascadeDelete: false);
            
            DropIndex("dbo.Contacts", new[] { "OrgId", "FirstName", "LastName" });
            DropColumn("dbo.Contacts", "FirstName");
            DropColumn("dbo.Contacts", "LastName");
            
            DropColumn("dbo.Users", "FirstName");
            DropColumn("dbo.Users", "LastName");

            Sql("insert into dbo.Targets (Type, Name) " +
                "values ('UserType', 'User Type')");
        }
        
        public override void Down()
        {
            AddColumn("dbo.Users", "LastName", c => c.String(nullable: false, maxLength: 50));
            AddColumn("dbo.Users", "FirstName", c => c.String(nullable: false, maxLength: 50));
            Sql("update [dbo].[Users] set [FirstName] = " +
                "substring([Name], 0, charindex(' ', [Name])), [LastName] = " +
                "substring([Name], charindex(' ', [Name]) + 1, 50)");
            AddColumn("dbo.Contacts", "LastName", c => c.String(nullable: false, maxLength: 50));
            AddColumn("dbo.Contacts", "FirstName", c => c.String(nullable: false, maxLength: 50));
            Sql("update [dbo].[Contacts] set [FirstName] = " +
                "substring([Name], 0, charindex(' ', [Name])), [LastName] = " +
                "substring([Name], charindex(' ', [Name]) + 1, 50)");
            CreateIndex("dbo.Contacts", new[]{ "OrgId", "FirstName", "LastName" }, unique: true);
            
            DropForeignKey("dbo.Users", "TypeId", "dbo.UserTypes");
            DropForeignKey("dbo.DefinitionResourceNotes", "DefinitionId", "dbo.DefinitionResources");
            DropForeignKey("dbo.DefinitionResourceCoreCapabilities", "DefinitionId", "dbo.DefinitionResources");
            DropForeignKey("dbo.DefinitionResourceCoreCapabilities", "CoreCapabilityId", "dbo.CoreCapabilities");
            DropForeignKey("dbo.DefinitionPositionNotes", "DefinitionId", "dbo.DefinitionPositions");
            DropForeignKey("dbo.DefinitionPositionCoreCapabilities", "DefinitionId", "dbo.DefinitionPositions");
            DropForeignKey("dbo.DefinitionPositionCoreCapabilities", "CoreCapabilityId", "dbo.CoreCapabilities");
            DropIndex("dbo.Users", new[] { "TypeId" });
            DropColumn("dbo.Users", "IsReserved");
            DropColumn("dbo.Users", "TypeId");
            DropIndex("dbo.Users", new[] { "Name" });
            DropColumn("dbo.Users", "Name");
            DropIndex("dbo.Contacts", new[] { "OrgId", "Name" });
            DropColumn("dbo.Contacts", "Name");
            DropColumn("dbo.ProductInstallations", "FirstUpdated");
            DropColumn("dbo.ProductInstallations", "OrganizationStateOrProvince");
            DropColumn("dbo.ProductInstallations", "OrganizationCity");
            DropIndex("dbo.Disciplines", new[] { "Number" });
            DropColumn("dbo.Disciplines", "Number");
            DropColumn("dbo.DefinitionStatus", "Description");
            DropColumn("dbo.DefinitionStatus", "IsWatermark");
            DropColumn("dbo.Roles", "IsReserved");
            DropTable("dbo.UserTypes");
            DropTable("dbo.DefinitionResourceCoreCapabilities");
            DropTable("dbo.DefinitionResourceNotes");
            DropTable("dbo.DefinitionPositionCoreCapabilities");
            DropTable("dbo.DefinitionPositionNotes");
            
            RenameColumn("dbo.SystemSettings", "PublishStatusId", "InterimGuidanceStatusId");
            Sql("update [dbo].[SystemSettings] set [InterimGuidanceStatusId] = (select Id from [dbo].[DefinitionStatus] " +
                "where Name = 'Interim Guidance')");
            
            Sql("update [dbo].[DefinitionResources] set [StatusId] = " + 
                "(select Id from [dbo].[DefinitionStatus] where Name = 'Draft') where Tier = " +
                "2 and IsPublished = 1");
            
            Sql("delete dbo.ActionPermissions where TargetId = (select Id from dbo.Targets where Type = 'UserType')");
            Sql("delete dbo.Targets where Type = 'UserType'");
            
            Sql("update [dbo].[SystemSettings] set [DataMigrationVersion] = 1");
        }
    }
}

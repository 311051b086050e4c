namespace Iris.Core.Infrastructure.Migration
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class Migration3 : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(Migration3));
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "201406041414566_Migration3"; }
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
            CreateIndex("dbo.UserTypes", "Name", true);
            RenameTable(name: "dbo.Disciplines", newName: "Categories");
            RenameTable(name: "dbo.CategoryPositions", newName: "CriteriaCategories");
            RenameTable(name: "dbo.ProductMetrics", newName: "MetricTypes");
            RenameTable(name: "dbo.ProductInstallationMetrics", newName: "InstanceMetrics");
            RenameTable(name: "dbo.ProductInstallations", newName: "Instances");
            DropForeignKey("dbo.SystemSettings", "InitialStatusId", "dbo.DefinitionStatus");
            DropForeignKey("dbo.SystemSettings", "ObsoleteStatusId", "dbo.DefinitionStatus");
            DropForeignKey("dbo.SystemSettings", "PublishStatusId", "dbo.DefinitionStatus");
            DropForeignKey("dbo.UserSettings", "OrgId", "dbo.Orgs");
            DropForeignKey("dbo.UserSettings", "UserId", "dbo.Users");
            DropIndex("dbo.SystemSettings", new[] { "InitialStatusId" });
            DropIndex("dbo.SystemSettings", new[] { "PublishStatusId" });
            DropIndex("dbo.SystemSettings", new[] { "ObsoleteStatusId" });
            DropIndex("dbo.UserSettings", new[] { "OrgId" });
            RenameColumn(table: "dbo.InstanceMetrics", name: "InstallationId", newName: "InstanceId");
            RenameColumn(table: "dbo.DefinitionPositions", name: "DisciplineId", newName: "CategoryId");
            RenameIndex(table: "dbo.DefinitionPositions", name: "IX_DisciplineId", newName: "IX_CategoryId");
            RenameIndex(table: "dbo.InstanceMetrics", name: "IX_InstallationId", newName: "IX_InstanceId");
            DropForeignKey("dbo.DefinitionResources", "CategoryId", "dbo.CategoryResources");
            DropIndex("dbo.DefinitionResources", new[] { "CategoryId" });
            DropColumn("dbo.DefinitionResources", "CategoryId");
            RenameColumn(table: "dbo.DefinitionResources", name: "DisciplineId", newName: "CategoryId");
            RenameIndex(table: "dbo.DefinitionResources", name: "IX_DisciplineId", newName: "IX_CategoryId");
            
            CreateTable(
                "dbo.ScheduledTasks",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false, maxLength: 200),
                        Time = c.DateTime(nullable: false),
                        Interval = c.Double(),
                        IsExecuting = c.Boolean(nullable: false),
                        LogMessage = c.String(maxLength: 100),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => new { t.Time, t.IsExecuting });
            
            RenameTable(name: "dbo.SystemSettings", newName: "SystemSettingsOld");
            CreateTable(
                "dbo.SystemSettings",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false, maxLength: 50),
                        Value = c.String(maxLength: 200),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.Name, unique: true);
            
            Sql(
@"insert into [dbo].[SystemSettings]
    select
        'DataMigrationVersion'
        ,[DataMigrationVersion]
    from
        [dbo].[SystemSettingsOld]");
            Sql(
@"insert into [dbo].[SystemSettings]
    select
        'PageSize'
        ,[PageSize]
    from
        [dbo].[SystemSettingsOld]");
            Sql(
@"insert into [dbo].[SystemSettings]
    select
        'MetricsSendInterval'
        ,[MetricsSendInterval]
    from
        [dbo].[SystemSettingsOld]");
            Sql(
@"insert into [dbo].[SystemSettings]
    select
        'ReleaseCheckInterval'
        ,[VersionCheckInterval]
    from
        [dbo].[SystemSettingsOld]");
            Sql(
@"insert into [dbo].[SystemSettings]
    select
        'IsUpdateAvailable'
        , case [IsUpdateAvailable] when 1 then 'True' else 'False' end
    from
        [dbo].[SystemSettingsOld]");
            Sql(
@"insert into [dbo].[SystemSettings]
    select
        'InitialStatusId'
        ,[InitialStatusId]
    from
        [dbo].[SystemSettingsOld]");
            Sql(
@"insert into [dbo].[SystemSettings]
    select
        'PublishStatusId'
        ,[PublishStatusId]
    from
        [dbo].[SystemSettingsOld]");
            Sql(
@"insert into [dbo].[SystemSettings]
    select
        'ObsoleteStatusId'
        ,[ObsoleteStatusId]
    from
        [dbo].[SystemSettingsOld]");
            
            DropTable("dbo.SystemSettingsOld");
            
            CreateTable(
                "dbo.InstanceApiUsers",
                c => new
                    {
                        InstanceId = c.Int(nullable: false),
                        FirstName = c.String(nullable: false, maxLength: 50),
                        LastName = c.String(nullable: false, maxLength: 128),
                    })
                .PrimaryKey(t => t.InstanceId)
                .ForeignKey("dbo.Instances", t => t.InstanceId)
                .Index(t => t.InstanceId);
            
            CreateTable(
                "dbo.InstanceOrgs",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        InstanceId = c.Int(nullable: false),
                        Name = c.String(nullable: false, maxLength: 50),
                        ExternalId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Instances", t => t.InstanceId)
                .Index(t => t.InstanceId)
                .Index(t => new { t.InstanceId, t.ExternalId }, unique: true)
                .Index(t => new { t.InstanceId, t.Name }, unique: true);
            
            CreateTable(
                "dbo.UserInstanceOrgRoles",
                c => new
                    {
                        UserId = c.Int(nullable: false),
                        InstanceId = c.Int(nullable: false),
                        OrgId = c.Int(nullable: false),
                        RoleId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.UserId, t.InstanceId, t.OrgId, t.RoleId })
                .ForeignKey("dbo.Instances", t => t.InstanceId)
                .ForeignKey("dbo.InstanceOrgs", t => t.OrgId)
                .ForeignKey("dbo.Users", t => t.UserId)
                .ForeignKey("dbo.Roles", t => t.RoleId)
                .Index(t => t.UserId)
                .Index(t => t.InstanceId)
                .Index(t => t.OrgId)
                .Index(t => t.RoleId);
            
            RenameTable(name: "dbo.UserSettings", newName: "UserSettingsOld");
            CreateTable(
                "dbo.UserSettings",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        UserId = c.Int(nullable: false),
                        Name = c.String(nullable: false, maxLength: 50),
                        Value = c.String(maxLength: 200),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Users", t => t.UserId)
                .Index(t => new { t.UserId, t.Name }, unique: true);
            
            Sql(
@"insert into [dbo].[UserSettings]
    select
        [UserId]
        ,'PageSize'
        ,[PageSize]
    from
        [dbo].[UserSettingsOld]");
            Sql(
@"insert into [dbo].[UserSettings]
    select
        [UserId]
        ,'OrgId'
        ,[OrgId]
    from
        [dbo].[UserSettingsOld]");
            
            DropTable("dbo.UserSettingsOld");
            
            CreateTable(
                "dbo.WebEocData",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        WebEocId = c.Int(nullable: false),
                        OperationId = c.Int(nullable: false),
                        OrgId = c.Int(nullable: false),
                        Type = c.String(nullable: false, maxLength: 50),
                        LocalId = c.Int(),
                        InternalIds = c.Int(),
                        ModifiedOn = c.DateTime(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Operations", t => t.OperationId)
                .ForeignKey("dbo.Orgs", t => t.OrgId)
                .ForeignKey("dbo.WebEocs", t => t.WebEocId)
                .Index(t => t.WebEocId)
                .Index(t => t.OrgId)
                .Index(t => t.OperationId)
                .Index(t => new { t.WebEocId, t.Type, t.InternalIds }, unique: true);
            
            CreateTable(
                "dbo.WebEocOrgs",
                c => new
                    {
                        WebEocId = c.Int(nullable: false),
                        OrgId = c.Int(nullable: false),
                        ModifiedOn = c.DateTime(),
                    })
                .PrimaryKey(t => new { t.WebEocId, t.OrgId })
                .ForeignKey("dbo.Orgs", t => t.OrgId)
                .ForeignKey("dbo.WebEocs", t => t.WebEocId)
                .Index(t => t.WebEocId)
                .Index(t => t.OrgId);
            
            RenameColumn(table: "dbo.Instances", name: "ProductVersion", newName: "Version");
            AddColumn("dbo.Instances", "IsDirectoryListable", c => c.Boolean(nullable: false));
            AddColumn("dbo.Instances", "ApplicationApiUrl", c => c.String(maxLength: 2000));
            AddColumn("dbo.WebEocs", "IsScheduled", c => c.Boolean(nullable: false));
            AddColumn("dbo.WebEocs", "SendInterval", c => c.Double(nullable: false));
            AlterColumn("dbo.DefinitionStatus", "Description", c => c.String());
            AlterColumn("dbo.DefinitionPositionNotes", "Note", c => c.String(nullable: false));
            AlterColumn("dbo.DefinitionPositionCategories", "Notes", c => c.String(nullable: false));
            AlterColumn("dbo.DefinitionPositionCategoryTypes", "Criteria", c => c.String(nullable: false));
            AlterColumn("dbo.DefinitionPositionOrderings", "Specification", c => c.String(nullable: false));
            AlterColumn("dbo.DefinitionPositionReferences", "Reference", c => c.String(nullable: false));
            AlterColumn("dbo.DefinitionPositionTypes", "Description", c => c.String());
            AlterColumn("dbo.DefinitionResourceNotes", "Note", c => c.String(nullable: false));
            AlterColumn("dbo.DefinitionResources", "Description", c => c.String());
            AlterColumn("dbo.DefinitionResources", "OverallFunction", c => c.String());
            AlterColumn("dbo.DefinitionResources", "CompositionOrdering", c => c.String());
            AlterColumn("dbo.DefinitionResourceCapabilities", "Notes", c => c.String(nullable: false));
            AlterColumn("dbo.DefinitionResourceCapabilityTypes", "Attribute", c => c.String(nullable: false));
            AlterColumn("dbo.DefinitionResourceComments", "Comment", c => c.String(nullable: false));
            AlterColumn("dbo.DefinitionResourceReferences", "Reference", c => c.String(nullable: false));
            AlterColumn("dbo.ResourceContracts", "CostPerDay", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.WebEocs", "Description", c => c.String(maxLength: 500));
            DropColumn("dbo.Instances", "ProductName");
            DropIndex("dbo.DefinitionConfigs", new[] { "Name" });
            DropColumn("dbo.DefinitionConfigs", "Name");
            DropColumn("dbo.DefinitionConfigs", "WebServiceApiKey");
            DropColumn("dbo.DefinitionConfigs", "RefreshInterval");
            RenameColumn(table: "dbo.WebEocs", name: "WsdlUrl", newName: "ApiUrl");
            DropTable("dbo.CategoryResources");
            Sql("update dbo.Targets set Type = 'Instance', Name = 'Instance' where Type = 'ProductInstallation'");
            Sql("update dbo.Targets set Type = 'MetricType', Name = 'Metric Type' where Type = 'ProductMetric'");
            Sql("update dbo.Targets set Type = 'SystemSetting' where Type = 'SystemSettings'");
            Sql("update dbo.Targets set Type = 'UserSetting' where Type = 'UserSettings'");
            Sql("insert into dbo.Targets (Type, Name) values ('ScheduledTask', 'Scheduled Task')");
            Sql("update dbo.Targets set Type = 'Category', Name = 'Category' where Type = 'Discipline'");
            Sql("update dbo.Targets set Type = 'CriteriaCategory', Name = 'Criteria Category' where Type = 'CategoryPosition'");
            Sql("delete dbo.Logs where TargetId = (select Id from dbo.Targets where Type = 'CategoryResource')");
            Sql("delete dbo.ActionPermissions where TargetId = (select Id from dbo.Targets where Type = 'CategoryResource')");
            Sql("delete dbo.RolePermissions where TargetId = (select Id from dbo.Targets where Type = 'CategoryResource')");
            Sql("delete dbo.Targets where Type = 'CategoryResource'");
            Sql("update dbo.ActionPermissions set Controller = 'Category' where Controller = 'Discipline'");
            Sql("delete ap from ActionPermissions ap where exists ( select 1 from ( select min(Id) MinId, Area, Controller, Action, TargetId, OperationId from ActionPermissions group by Area, Controller, Action, TargetId, OperationId having count(1) > 1 ) aps where ap.Id <> aps.MinId and ap.Area = aps.Area and ap.Controller = aps.Controller and ap.Action = aps.Action and ap.TargetId = aps.TargetId and ap.OperationId = aps.OperationId )");
            CreateIndex("dbo.ActionPermissions", new string[] { "Area", "Controller", "Action", "TargetId", "OperationId" }, true);
        }
        
        public override void Down()
        {
            DropIndex("dbo.ActionPermissions", new[] { "Area", "Controller", "Action", "TargetId", "OperationId" });
            DropForeignKey("dbo.UserSettings", "UserId", "dbo.Users");
            DropIndex("dbo.UserSettings", new[] { "UserId", "Name" });
            RenameTable(name: "dbo.UserSettings", newName: "UserSettingsNew");
            
            CreateTable(
                "dbo.UserSettings",
                c => new
                    {
                        UserId = c.Int(nullable: false),
                        PageSize = c.Int(nullable: false),
                        OrgId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.UserId);
            
            Sql(
@"insert into [dbo].[UserSettings]
    select
        [usn].[UserId]
        ,(select [Value] from [dbo].[UserSettingsNew] where [UserId] = [usn].[UserId] and [Name] = 'PageSize')
        ,(select [Value] from [dbo].[UserSettingsNew] where [UserId] = [usn].[UserId] and [Name] = 'OrgId')
    from
        (select distinct [UserId] from [dbo].[UserSettingsNew]) [usn]");
            
            DropTable("dbo.UserSettingsNew");
            DropIndex("dbo.SystemSettings", new[] { "Name" });
            RenameTable(name: "dbo.SystemSettings", newName: "SystemSettingsNew");
            
            CreateTable(
                "dbo.SystemSettings",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        DataMigrationVersion = c.Int(nullable: false),
                        MetricsSendInterval = c.Int(nullable: false),
                        VersionCheckInterval = c.Int(nullable: false),
                        LastVersionCheck = c.DateTime(),
                        IsUpdateAvailable = c.Boolean(nullable: false),
                        PageSize = c.Int(nullable: false),
                        InitialStatusId = c.Int(nullable: false),
                        PublishStatusId = c.Int(nullable: false),
                        ObsoleteStatusId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            Sql(
@"insert into [dbo].[SystemSettings]
    select
        [Value]
        ,(select [Value] from [dbo].[SystemSettingsNew] where [Name] = 'MetricsSendInterval')
        ,(select [Value] from [dbo].[SystemSettingsNew] where [Name] = 'ReleaseCheckInterval')
        ,null
        ,(select case [Value] when 'True' then 1 else 0 end from [dbo].[SystemSettingsNew] where [Name] = 'IsUpdateAvailable')
        ,(select [Value] from [dbo].[SystemSettingsNew] where [Name] = 'PageSize')
        ,(select [Value] from [dbo].[SystemSettingsNew] where [Name] = 'InitialStatusId')
        ,(select [Value] from [dbo].[SystemSettingsNew] where [Name] = 'PublishStatusId')
        ,(select [Value] from [dbo].[SystemSettingsNew] where [Name] = 'ObsoleteStatusId')
    from
        [dbo].[SystemSettingsNew]
    where
        [Name] = 'DataMigrationVersion'");
            
            DropTable("dbo.SystemSettingsNew");
            
            CreateTable(
                "dbo.CategoryResources",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false, maxLength: 200),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.Name, unique: true);
            
            Sql(
@"insert into [dbo].[CategoryResources]
    select
        [Name]
    from
        [dbo].[Categories]");
            
            RenameColumn(table: "dbo.WebEocs", name: "ApiUrl", newName: "WsdlUrl");
            AddColumn("dbo.DefinitionConfigs", "RefreshInterval", c => c.Int(nullable: false));
            AddColumn("dbo.DefinitionConfigs", "WebServiceApiKey", c => c.String(nullable: false, maxLength: 22));
            AddColumn("dbo.DefinitionConfigs", "Name", c => c.String(nullable: false, maxLength: 50));
            Sql("delete dbo.DefinitionConfigs where Id <> 1");
            CreateIndex("dbo.DefinitionConfigs", "Name", true);
            Sql("update dbo.DefinitionConfigs set Name = 'DefinitionResource', WebServiceApiKey = 'N/A', RefreshInterval = '60'");
            RenameColumn(table: "dbo.Instances", name: "Version", newName: "ProductVersion");
            AddColumn("dbo.Instances", "ProductName", c => c.String(nullable: false, maxLength: 50));
            Sql("update dbo.Instances set ProductName = 'IRIS'");
            DropForeignKey("dbo.WebEocOrgs", "WebEocId", "dbo.WebEocs");
            DropForeignKey("dbo.WebEocOrgs", "OrgId", "dbo.Orgs");
            DropForeignKey("dbo.WebEocData", "WebEocId", "dbo.WebEocs");
            DropForeignKey("dbo.WebEocData", "OrgId", "dbo.Orgs");
            DropForeignKey("dbo.WebEocData", "OperationId", "dbo.Operations");
            DropForeignKey("dbo.UserInstanceOrgRoles", "RoleId", "dbo.Roles");
            DropForeignKey("dbo.UserInstanceOrgRoles", "UserId", "dbo.Users");
            DropForeignKey("dbo.UserInstanceOrgRoles", "OrgId", "dbo.InstanceOrgs");
            DropForeignKey("dbo.UserInstanceOrgRoles", "InstanceId", "dbo.Instances");
            DropForeignKey("dbo.InstanceOrgs", "InstanceId", "dbo.Instances");
            DropForeignKey("dbo.InstanceApiUsers", "InstanceId", "dbo.Instances");
            DropIndex("dbo.WebEocOrgs", new[] { "OrgId" });
            DropIndex("dbo.WebEocOrgs", new[] { "WebEocId" });
            DropIndex("dbo.WebEocData", new[] { "WebEocId", "Type", "InternalIds" });
            DropIndex("dbo.WebEocData", new[] { "OperationId" });
            DropIndex("dbo.WebEocData", new[] { "OrgId" });
            DropIndex("dbo.WebEocData", new[] { "WebEocId" });
            DropIndex("dbo.UserInstanceOrgRoles", new[] { "RoleId" });
            DropIndex("dbo.UserInstanceOrgRoles", new[] { "OrgId" });
            DropIndex("dbo.UserInstanceOrgRoles", new[] { "InstanceId" });
            DropIndex("dbo.UserInstanceOrgRoles", new[] { "UserId" });
            DropIndex("dbo.InstanceOrgs", new[] { "InstanceId" });
            DropIndex("dbo.InstanceApiUsers", new[] { "InstanceId" });
            Sql("update dbo.WebEocs set Description = '' where Description is null");
            AlterColumn("dbo.WebEocs", "Description", c => c.String(maxLength: 500, nullable: false));
            AlterColumn("dbo.ResourceContracts", "CostPerDay", c => c.Double());
            AlterColumn("dbo.DefinitionResourceReferences", "Reference", c => c.String(nullable: false, maxLength: 1000));
            AlterColumn("dbo.DefinitionResourceComments", "Comment", c => c.String(nullable: false, maxLength: 4000));
            AlterColumn("dbo.DefinitionResourceCapabilityTypes", "Attribute", c => c.String(nullable: false, maxLength: 1000));
            AlterColumn("dbo.DefinitionResourceCapabilities", "Notes", c => c.String(nullable: false, maxLength: 1000));
            AlterColumn("dbo.DefinitionResources", "CompositionOrdering", c => c.String(maxLength: 1000));
            AlterColumn("dbo.DefinitionResources", "OverallFunction", c => c.String(maxLength: 1000));
            AlterColumn("dbo.DefinitionResources", "Description", c => c.String(maxLength: 2000));
            AlterColumn("dbo.DefinitionResourceNotes", "Note", c => c.String(nullable: false, maxLength: 4000));
            AlterColumn("dbo.DefinitionPositionTypes", "Description", c => c.String(maxLength: 2000));
            AlterColumn("dbo.DefinitionPositionReferences", "Reference", c => c.String(nullable: false, maxLength: 1000));
            AlterColumn("dbo.DefinitionPositionOrderings", "Specification", c => c.String(nullable: false, maxLength: 1000));
            AlterColumn("dbo.DefinitionPositionCategoryTypes", "Criteria", c => c.String(nullable: false, maxLength: 4000));
            AlterColumn("dbo.DefinitionPositionCategories", "Notes", c => c.String(nullable: false, maxLength: 1000));
            AlterColumn("dbo.DefinitionPositionNotes", "Note", c => c.String(nullable: false, maxLength: 4000));
            AlterColumn("dbo.DefinitionStatus", "Description", c => c.String(maxLength: 2000));
            DropColumn("dbo.WebEocs", "SendInterval");
            DropColumn("dbo.WebEocs", "IsScheduled");
            DropColumn("dbo.Instances", "ApplicationApiUrl");
            DropColumn("dbo.Instances", "IsDirectoryListable");
            DropTable("dbo.WebEocOrgs");
            DropTable("dbo.WebEocData");
            DropTable("dbo.UserInstanceOrgRoles");
            DropTable("dbo.InstanceOrgs");
            DropTable("dbo.InstanceApiUsers");
            DropTable("dbo.ScheduledTasks");
            RenameIndex(table: "dbo.InstanceMetrics", name: "IX_InstanceId", newName: "IX_InstallationId");
            RenameIndex(table: "dbo.DefinitionPositions", name: "IX_CategoryId", newName: "IX_DisciplineId");
            RenameColumn(table: "dbo.DefinitionPositions", name: "CategoryId", newName: "DisciplineId");
            RenameColumn(table: "dbo.InstanceMetrics", name: "InstanceId", newName: "InstallationId");
            RenameIndex(table: "dbo.DefinitionResources", name: "IX_CategoryId", newName: "IX_DisciplineId");
            RenameColumn(table: "dbo.DefinitionResources", name: "CategoryId", newName: "DisciplineId");
            AddColumn("dbo.DefinitionResources", "CategoryId", c => c.Int(nullable: false));
            Sql(
@"update dr set CategoryId = (
        select Id from dbo.CategoryResources cr where Name = (
            select Name from dbo.Categories cr where Id = dr.DisciplineId
        )
    )
    from dbo.DefinitionResources dr");
            CreateIndex("dbo.DefinitionResources", "CategoryId");
            AddForeignKey("dbo.DefinitionResources", "CategoryId", "dbo.CategoryResources", "Id");
            CreateIndex("dbo.UserSettings", "OrgId");
            CreateIndex("dbo.SystemSettings", "ObsoleteStatusId");
            CreateIndex("dbo.SystemSettings", "PublishStatusId");
            CreateIndex("dbo.SystemSettings", "InitialStatusId");
            AddForeignKey("dbo.UserSettings", "UserId", "dbo.Users", "Id");
            AddForeignKey("dbo.UserSettings", "OrgId", "dbo.Orgs", "Id");
            AddForeignKey("dbo.SystemSettings", "PublishStatusId", "dbo.DefinitionStatus", "Id");
            AddForeignKey("dbo.SystemSettings", "ObsoleteStatusId", "dbo.DefinitionStatus", "Id");
            AddForeignKey("dbo.SystemSettings", "InitialStatusId", "dbo.DefinitionStatus", "Id");
            RenameTable(name: "dbo.Instances", newName: "ProductInstallations");
            RenameTable(name: "dbo.InstanceMetrics", newName: "ProductInstallationMetrics");
            RenameTable(name: "dbo.MetricTypes", newName: "ProductMetrics");
            RenameTable(name: "dbo.CriteriaCategories", newName: "CategoryPositions");
            RenameTable(name: "dbo.Categories", newName: "Disciplines");
            DropIndex("dbo.UserTypes", new[] { "Name" });
            Sql("update dbo.Targets set Type = 'ProductInstallation', Name = 'Product Installation' where Type = 'Instance'");
            Sql("update dbo.Targets set Type = 'ProductMetric', Name = 'Product Metric' where Type = 'MetricType'");
            Sql("update dbo.Targets set Type = 'SystemSettings' where Type = 'SystemSetting'");
            Sql("update dbo.Targets set Type = 'UserSettings' where Type = 'UserSetting'");
            Sql("delete dbo.Logs where TargetId = (select Id from dbo.Targets where Type = 'ScheduledTask')");
            Sql("delete dbo.ActionPermissions where TargetId = (select Id from dbo.Targets where Type = 'ScheduledTask')");
            Sql("delete dbo.Targets where Type = 'ScheduledTask'");
            Sql("update dbo.Targets set Type = 'Discipline', Name = 'Discipline' where Type = 'Category'");
            Sql("update dbo.Targets set Type = 'CategoryPosition', Name = 'Position Category' where Type = 'CriteriaCategory'");
            Sql("insert into dbo.Targets (Type, Name) values ('CategoryResource', 'Resource Category')");
            Sql("update dbo.ActionPermissions set Controller = 'Discipline' where Area = '' and Controller = 'Category'");
            Sql("update [dbo].[SystemSettings] set [DataMigrationVersion] = 2");
        }
    }
}

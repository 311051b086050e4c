/*
 * Adds a required integer DataMigrationVersion column to SystemSettings and a uniquely indexed
 * Order column to DefinitionTypes; Down undoes these steps in reverse order.
 */
using System.Data.Entity.Migrations;

namespace Iris.Core.Infrastructure.Migration
{
    public partial class Migration1 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.SystemSettings", "DataMigrationVersion", c => c.Int(nullable: false));
            AddColumn("dbo.DefinitionTypes", "Order", c => c.Int(nullable: false));
            // Copying Id gives existing rows distinct Order values, so the unique index below can
            // be built over them.
            Sql("update [dbo].[DefinitionTypes] set [Order] = [Id]");
            CreateIndex("dbo.DefinitionTypes", "Order", unique:true);
        }
        
        public override void Down()
        {
            DropIndex("dbo.DefinitionTypes", new[] {"Order"});
            DropColumn("dbo.DefinitionTypes", "Order");
            DropColumn("dbo.SystemSettings", "DataMigrationVersion");
        }
    }
}

/*
 * Widens the non-nullable Name column of dbo.Components from 100 to 450 characters on upgrade, and
 * narrows it back on downgrade, keeping its unique index in both directions.
 */
namespace Iris.Core.Infrastructure.Migration
{
    using System;
    using System.Data.Entity.Migrations;

    public sealed partial class Migration5 : DbMigration
    {
        public override void Up()
        {
            // The unique index on Name is dropped first and recreated after the alteration, so the
            // column is never altered while indexed.
            DropIndex("dbo.Components", new[] {"Name"});
            AlterColumn("dbo.Components", "Name", c => c.String(false, 450));
            CreateIndex("dbo.Components", "Name", true);
        }
        
        public override void Down()
        {
            DropIndex("dbo.Components", new[] {"Name"});
            AlterColumn("dbo.Components", "Name", c => c.String(false, 100));
            CreateIndex("dbo.Components", "Name", true);
        }
    }
}

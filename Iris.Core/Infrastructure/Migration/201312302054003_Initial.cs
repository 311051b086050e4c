/*
 * Supplies Entity Framework migration metadata for Initial: a fixed Id, a null Source model, and a
 * Target model read from DatabaseMigrationConfiguration.Target, the same value Migration1 returns.
 */
namespace Iris.Core.Infrastructure.Migration
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class Initial : DbMigration
    {
        string IMigrationMetadata.Id
        {
            get { return "201312301853135_Initial"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return DatabaseMigrationConfiguration.Target; }
        }
    }
}

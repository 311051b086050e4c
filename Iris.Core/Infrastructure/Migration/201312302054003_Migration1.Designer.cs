using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Iris.Core.Infrastructure.Migration
{
    [GeneratedCodeAttribute("EntityFramework.Migrations", "6.0.2-21211")]
    public sealed partial class Migration1 : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Migration1));

        string IMigrationMetadata.Id
        {
            get { return "201312302054003_Migration1"; }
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

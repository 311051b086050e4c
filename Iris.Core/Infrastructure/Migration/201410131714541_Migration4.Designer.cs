namespace Iris.Core.Infrastructure.Migration
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;


    [GeneratedCode("EntityFramework.Migrations", "6.1.2-31219")]
    public sealed partial class Migration4 : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Migration4));
        
        string IMigrationMetadata.Id
        {
            get { return "201410131714541_Migration4"; }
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

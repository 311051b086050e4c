namespace Iris.Core.Infrastructure.Migration
{
    using System.Data.Entity.Migrations;
    
    public sealed partial class Initial : DbMigration
    {
    }
}

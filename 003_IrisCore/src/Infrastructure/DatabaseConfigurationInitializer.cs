using System;
using System.Linq;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.SqlClient;
using System.Configuration;
using Miroro.Common.Core.Infrastructure;
using System.Reflection;
using Iris.Hub.Core.Model;

namespace Iris.Core.Infrastructure
{
    public static class DatabaseConfigurationInitializer
    {
        public static void Initialize(DatabaseSeeder seeder = null)
        {
            if (DatabaseContext.GlobalConfiguration == null)
            {
                string contextName = typeof(DatabaseContext).Name;
                Type[] models = DatabaseConfiguration.GetModelTypes(new Assembly[] 
                {
                    Assembly.Load("Miroro.Common.Core"),
                    Assembly.Load("Belrelin.Core.Model"),
                    Assembly.Load("Iris.Hub.Core.Model"),
                    Assembly.Load("Iris.Core")
                }).Except(new[] { typeof(Release), typeof(ReleaseFile), typeof(ReleaseLink) }).ToArray();

                DatabaseContext.GlobalConfiguration = new DatabaseConfiguration(contextName,
                    models, new MigrateDatabaseToLatestVersion<DatabaseContext, DatabaseMigrationConfiguration>(), seeder);

                DatabaseMigrationConfiguration.InitializeMigrationHistory(contextName);
            }
            else if (seeder != null && DatabaseContext.GlobalConfiguration.Seeder == null)
            {
                DatabaseContext.GlobalConfiguration.Seeder = seeder;
            }
        }
    }

    internal class DatabaseMigrationConfiguration : DbMigrationsConfiguration<DatabaseContext>
    {
        public DatabaseMigrationConfiguration()
        {
            Type initialMigrationOrigin = typeof(Migration.Initial);

            AutomaticMigrationsEnabled = false;
            AutomaticMigrationDataLossAllowed = false;
            MigrationsAssembly = initialMigrationOrigin.Assembly;
            MigrationsNamespace = initialMigrationOrigin.Namespace;
            MigrationsDirectory = @"Infrastructure\Repository\Migration";
            ContextKey = typeof(DatabaseContext).ToString();
        }

        public static void InitializeMigrationHistory(string nameOrConnectionString)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings[nameOrConnectionString].ConnectionString))
                {
                    bool migrationHistoryExists = false;

                    connection.Open();

                    using (SqlCommand command = new SqlCommand())
                    {
                        command.Connection = connection;
                        command.CommandType = System.Data.CommandType.Text;
                        command.CommandText = "select count(*) from __MigrationHistory";

                        migrationHistoryExists = (int)command.ExecuteScalar() == 1;
                    }

                    if (migrationHistoryExists)
                    {
                        IMigrationMetadata metadata = new Migration.Initial();

                        using (SqlCommand command = new SqlCommand())
                        {
                            command.Connection = connection;
                            command.CommandType = System.Data.CommandType.Text;
                            command.CommandText = "update __MigrationHistory set MigrationId = @id";
                            command.Parameters.Add("@id", System.Data.SqlDbType.VarChar).Value = metadata.Id;
                            command.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        protected override void Seed(DatabaseContext context)
        {
            base.Seed(context);

            if (context.LocalConfiguration.Seeder != null)
            {
                context.LocalConfiguration.Seeder.Seed(context);
            }
        }
    }

    internal sealed class DatabaseMigrationConfigurationManual : DatabaseMigrationConfiguration
    {
        static DatabaseMigrationConfigurationManual()
        {
            Iris.Core.Infrastructure.DatabaseConfigurationInitializer.Initialize();
        }

        public DatabaseMigrationConfigurationManual()
        {
            
        }
    }
}

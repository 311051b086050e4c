/*
 * Sets up the Entity Framework configuration shared by DatabaseContext: the model types it maps,
 * migration to the latest version and an optional seeder. Initialize builds that global
 * configuration once and afterwards only attaches a seeder when none is set.
 * DatabaseMigrationConfiguration points Entity Framework at the migrations beside
 * Migration.Initial, and right after the configuration is created a single existing history row is
 * rewritten to Initial's id. Its Seed runs the base seeding and then hands off to the configured
 * seeder. The Manual subclass calls Initialize from its static constructor, so the configuration
 * exists whenever that type is first used on its own.
 */
using System;
using System.Linq;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.Common;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Configuration;
using Miroro.Common.Core.Infrastructure;
using System.Reflection;
using Iris.Hub.Core.Model;

namespace Iris.Core.Infrastructure
{
    public static class DatabaseConfigurationInitializer
    {
        /// <summary>
        /// Repeated calls never rebuild the configuration; a seeder passed later is attached only
        /// if none is set, so a second, different seeder is ignored.
        /// </summary>
        public static void Initialize(DatabaseSeeder seeder = null)
        {
            if (DatabaseContext.GlobalConfiguration == null)
            {
                string contextName = typeof(DatabaseContext).Name;
                // Model types are gathered from four assemblies, then Release, ReleaseFile and
                // ReleaseLink are left out of this context.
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
            // Migration.Initial anchors lookup: migrations are searched in its assembly and
            // namespace.
            Type initialMigrationOrigin = typeof(Migration.Initial);

            // Schema changes happen only through explicit migrations, and none may drop data
            // automatically.
            AutomaticMigrationsEnabled = false;
            AutomaticMigrationDataLossAllowed = false;
            MigrationsAssembly = initialMigrationOrigin.Assembly;
            MigrationsNamespace = initialMigrationOrigin.Namespace;
            MigrationsDirectory = @"Infrastructure\Repository\Migration";
            // History rows are keyed by this full type name.
            ContextKey = typeof(DatabaseContext).ToString();
        }

        /// <summary>
        /// Cached after first computation for the life of the process.
        /// </summary>
        private static string target;

        /// <summary>
        /// The current model (EDMX, gzip, base64) as the designer resources held it: the Target of every migration.
        /// </summary>
        internal static string Target
        {
            get
            {
                if (target == null)
                {
                    using (DatabaseContext context = new DatabaseContext())
                    using (MemoryStream stream = new MemoryStream())
                    {
                        // The gzip and writer are disposed before ToArray so the compressed data
                        // and its footer are flushed into the stream.
                        using (GZipStream gzip = new GZipStream(stream, CompressionMode.Compress))
                        using (XmlWriter writer = XmlWriter.Create(gzip, new XmlWriterSettings { Indent = true }))
                        {
                            EdmxWriter.WriteEdmx(context, writer);
                        }
                        target = Convert.ToBase64String(stream.ToArray());
                    }
                }
                return target;
            }
        }

        /// <summary>
        /// Any failure, such as a missing connection string entry, a missing history table or a
        /// query error, is caught and ignored, so startup continues.
        /// </summary>
        public static void InitializeMigrationHistory(string nameOrConnectionString)
        {
            try
            {
                ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[nameOrConnectionString];
                DbProviderFactory factory = DbProviderFactories.GetFactory(settings.ProviderName);
                using (DbConnection connection = factory.CreateConnection())
                {
                    bool migrationHistoryExists = false;

                    connection.ConnectionString = settings.ConnectionString;
                    connection.Open();

                    using (DbCommand command = connection.CreateCommand())
                    {
                        command.CommandType = System.Data.CommandType.Text;
                        command.CommandText = "select count(*) from \"__MigrationHistory\"";

                        // Only a count of exactly 1 qualifies; 0 or several rows leave the history
                        // untouched.
                        migrationHistoryExists = Convert.ToInt32(command.ExecuteScalar()) == 1;
                    }

                    if (migrationHistoryExists)
                    {
                        IMigrationMetadata metadata = new Migration.Initial();

                        using (DbCommand command = connection.CreateCommand())
                        {
                            command.CommandType = System.Data.CommandType.Text;
                            // The statement has no filter, so it relies on the single-row check
                            // above to touch just that row.
                            command.CommandText = "update \"__MigrationHistory\" set \"MigrationId\" = @id";
                            DbParameter parameter = command.CreateParameter();
                            parameter.ParameterName = "@id";
                            parameter.DbType = System.Data.DbType.AnsiString;
                            parameter.Value = metadata.Id;
                            command.Parameters.Add(parameter);
                            command.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Runs the base seeding first, then the seeder from the context's configuration when one
        /// is set.
        /// </summary>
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
        /// <summary>
        /// Runs before the first instance is created, so the global configuration exists before
        /// migration settings are used.
        /// </summary>
        static DatabaseMigrationConfigurationManual()
        {
            Iris.Core.Infrastructure.DatabaseConfigurationInitializer.Initialize();
        }

        public DatabaseMigrationConfigurationManual()
        {
            
        }
    }
}

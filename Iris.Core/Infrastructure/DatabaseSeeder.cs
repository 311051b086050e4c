/*
 * Fills an empty database with baseline rows and then applies numbered data migrations. Seed
 * treats the database as new when no SystemSetting row exists, and only then runs the seeding
 * steps in a fixed order on one shared DatabaseContext. Most steps save before returning, so later
 * steps can read what earlier ones stored: settings look up definition statuses by name, and
 * security seeding stores targets, operations and orgs before roles, users and permissions. The
 * migration table is passed to ExecuteDataMigrations on every call, whether or not seeding ran.
 */
namespace Iris.Core.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Management;
    using Iris.Core.Model;
    using Iris.Hub.Core.Model;
    using Microsoft.SqlServer.Management.Smo;
    using Miroro.Common.Core.Infrastructure;
    using Miroro.Common.Core.Model;
    using Miroro.Common.Core.Utility;
    using Belrelin.Core.Model;

    /// <summary>
    /// Seeder for the database.
    /// </summary>
    public sealed partial class DatabaseSeeder : IDatabaseSeeder
    {
        /// <summary>
        /// Holds the application settings.
        /// </summary>
        private ApplicationSettings _appSettings;

        /// <summary>
        /// Holds the password utility.
        /// </summary>
        private IPasswordUtility _passwordUtility;

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseSeeder" /> class.
        /// </summary>
        /// <param name="appSettings">A list of application settings.</param>
        /// <param name="passwordUtility">The password utilities.</param>
        public DatabaseSeeder(ApplicationSettings appSettings, IPasswordUtility passwordUtility)
        {
            this._appSettings = appSettings;
            this._passwordUtility = passwordUtility;
        }

        /// <summary>
        /// Seeds a database.
        /// </summary>
        /// <param name="context">The context.</param>
        public void Seed(DatabaseContext context)
        {
            // Check to see if the setting table is empty.
            if (!context.Set<SystemSetting>().Any())
            {
                // Populate the database with base seed data.
                this.SeedInstanceData(context);
                this.SeedDefinitionData(context);
                // Must follow SeedDefinitionData, because SeedSettingsData resolves the Draft,
                // Published and Obsolete status ids with Single, which throws unless exactly one
                // row matches each name.
                this.SeedSettingsData(context);
                this.SeedSecurityData(context);
                SeedLoggingData(context);
                this.SeedResourceData(context);
                this.SeedFileData(context);
            }

            // Runs on every call, after any first-time seeding. The keys number the migrations,
            // and SeedSettingsData starts the DataMigrationVersion setting at 0.
            ExecuteDataMigrations(context, new Dictionary<int, Action<DatabaseContext>>()
            {
                { 1, this.DataMigration1 },
                { 2, this.DataMigration2 },
                { 3, this.DataMigration3 },
                { 4, this.DataMigration4 },
                { 5, this.DataMigration5 }
            });
        }

        /// <summary>
        /// Seeds the instance data.
        /// </summary>
        /// <param name="context">The context.</param>
        private void SeedInstanceData(DatabaseContext context)
        {
            var metricSet = context.Set<InstanceMetric>();
            var set = context.Set<Instance>();
            // Updated is set to SqlDateTime.MinValue, the earliest value a SQL Server datetime can
            // hold, rather than DateTime.MinValue. Without a configured version, new Version()
            // gives "0.0".
            var instance = new Instance
            {
                Name = this._appSettings.GetValue<string>(CustomSettings.InstanceName, "[Instance Name]"),
                InstanceId = Guid.NewGuid().ToString(),
                Version = this._appSettings.GetValue<Version>(Settings.Version, new Version()).ToString(),
                IsSending = true,
                Updated = SqlDateTime.MinValue.Value,
                OperatingSystem = OsVersion.getOSInfo(),
                Database = this.GetDatabase(),
                IpAddress = "N/A",
                TotalUpdates = default(int)
            };

            // Saving here, before the metrics are built, is what lets instance.Id hold the stored
            // key that each InstanceMetric references.
            instance = set.Add(instance);
            context.SaveChanges();

            // The returned value is the whole MetricType set, so this loop queries the database
            // and adds one metric row for every stored metric type, not only the ones just added.
            var metricTypes = SeedInstanceMetrics(context);
            foreach (var metricType in metricTypes)
            {
                metricSet.Add(new InstanceMetric
                {
                    InstanceId = instance.Id,
                    MetricId = metricType.Id,
                    IsSending = true,
                    Updated = SqlDateTime.MinValue.Value,
                    IpAddress = "N/A",
                    Total = default(int),
                    TotalUpdates = default(int)
                });
            }

            // Saves all metric rows together.
            context.SaveChanges();
        }

        /// <summary>
        /// Gets the database version.
        /// </summary>
        /// <returns>The database version.</returns>
        private string GetDatabase()
        {
            // No default is passed here, unlike the other settings reads.
            var connectionString = this._appSettings.GetValue<string>(CustomSettings.ConnectionString);
            var server = new Server(new Microsoft.SqlServer.Management.Common.ServerConnection { ConnectionString = connectionString });
            // Reading Product, Edition and Version makes SMO query the server. The three values
            // are joined with single spaces into one descriptive string.
            return string.Join(" ", server.Product, server.Edition, server.Version);
        }

        /// <summary>
        /// Seeds the instance metric types.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>The metric types.</returns>
        private static IEnumerable<MetricType> SeedInstanceMetrics(DatabaseContext context)
        {
            var metricTypeSet = context.Set<MetricType>();
            var metricTypeEnum = typeof(MetricTypeValue);
            foreach (var value in Enum.GetValues(metricTypeEnum))
            {
                // Matching on Name means a rerun updates the description of an existing metric
                // type instead of adding a duplicate.
                metricTypeSet.AddOrUpdate(q => q.Name, new MetricType
                {
                    Name = value.ToString(),
                    Description = metricTypeEnum.GetDescription(value.ToString()),
                });
            }

            context.SaveChanges();
            // Returns the DbSet itself rather than a list, so each enumeration by the caller runs
            // a fresh query.
            return metricTypeSet;
        }

        /// <summary>
        /// Seeds the setting data.
        /// </summary>
        /// <param name="context">The context.</param>
        private void SeedSettingsData(DatabaseContext context)
        {
            var definitionStatusSet = context.Set<DefinitionStatus>();
            var set = context.Set<SystemSetting>();
            var draftId = definitionStatusSet.Where(s => s.Name.Equals("Draft", StringComparison.OrdinalIgnoreCase)).Select(s => s.Id).Single();
            var publishedId = definitionStatusSet.Where(s => s.Name.Equals("Published", StringComparison.OrdinalIgnoreCase)).Select(s => s.Id).Single();
            var obsoleteId = definitionStatusSet.Where(s => s.Name.Equals("Obsolete", StringComparison.OrdinalIgnoreCase)).Select(s => s.Id).Single();

            // This overload matches existing rows by entity key. Values are stored as strings, so
            // a page size that is not configured becomes "25", and the interval defaults 168 and 4
            // become "168" and "4". The status id settings fall back to the ids looked up above.
            set.AddOrUpdate(
                new SystemSetting
                {
                    Name = Settings.DataMigrationVersion.ToString(),
                    Value = 0.ToString()
                },
                new SystemSetting
                {
                    Name = Settings.PageSize.ToString(),
                    Value = this._appSettings.GetValue<int>(Settings.PageSize, 25).ToString()
                },
                new SystemSetting
                {
                    Name = CustomSettings.MetricsSendInterval.ToString(),
                    Value = this._appSettings.GetValue<double>(CustomSettings.MetricsSendInterval, 168).ToString()
                },
                new SystemSetting
                {
                    Name = CustomSettings.ReleaseCheckInterval.ToString(),
                    Value = this._appSettings.GetValue<double>(CustomSettings.ReleaseCheckInterval, 4).ToString()
                },
                new SystemSetting
                {
                    Name = CustomSettings.IsUpdateAvailable.ToString(),
                    Value = false.ToString()
                },
                new SystemSetting
                {
                    Name = CustomSettings.InitialStatusId.ToString(),
                    Value = this._appSettings.GetValue<int>(CustomSettings.InitialStatusId, draftId).ToString()
                },
                new SystemSetting
                {
                    Name = CustomSettings.PublishStatusId.ToString(),
                    Value = this._appSettings.GetValue<int>(CustomSettings.PublishStatusId, publishedId).ToString()
                },
                new SystemSetting
                {
                    Name = CustomSettings.ObsoleteStatusId.ToString(),
                    Value = this._appSettings.GetValue<int>(CustomSettings.ObsoleteStatusId, obsoleteId).ToString()
                });

            context.SaveChanges();
        }

        /// <summary>
        /// Seeds the Security Data
        /// </summary>
        /// <param name="context">DatabaseContext</param>
        private void SeedSecurityData(DatabaseContext context)
        {
            // Order matters here: targets and operations are added first, the orgs are saved, and
            // only then are roles, users and permissions seeded against them.
            var orgSet = context.Set<Org>();
            var modelEntityTypes = GetModelEntityTypes(context);
            // Maps each model class name to its Target Id. Roles and action permissions use this
            // map to refer to targets.
            var targetIdByType = this.SeedTargets(context, modelEntityTypes);
            // SeedOperations does not save its own changes; they are written by the SaveChanges
            // call below, together with the orgs.
            SeedOperations(context);

            // The two orgs get fixed Ids 1 and 2 and are matched on Id, so reruns update them
            // rather than adding new rows. The same objects are passed on to SeedUsers.
            var adminOrg = new Org { Id = 1, Name = "All" };
            orgSet.AddOrUpdate(q => q.Id, adminOrg);

            var defaultOrg = new Org { Id = 2, Name = "Default" };
            orgSet.AddOrUpdate(q => q.Id, defaultOrg);

            context.SaveChanges();
            SeedRoles(context, targetIdByType);
            SeedUsers(context, adminOrg, defaultOrg);
            SeedActionPermissions(context, modelEntityTypes, targetIdByType);
            SeedResetQuestions(context);

            context.SaveChanges();
        }

        /// <summary>
        /// Gets all model classes derived from the model entity.
        /// </summary>
        /// <param name="context">The database context.</param>
        /// <returns>All model classes.</returns>
        private static IEnumerable<Type> GetModelEntityTypes(DatabaseContext context)
        {
            var entityType = typeof(ModelEntity);
            // IsSubclassOf leaves out ModelEntity itself but includes indirect subclasses. The
            // query is lazy, so it is evaluated again each time a caller enumerates it, once in
            // SeedTargets and once in SeedActionPermissions.
            return context.LocalConfiguration.ModelTypes.Where(mt => mt.IsSubclassOf(entityType));
        }

        /// <summary>
        /// Seeds the targets.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="targetTypes">The target types.</param>
        /// <returns>The target type with its lookup value.</returns>
        private IDictionary<string, int> SeedTargets(DatabaseContext context, IEnumerable<Type> targetTypes)
        {
            var targetSet = context.Set<Target>();
            foreach (var targetType in targetTypes)
            {
                // Targets are matched by the class's simple Name, so a rerun refreshes the
                // description-based display name.
                targetSet.AddOrUpdate(m => m.Type, new Target
                {
                    Name = targetType.GetDescription(),
                    Type = targetType.Name
                });
            }

            context.SaveChanges();
            // Built from every Target row in the database. ToDictionary throws if two rows share
            // the same Type.
            return targetSet.Select(t => t).ToDictionary(m => m.Type, m => m.Id);
        }

        /// <summary>
        /// Seeds defined operations.
        /// </summary>
        /// <param name="context">The context.</param>
        private static void SeedOperations(DatabaseContext context)
        {
            var operationSet = context.Set<Operation>();
            var operationTypeEnum = typeof(OperationType);
            foreach (var value in Enum.GetValues(operationTypeEnum))
            {
                // Rows are matched on the description-derived Name, while Id is taken from the
                // enum's integer value, for example 3 for a member declared as 3.
                operationSet.AddOrUpdate(q => q.Name,
                    new Operation
                    {
                        Id = (int)value,
                        Name = operationTypeEnum.GetDescription(value.ToString())
                    });
            }

            operationTypeEnum = typeof(CustomOperationType);
            foreach (var value in Enum.GetValues(operationTypeEnum))
            {
                // CustomOperationType values for which Operation.IsCustomValue returns false are
                // skipped and no row is written for them.
                if (Operation.IsCustomValue((int)value))
                {
                    operationSet.AddOrUpdate(q => q.Name,
                         new Operation
                         {
                             Id = (int)value,
                             Name = operationTypeEnum.GetDescription(value.ToString())
                         });
                }
            }
        }
    }
}

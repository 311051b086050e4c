/*
 * Tests the database start-up path against one shared database. DatabaseFixture drops the database
 * named by the "DatabaseContext" connection string and the App_Data folder, then calls Start.
 * Start clears DatabaseContext.GlobalConfiguration, registers a DatabaseSeeder through
 * DatabaseConfigurationInitializer and opens one context. xUnit builds that fixture once for every
 * class marked [Collection("Database")], so those classes share the freshly migrated and seeded
 * data and their tests do not run in parallel with each other. The tests check the applied
 * migrations and seed rows, a repository round trip, and that a second start in another
 * application domain changes no counts.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Linq;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Resource;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Mvc.Security;
using Xunit;

namespace Iris.Tests
{
    /// <summary>What the start will do on an empty database (the one of the "DatabaseContext" connection string, dropped first).</summary>
    public class DatabaseFixture
    {
        public DatabaseFixture()
        {
            // Dropping first makes each run start empty, which is what lets the seed counts
            // asserted below be exact.
            Database.Delete("DatabaseContext");
            var appData = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data"); // the uploads and backups of the database dropped
            // The Exists check avoids the exception Directory.Delete throws for a missing folder;
            // the true argument removes the folder's contents with it.
            if (System.IO.Directory.Exists(appData)) System.IO.Directory.Delete(appData, true);
            Start();
        }

        /// <summary>
        /// Static and parameterless so it can be passed as the callback to AppDomain.DoCallBack in
        /// SecondStartAppliesNothingAndKeepsTheData, as well as called by the constructor.
        /// </summary>
        public static void Start()
        {
            // GlobalConfiguration is static, so clearing it before Initialize keeps a repeated
            // Start in one domain from starting with the value an earlier call left.
            DatabaseContext.GlobalConfiguration = null;
            // The seeder gets settings built from this test assembly's appSettings and a
            // PasswordUtility, the same class the first test uses to check the seeded admin
            // password.
            DatabaseConfigurationInitializer.Initialize(new DatabaseSeeder(new ApplicationSettings(ConfigurationManager.AppSettings), new PasswordUtility()));
            // The empty block only creates and disposes a context; the tests then expect the
            // migrations applied and the seed rows present.
            using (DatabaseContext.GetContext())
            {
            }
        }

        public static string[] AppliedMigrations(DatabaseContext context)
        {
            // Sorted by MigrationId so the result can be compared element by element with the
            // sorted ids of the local migration classes.
            return context.Database.SqlQuery<string>("select \"MigrationId\" from \"__MigrationHistory\" order by \"MigrationId\"").ToArray();
        }
    }

    /// <summary>
    /// The collection name links this fixture to every test class carrying
    /// [Collection("Database")].
    /// </summary>
    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }

    [Collection("Database")]
    public class DatabaseTests
    {
        [Fact]
        public void FreshDatabaseIsMigratedAndSeeded()
        {
            // Finds each non-abstract DbMigration type in the seeder's assembly and instantiates
            // it to read its Id through IMigrationMetadata; the ordinal sort gives a fixed order
            // for the comparison.
            string[] local = typeof(DatabaseSeeder).Assembly.GetTypes()
                .Where(t => typeof(DbMigration).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => ((IMigrationMetadata)Activator.CreateInstance(t)).Id).OrderBy(id => id, StringComparer.Ordinal).ToArray();
            using (DatabaseContext context = DatabaseContext.GetContext())
            {
                // A new migration class changes this count as well as the comparison on the next
                // line.
                Assert.Equal(7, local.Length);
                // Both arrays are sorted, so equality means exactly these migrations were applied,
                // none missing and none extra.
                Assert.Equal(local, DatabaseFixture.AppliedMigrations(context));

                // Single throws when the seed made no admin or more than one, so this line also
                // checks uniqueness.
                User admin = context.Set<User>().Single(u => u.Username == "admin");
                // The stored password is checked through PasswordUtility.IsMatch against the plain
                // text, not compared as a string.
                Assert.True(new PasswordUtility().IsMatch(context.Set<UserPassword>().Single(p => p.ParentId == admin.Id).Password, "admin123"));
                Role administrator = context.Set<Role>().Single(r => r.Name == "System Administrator");
                Assert.Contains(context.Set<UserOrgRole>(), r => r.ParentId == admin.Id && r.OrgId == 1 && r.RoleId == administrator.Id);
                // The administrator's permission points at the all-targets id with the All
                // operation; the next line checks that target's Type.
                Assert.Contains(context.Set<RolePermission>(), p => p.ParentId == administrator.Id && p.TargetId == Target.AllTargetsId && p.OperationId == (int)OperationType.All);
                Assert.Equal("Object", context.Set<Target>().Find(Target.AllTargetsId).Type);
                Assert.Contains(context.Set<Target>(), t => t.Type == "Resource");
                // Only a lower bound for action permissions, unlike the exact counts of the lookup
                // tables below.
                Assert.True(context.Set<ActionPermission>().Count() > 250);
                Assert.Equal(new[] { "All", "Default" }, context.Set<Org>().OrderBy(o => o.Id).Select(o => o.Name).ToArray());
                Assert.Equal(4, context.Set<DefinitionStatus>().Count());
                Assert.Equal(9, context.Set<Category>().Count());
                Assert.Equal(31, context.Set<CoreCapability>().Count());
                Assert.Equal(13, context.Set<Kind>().Count());
                // The setting's value is text, hence the comparison with the string "5".
                Assert.Equal("5", context.Set<SystemSetting>().Single(s => s.Name == "DataMigrationVersion").Value);
                Assert.Equal("IRIS Test", context.Set<Instance>().Single().Name);
            }
        }

        [Fact]
        public void RepositoryAddsReadsUpdatesAndRemoves()
        {
            int id;
            // Each step opens a new repository over a new context, so every read comes from the
            // database and not from the tracked entities of the step before.
            using (DatabaseRepository repository = new DatabaseRepository(DatabaseContext.GetContext()))
            {
                Manufacturer added = repository.Add(new Manufacturer { OrgId = 2, Name = "Acme Test", Models = new List<ManufacturerModel> { new ManufacturerModel { Name = "M1" } } });
                repository.Save();
                // Read after Save, when the added entity carries the Id the database generated.
                id = added.Id;
            }
            using (DatabaseRepository repository = new DatabaseRepository(DatabaseContext.GetContext()))
            {
                // The name is looked up in different case from the stored "Acme Test", so the test
                // expects GetByName to match without regard to case.
                Manufacturer manufacturer = repository.GetByName<Manufacturer>("ACME test");
                Assert.Equal(id, manufacturer.Id);
                Assert.Equal("M1", manufacturer.Models.Single().Name);
                manufacturer.Description = "Updated";
                repository.Update(manufacturer);
                repository.Save();
            }
            using (DatabaseRepository repository = new DatabaseRepository(DatabaseContext.GetContext()))
            {
                Manufacturer manufacturer = repository.Get<Manufacturer>(id);
                Assert.Equal("Updated", manufacturer.Description);
                ManufacturerModel m1 = manufacturer.Models.Single();
                // UpdateFull gets a detached graph: the existing model by its Id with a new name,
                // and a model with no Id; the next step expects one renamed and one added.
                repository.UpdateFull(new Manufacturer
                {
                    Id = id, OrgId = 2, Name = "Acme Test", Description = "Unified",
                    Models = new List<ManufacturerModel> { new ManufacturerModel { Id = m1.Id, ParentId = id, Name = "M1 renamed" }, new ManufacturerModel { ParentId = id, Name = "M2" } }
                });
                repository.Save();
            }
            using (DatabaseRepository repository = new DatabaseRepository(DatabaseContext.GetContext()))
            {
                Manufacturer manufacturer = repository.Get<Manufacturer>(id);
                Assert.Equal("Unified", manufacturer.Description);
                Assert.Equal(new[] { "M1 renamed", "M2" }, manufacturer.Models.Select(m => m.Name).OrderBy(n => n).ToArray());
                // The children are removed before the parent, and the last step checks that no
                // model rows with this ParentId remain.
                repository.RemoveChildren(manufacturer);
                repository.Remove<Manufacturer>(id);
                repository.Save();
            }
            using (DatabaseRepository repository = new DatabaseRepository(DatabaseContext.GetContext()))
            {
                // GetByName returns null when nothing matches.
                Assert.Null(repository.GetByName<Manufacturer>("Acme Test"));
                Assert.Empty(repository.GetAll<ManufacturerModel>().Where(m => m.ParentId == id));
            }
        }

        [Fact]
        public void SecondStartAppliesNothingAndKeepsTheData()
        {
            // Each call opens its own context and returns the migration count and the row counts
            // of users, roles, targets, action permissions and system settings, in that order.
            Func<int[]> counts = () =>
            {
                using (DatabaseContext context = DatabaseContext.GetContext())
                {
                    return new[] { DatabaseFixture.AppliedMigrations(context).Length, context.Set<User>().Count(), context.Set<Role>().Count(),
                        context.Set<Target>().Count(), context.Set<ActionPermission>().Count(), context.Set<SystemSetting>().Count() };
                }
            };
            int[] before = counts();

            // A second start is a new process: EF runs an initializer once per application domain.
            AppDomain start = AppDomain.CreateDomain("second start", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // Start runs inside the new domain, which has the same setup information and so
                // the same configuration and base directory; unlike the fixture constructor, it
                // drops nothing.
                start.DoCallBack(DatabaseFixture.Start);
            }
            finally
            {
                // Unloading in finally releases the domain even when Start throws.
                AppDomain.Unload(start);
            }

            // Equal arrays mean the second start applied no migration and added no seed rows.
            Assert.Equal(before, counts());
        }
    }
}

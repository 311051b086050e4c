/*
 * Fills reference lookup tables (resource kinds, components, metrics, asset statuses, phone and
 * contact types, MIME types) through the Entity Framework context, and tracks release version and
 * data-migration progress. Each seeding method upserts rows with AddOrUpdate keyed on Name, so
 * running it again matches existing rows by name instead of inserting duplicates, and then commits
 * with SaveChanges. UpdateRelease compares the stored instance version with the configured one and
 * refreshes instance details only when they differ. ExecuteDataMigrations runs numbered actions
 * whose number is above a stored counter and saves after each, so migrations that finished stay
 * committed if a later one throws.
 */
namespace Iris.Core.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    using System.Linq;
    using Iris.Core.Model;

    using Iris.Hub.Core.Model;

    using Miroro.Common.Core.Infrastructure;
    using Miroro.Common.Core.Model;
    using Miroro.Common.Core.Utility;

    using Belrelin.Core.Model;
    using Belrelin.Core.Model.Resource;

    public sealed partial class DatabaseSeeder : IDatabaseSeeder
    {
        /// <summary>
        /// Seed Resource kinds
        /// </summary>
        /// <param name="context"></param>
        private static void SeedKinds(DatabaseContext context)
        {
            // Each AddOrUpdate call below looks up an existing Kind by Name; because Name is the
            // only value set, an already seeded kind is left as it is and only missing names are
            // added.
            var kinds = context.Set<Kind>();

            // Seeds
            kinds.AddOrUpdate(q => q.Name, new Kind { Name = "Aircraft" });
            kinds.AddOrUpdate(q => q.Name, new Kind { Name = "Aircraft/Team" });
            kinds.AddOrUpdate(q => q.Name, new Kind { Name = "Equipment" });
            kinds.AddOrUpdate(q => q.Name, new Kind { Name = "Equipment, Personnel, Vehicle" });
            kinds.AddOrUpdate(q => q.Name, new Kind { Name = "Other - Crew" });
            kinds.AddOrUpdate(q => q.Name, new Kind { Name = "Personnel" });
            kinds.AddOrUpdate(q => q.Name, new Kind { Name = "Services" });
            kinds.AddOrUpdate(q => q.Name, new Kind { Name = "Supplies" });
            kinds.AddOrUpdate(q => q.Name, new Kind { Name = "Team" });
            kinds.AddOrUpdate(q => q.Name, new Kind { Name = "Team, Personnel" });
            kinds.AddOrUpdate(q => q.Name, new Kind { Name = "Unit/Equipment" });
            kinds.AddOrUpdate(q => q.Name, new Kind { Name = "Vehicle" });
            kinds.AddOrUpdate(q => q.Name, new Kind { Name = "Vehicle, Team" });

            // Nothing is written until this call, so all thirteen kinds are committed together.
            context.SaveChanges();
        }

        /// <summary>
        /// Seed Resource Components
        /// </summary>
        /// <param name="context"></param>
        private static void SeedComponents(DatabaseContext context)
        {
            // Seeded the same way as kinds: matched on Name, with missing rows added and existing
            // ones kept.
            var components = context.Set<Component>();

            // Seeds
            components.AddOrUpdate(q => q.Name, new Component { Name = "Equipment" });
            components.AddOrUpdate(q => q.Name, new Component { Name = "Personnel" });
            components.AddOrUpdate(q => q.Name, new Component { Name = "Supplies" });
            components.AddOrUpdate(q => q.Name, new Component { Name = "Team" });
            components.AddOrUpdate(q => q.Name, new Component { Name = "Vehicles" });

            context.SaveChanges();
        }

        /// <summary>
        /// Seed Resource Metrics
        /// </summary>
        /// <param name="context"></param>
        private static void SeedMetrics(DatabaseContext context)
        {
            // Metric rows are upserted by Name exactly like kinds and components, then saved in
            // one call.
            var metrics = context.Set<Metric>();

            // Seeds
            metrics.AddOrUpdate(q => q.Name, new Metric { Name = "Gallons" });
            metrics.AddOrUpdate(q => q.Name, new Metric { Name = "Per person" });
            metrics.AddOrUpdate(q => q.Name, new Metric { Name = "Per task force" });
            metrics.AddOrUpdate(q => q.Name, new Metric { Name = "Per team" });
            metrics.AddOrUpdate(q => q.Name, new Metric { Name = "Per unit" });
            metrics.AddOrUpdate(q => q.Name, new Metric { Name = "Per vehicle" });

            context.SaveChanges();
        }

        private void SeedResourceData(DatabaseContext context)
        {
            var resourceKinds = context.Set<AssetStatus>();
            var phoneTypes = context.Set<PhoneType>();
            var contactTypes = context.Set<ContactType>();

            // Seed Resource Statuses
            var type = typeof(AssetStatusType);
            // Enum.GetValues yields one entry per defined value; each row's Name comes from
            // GetDescription on the member name, and since Name is the match key, a changed
            // description adds a new row rather than renaming the old one.
            foreach (AssetStatusType entry in Enum.GetValues(type))
            {
                resourceKinds.AddOrUpdate(
                    q => q.Name,
                    new AssetStatus { Type = entry, Name = type.GetDescription(entry.ToString()) });
            }

            // Seed Phone Types
            type = typeof(PhoneTypeValue);
            // Same pattern as the statuses: one row per PhoneTypeValue member, matched by its
            // description.
            foreach (PhoneTypeValue entry in Enum.GetValues(type))
            {
                phoneTypes.AddOrUpdate(
                    q => q.Name,
                    new PhoneType { Type = entry, Name = type.GetDescription(entry.ToString()) });
            }

            // Seed Contact Types
            type = typeof(ContactTypeValue);
            // Same pattern again for ContactTypeValue, keyed on the description text.
            foreach (ContactTypeValue entry in Enum.GetValues(type))
            {
                contactTypes.AddOrUpdate(
                    q => q.Name,
                    new ContactType { Type = entry, Name = type.GetDescription(entry.ToString()) });
            }

            // A single SaveChanges commits statuses, phone types and contact types together.
            context.SaveChanges();
        }

        /// <summary>
        /// Seed file-related data
        /// </summary>
        /// <param name="context"></param>
        private void SeedFileData(DatabaseContext context)
        {
            var mimeTypes = context.Set<MimeType>();

            // Seed Mime-Types
            var mimes = new Dictionary<string, FileType>
                            {
                                { "image/jpeg", FileType.Image },
                                { "image/pjpeg", FileType.Image },
                                { "image/gif", FileType.Image },
                                { "image/png", FileType.Image },
                                { "text/plain", FileType.Text },
                                { "application/octet-stream", FileType.Other }
                            };

            // The MIME string is the match key, so an existing row with one of these names gets
            // its FileType overwritten with the value from this dictionary.
            foreach (var entry in mimes)
            {
                mimeTypes.AddOrUpdate(q => q.Name, new MimeType { Name = entry.Key, FileType = entry.Value } );
            }

            context.SaveChanges();
        }

        /// <summary>
        /// Update the release number
        /// </summary>
        /// <param name="context"></param>
        private void UpdateRelease(DatabaseContext context)
        {
            var settings = context.Set<SystemSetting>();

            //// Update the database
            var instance = context.Set<Instance>().Single(i => i.Id == 1);

            // If the setting is absent the default new Version() is used, whose ToString gives
            // "0.0"; the comparison below is on strings, so any textual difference counts as a new
            // release.
            var newVersion = _appSettings.GetValue<Version>(Settings.Version, new Version()).ToString();

            // On a version change the IsDirectoryInfoUpdated setting is upserted with the text
            // "False"; when versions match nothing changes but SaveChanges still runs.
            if (instance.Version != newVersion)
            {
                // Update IsDirectoryInfoUpdated flag
                settings.AddOrUpdate(
                        m => m.Name,
                        new SystemSetting { Name = CustomSettings.IsDirectoryInfoUpdated.ToString(), Value = false.ToString(), });

                // Save new version 
                instance.Version = newVersion;

                // Operating system and database details are refreshed only alongside a version
                // change.
                instance.OperatingSystem = OsVersion.getOSInfo();
                instance.Database = GetDatabase();
            }

            context.SaveChanges();
        }

        /// <summary>
        /// Execute data migrations in order.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="migrationMap"></param>
        private static void ExecuteDataMigrations(
            DatabaseContext context,
            Dictionary<int, Action<DatabaseContext>> migrationMap)
        {
            var settings = context.Set<SystemSetting>();

            // The counter setting is read again on every pass; it is the same tracked entity, so
            // it already holds the number written by the previous migration. Single throws unless
            // exactly one setting has that name, and int.Parse throws on a non-numeric value.
            foreach (var entry in migrationMap)
            {
                // Example: a stored value of "1" with keys 1 and 2 skips key 1, runs key 2, sets
                // the value to "2" and saves, so a rerun skips both.
                var migrationNumber = entry.Key;
                var action = entry.Value;

                // Get the setting
                var settingEntry = settings.Single(
                    ss => ss.Name.Equals(Settings.DataMigrationVersion.ToString(), StringComparison.OrdinalIgnoreCase));

                // If the migration number is lower
                if (int.Parse(settingEntry.Value) < migrationNumber)
                {
                    // Perform work
                    action(context);

                    // Update the setting
                    settingEntry.Value = migrationNumber.ToString();

                    // Commit
                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Calls no SaveChanges itself; its edits are committed by ExecuteDataMigrations together
        /// with the updated counter.
        /// </summary>
        private void DataMigration1(DatabaseContext context)
        {
            var definition = context.Set<DefinitionType>();
            var mimeTypes = context.Set<MimeType>();

            // Assign the default order
            var order = 0;
            // Definitions are numbered by name from 1, because the prefix increment runs before
            // assignment: names "A", "B", "C" get orders 1, 2, 3.
            foreach (var entry in definition.OrderBy(m => m.Name))
            {
                entry.Order = ++order;
            }

            var mimes = new Dictionary<string, FileType>
                            {
                                { "image/tiff", FileType.Image },
                                { "image/bmp", FileType.Image }
                            };

            // Adds TIFF and BMP as image types using the same name-keyed upsert as SeedFileData.
            foreach (var entry in mimes)
            {
                mimeTypes.AddOrUpdate(q => q.Name, new MimeType { Name = entry.Key, FileType = entry.Value });
            }
        }
    }
}

/*
 * Exercises the backup screens end to end through a Site fixture. Each test builds a site, drives
 * BackupController actions through fresh requests, and checks the outcome on disk or through
 * IBackupService. Every test except the refusal test starts from the Create helper. That helper
 * posts a backup and then finds it again by its name, so each test uses a distinct name. Edit,
 * restore, delete and cleanup all address a backup by its Timestamp. Because the class sits in the
 * xUnit "Database" collection, it does not run in parallel with other tests in that collection.
 */
using System.IO;
using System.Linq;
using System.Web.Mvc;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Iris.Mvc.Controllers;
using Miroro.Common.Core.Infrastructure;
using Xunit;

namespace Iris.Tests
{
    /// <summary>Backups from BackupController's screens: the database (SMO stand-in on PostgreSQL), the uploads and the metadata.</summary>
    [Collection("Database")]
    public class BackupTests
    {
        /// <summary>
        /// Checks that the controller answers with a redirect, then reads the backup back through a
        /// fresh request. Single throws if no backup or more than one backup carries the name, so
        /// the name acts as the lookup key.
        /// </summary>
        private static Backup Create(Site site, string name)
        {
            Assert.IsType<RedirectToRouteResult>(site.Request().Controller<BackupController>().Create(new Backup { Name = name, Description = "Made by a test" }));
            return site.Request().Resolve<IBackupService>().GetAll().Single(b => b.Name == name);
        }

        [Fact]
        public void BackupHoldsTheDatabaseTheUploadsAndItsMetadata()
        {
            using (var site = new Site())
            {
                var backup = Create(site, "Backup created");
                Assert.True(File.Exists(backup.DatabasePath) && File.Exists(backup.FileUploadsPath) && File.Exists(backup.MetadataPath));
            }
        }

        [Fact]
        public void RestoreBringsBackTheEarlierDataAndUploads()
        {
            using (var site = new Site())
            {
                // The uploads directory may not exist yet, so it is created before the marker file
                // is written. The marker is captured by the backup and deleted afterwards, so its
                // return after the restore shows the uploads were restored.
                string uploads = site.Resolve<IFileManager>().BasePath;
                Directory.CreateDirectory(uploads);
                File.WriteAllText(Path.Combine(uploads, "before-restore"), "kept");
                var backup = Create(site, "Backup restored");
                // This location is added only after the backup. Its absence after the restore
                // shows that the database was rolled back too.
                site.Request().Controller<LocationController>().Create(new Location { Name = "Depot after backup", OrgId = 2 }, "save-close");
                File.Delete(Path.Combine(uploads, "before-restore"));
                Assert.IsType<RedirectToRouteResult>(site.Request().Controller<BackupController>().Restore(backup.Timestamp, new FormCollection()));
                Assert.Null(site.Request().Resolve<ILocationService>().GetAll().FirstOrDefault(l => l.Name == "Depot after backup"));
                Assert.Equal("kept", File.ReadAllText(Path.Combine(uploads, "before-restore")));
            }
        }

        [Fact]
        public void EditChangesTheDescription()
        {
            using (var site = new Site())
            {
                var backup = Create(site, "Backup edited");
                site.Request().Controller<BackupController>().Edit(backup.Timestamp, new Backup { Name = "Backup edited", Description = "Changed" });
                Assert.Equal("Changed", site.Request().Resolve<IBackupService>().Get(backup.Timestamp).Description);
            }
        }

        [Fact]
        public void DeleteRemovesTheBackup()
        {
            using (var site = new Site())
            {
                var backup = Create(site, "Backup deleted");
                Assert.IsType<RedirectToRouteResult>(site.Request().Controller<BackupController>().Delete(backup.Timestamp, new FormCollection()));
                // Deleting a backup must remove its whole directory, not only the three files it
                // holds.
                Assert.False(Directory.Exists(backup.Directory));
            }
        }

        [Fact]
        public void CleanupRemovesOnlyExpiredBackups()
        {
            using (var site = new Site())
            {
                var settings = site.Resolve<ISystemSettingsProvider>();
                // An expiration of -1 days makes the next backup already expired. The setting is
                // back to 90 before cleanup runs, so the test relies on each backup's expiry being
                // fixed when the backup is created.
                settings.SetValue(CustomSettings.BackupExpirationDays, -1);
                settings.Save();
                var expired = Create(site, "Backup expired");
                // The settings provider is resolved again from a new request before the second
                // change is saved.
                settings = site.Request().Resolve<ISystemSettingsProvider>();
                settings.SetValue(CustomSettings.BackupExpirationDays, 90);
                settings.Save();
                var kept = Create(site, "Backup kept");
                Assert.IsType<RedirectToRouteResult>(site.Request().Controller<BackupController>().Cleanup(new FormCollection()));
                Assert.False(Directory.Exists(expired.Directory));
                Assert.True(Directory.Exists(kept.Directory));
            }
        }

        [Fact]
        public void UserWithoutBackupRestoreIsRefused()
        {
            // The site runs as the "public" user. Both listing and creating must throw
            // UnauthorizedExceptionBase or a type derived from it.
            using (var site = new Site("public"))
            {
                Assert.ThrowsAny<UnauthorizedExceptionBase>(() => site.Controller<BackupController>().Index());
                Assert.ThrowsAny<UnauthorizedExceptionBase>(() => site.Request("public").Controller<BackupController>().Create(new Backup { Name = "Refused", Description = "x" }));
            }
        }
    }
}

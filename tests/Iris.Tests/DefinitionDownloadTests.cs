/*
 * Tests the Definition area's Updater against a separate Belrelin.exe process, which StandIn
 * starts with a port and a definitions XML file. Each test builds a Site and, for its lifetime,
 * swaps ConfigurationManager back to the client configuration so the service binding is found. It
 * then points the Updater or the system settings at a port from StandIn.FreePort, and keeps a
 * Library running while the Updater is called. Refresh reads the pending headers and the FEMA ids
 * already stored from the Updater's Index view, and Download turns them into per-id options and
 * posts them. The tests cover a first download followed by an update, an unreachable service, and
 * the seeded scheduled task counting pending adds.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Web.Mvc;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Position;
using Belrelin.Core.Model.Resource;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Iris.Mvc.Areas.Definition.Controllers;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Xunit;
using File = System.IO.File;

namespace Iris.Tests
{
    [Collection("Database")]
    public class DefinitionDownloadTests
    {
        // The stand-in's example: two resource definitions and one position definition.
        private static readonly string Example = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "definitions.xml"));

        /// <summary>The Belrelin stand-in serving the given definitions on the given port, until disposed.</summary>
        private sealed class Library : IDisposable
        {
            /// <summary>
            /// Temp file holding the served XML; Dispose deletes it once the process has exited.
            /// </summary>
            private readonly string _file = Path.GetTempFileName();
            private readonly Process _process;

            public Library(string definitions, int port)
            {
                File.WriteAllText(_file, definitions);
                // The path is quoted so a path with spaces stays one argument after the port.
                _process = StandIn.Start("Belrelin.exe", $"{port} \"{_file}\"");
            }

            public void Dispose()
            {
                // Killing and then waiting for exit means the process has let go of the port and
                // the file before the file is deleted and before the next Library starts on the
                // same port.
                _process.Kill();
                _process.WaitForExit();
                File.Delete(_file);
            }
        }

        /// <summary>
        /// While it lives, ConfigurationManager reads the test's own configuration (App.config, with the client's binding
        /// "IDefinitionBelrelinClient") again: under Mono, System.Web puts its web configuration system in its place once
        /// the Site stands for a web application, and here no Web.config holds the binding.
        /// </summary>
        private sealed class ClientConfiguration : IDisposable
        {
            /// <summary>
            /// ChangeConfigurationSystem is a non-public static method reached by reflection; it
            /// installs the given configuration system and returns the one it replaced.
            /// </summary>
            private static readonly MethodInfo Change = typeof(ConfigurationManager).GetMethod("ChangeConfigurationSystem", BindingFlags.NonPublic | BindingFlags.Static);
            /// <summary>
            /// Runs on construction: it creates a ClientConfigurationSystem through its non-public
            /// constructor, installs it, and keeps the replaced web system for Dispose.
            /// </summary>
            private readonly object _web = Change.Invoke(null, new[] { Activator.CreateInstance(typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true) });

            /// <summary>
            /// Puts the saved web configuration system back.
            /// </summary>
            public void Dispose() => Change.Invoke(null, new[] { _web });
        }

        private static DefinitionHeaderDownloadResults Refresh(Site site, out ISet<string> existingFemaIds)
        {
            // The casts throw if Index returns anything other than a view with these model and
            // ViewData types.
            var index = (ViewResult)site.Request().Controller<UpdaterController>("Definition").Index();
            existingFemaIds = (ISet<string>)index.ViewData["ExistingFemaIds"];
            return (DefinitionHeaderDownloadResults)index.Model;
        }

        // Downloads what the Updater shows, with the option it preselects (overwrite what exists, add the rest).
        private static DefinitionFullDownloadResults Download(Site site)
        {
            var pending = Refresh(site, out var existingFemaIds);
            // Example: with headers 1-508-1234 and 2-509-1134 and only 1-508-1234 already stored,
            // the options map 1-508-1234 to Overwrite and 2-509-1134 to Add; ToDictionary throws
            // if a header id repeats.
            var options = pending.Headers.ToDictionary(h => h.Id, h => existingFemaIds.Contains(h.Id) ? DefinitionUpdateOption.Overwrite : DefinitionUpdateOption.Add);
            return (DefinitionFullDownloadResults)((ViewResult)site.Request().Controller<UpdaterController>("Definition").Download(options)).Model;
        }

        [Fact]
        public void UpdaterShowsPendingDefinitionsDownloadsThemAndThenAnUpdate()
        {
            using (var site = new Site())
            using (new ClientConfiguration())
            {
                // The same port is used for the second Library too, so the URL saved once by Edit
                // stays valid.
                var port = StandIn.FreePort();
                // The service URL is saved before any Library runs; the 2 is passed as it stands.
                site.Controller<UpdaterController>("Definition").Edit("http://127.0.0.1:" + port + "/", 2);
                using (new Library(Example, port))
                {
                    var pending = Refresh(site, out _);
                    // None of the three ids is stored yet, so all three count as adds.
                    Assert.Equal(new[] { "1-508-1041", "1-508-1234", "2-509-1134" }, pending.Headers.Select(h => h.Id).OrderBy(id => id));
                    Assert.Equal(3, pending.Counts.AddCount);
                    Assert.False(Download(site).ErrorExists);
                }
                // Checked after the Library is disposed, so these reads use only the local
                // database.
                var repository = site.Request().Resolve<IRepository>();
                // Both resource definitions are expected stored with the National tier, like the
                // position definition on the next line.
                Assert.Equal(2, repository.GetAll<DefinitionResource>().Count(d => (d.FemaId == "1-508-1041" || d.FemaId == "1-508-1234") && d.Tier == Tier.National));
                Assert.Equal(Tier.National, repository.GetAll<DefinitionPosition>().Single(d => d.FemaId == "2-509-1134").Tier);

                // The library renames one definition (stamping it updated) and restarts.
                using (new Library(Example.Replace("<Name>Structural Collapse Rescue Team</Name>", "<Name>Collapse Rescue Team</Name>")
                    .Replace("<Updated>2023-05-10T14:30:00</Updated>", "<Updated>2024-06-01T10:00:00</Updated>"), port))
                {
                    var pending = Refresh(site, out _);
                    // Only the renamed definition has a later Updated stamp, and it is expected as
                    // the single pending header, counted as an update.
                    Assert.Equal("1-508-1234", pending.Headers.Single().Id);
                    Assert.Equal(1, pending.Counts.UpdateCount);
                    Assert.False(Download(site).ErrorExists);
                }
                Assert.Equal("Collapse Rescue Team", site.Request().Resolve<IRepository>().GetAll<DefinitionResource>().Single(d => d.FemaId == "1-508-1234").Name);
            }
        }

        [Fact]
        public void UpdaterShowsTheFailureWhenTheLibraryIsDown()
        {
            using (var site = new Site())
            using (new ClientConfiguration())
            {
                // Nothing has been started on this port, so the request fails.
                site.Controller<UpdaterController>("Definition").Edit("http://127.0.0.1:" + StandIn.FreePort() + "/", 2);
                var pending = Refresh(site, out _);
                // The failure is expected in the results' Errors, not as an exception thrown out
                // of Index.
                Assert.Contains(pending.Errors, e => e.Message.StartsWith("Definition Web Service is not available"));
            }
        }

        [Fact]
        public void SeededScheduledRefreshCountsThePendingDefinitions()
        {
            using (var site = new Site())
            using (new ClientConfiguration())
            {
                var port = StandIn.FreePort();
                var settings = site.Resolve<ISystemSettingsProvider>();
                // Here the URL is set through system settings and saved, where the other tests use
                // the Updater's Edit.
                settings.SetValue(CustomSettings.DefinitionServiceUrl, "http://127.0.0.1:" + port + "/");
                settings.Save();
                var repository = site.Resolve<IRepository>();
                // ToList first, so the match on the assembly-qualified type name runs in memory;
                // Single expects exactly one such seeded task.
                var task = repository.GetAll<ScheduledTask>().ToList().Single(t => t.Name == typeof(IDefinitionBelrelinClient).AssemblyQualifiedName);
                Assert.Equal(2, task.RecurInterval);
                // A time one minute in the past makes the task due on the next Execute.
                task.Time = DateTime.Now.AddMinutes(-1);
                // UpdatePartial sets only the Time property before the update.
                repository.UpdatePartial(task).Set(t => t.Time).Update();
                repository.Save();

                // Definitions new to this library, updated after anything downloaded before.
                using (new Library(Example.Replace("-508-1", "-508-9").Replace("-509-1", "-509-9").Replace("<Updated>2023", "<Updated>2025").Replace("<Updated>2024", "<Updated>2025"), port))
                {
                    // The scheduler keeps its next run time in a static field: start it afresh, as the application does.
                    typeof(Scheduler).GetField("_nextTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, default(DateTime));
                    site.Request().Resolve<IScheduler>().Execute();
                }

                repository = site.Request().Resolve<IRepository>();
                // The file's two resource definitions and one position definition give PendingAdds
                // of 2 and 1.
                Assert.Equal(2, repository.GetByName<DefinitionConfig>(nameof(DefinitionResource)).PendingAdds);
                Assert.Equal(1, repository.GetByName<DefinitionConfig>(nameof(DefinitionPosition)).PendingAdds);
                // After the run the task's Time has moved forward, more than an hour from now.
                Assert.True(repository.Get<ScheduledTask>(task.Id).Time > DateTime.Now.AddHours(1));
            }
        }
    }
}

/*
 * Tests the Hub features against an IrisHub.exe process that StandIn starts with a serialized
 * release list; the process is stopped on dispose. PointAt stores the Hub's URL and sets
 * IsDirectoryInfoUpdated in the site's system settings, and each test calls it before using the
 * site. The Hub class reads back metrics as JSON and posts instances as XML, so a test can see
 * what the site sent and put other instances in the directory. The tests cover sending the
 * instance with its metric values; the directory's list, search, view and CSV export; and the
 * release check behind the dashboard's update notice.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using System.Web.Mvc;
using Iris.Core.Model;
using Iris.Hub.Core.Api.V1;
using Iris.Hub.Core.Model;
using Iris.Mvc;
using Iris.Mvc.Controllers;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Xunit;
using File = System.IO.File;

namespace Iris.Tests
{
    /// <summary>The IRIS Hub's jobs against the Hub stand-in: instance and metrics, directory, release check.</summary>
    [Collection("Database")]
    public class HubTests
    {
        /// <summary>The IRIS Hub stand-in (IrisHub.exe in bin/) on a free port with the given releases, until disposed.</summary>
        private sealed class Hub : IDisposable
        {
            private readonly string _file = Path.GetTempFileName();
            private readonly Process _process;
            public string Url { get; }

            public Hub(params ReleaseDto[] releases)
            {
                // The releases are written as a List<ReleaseDto> with DataContractSerializer; with
                // no arguments the list is empty.
                using (var stream = File.Create(_file))
                    new DataContractSerializer(typeof(List<ReleaseDto>)).WriteObject(stream, releases.ToList());
                var port = StandIn.FreePort();
                Url = $"http://127.0.0.1:{port}/";
                // The port and the quoted file path are passed on the command line; the URL above
                // points at the same port.
                _process = StandIn.Start("IrisHub.exe", $"{port} \"{_file}\"");
            }

            public List<InstanceMetricDto> Metrics()
            {
                // Downloads InstanceMetric as text, then reads its UTF-8 bytes as a JSON list.
                using (var web = new WebClient())
                    return (List<InstanceMetricDto>)new DataContractJsonSerializer(typeof(List<InstanceMetricDto>))
                        .ReadObject(new MemoryStream(Encoding.UTF8.GetBytes(web.DownloadString(Url + "InstanceMetric"))));
            }

            /// <summary>Posts an instance as another IRIS instance's InstanceHubClient does.</summary>
            public void Post(InstanceDto instance)
            {
                var xml = new StringWriter();
                // Without the XML declaration the body is only the serialized InstanceDto element.
                using (var writer = System.Xml.XmlWriter.Create(xml, new System.Xml.XmlWriterSettings { OmitXmlDeclaration = true }))
                    new DataContractSerializer(typeof(InstanceDto)).WriteObject(writer, instance);
                using (var web = new WebClient())
                {
                    web.Headers["Content-Type"] = "application/xml";
                    // "true" is the reply expected when the Hub accepts the instance; anything
                    // else fails the test here.
                    Assert.Equal("true", web.UploadString(Url + "Instance", xml.ToString()));
                }
            }

            public void Dispose()
            {
                // Kill and wait, so the process has exited before its file is deleted.
                _process.Kill();
                _process.WaitForExit();
                File.Delete(_file);
            }
        }

        private static void PointAt(Site site, Hub hub)
        {
            var settings = site.Request().Resolve<ISystemSettingsProvider>();
            // Both values are saved together by the single Save below.
            settings.SetValue(CustomSettings.HubServiceUrl, hub.Url);
            settings.SetValue(CustomSettings.IsDirectoryInfoUpdated, true);
            settings.Save();
        }

        [Fact]
        public void SavingTheInstanceListedAndSendingSendsItAndItsMetricValues()
        {
            using (var site = new Site())
            using (var hub = new Hub())
            {
                PointAt(site, hub);
                var instance = site.Request().Resolve<IInstanceService>().Get();
                // Names taken before the edit, to compare with the names the Hub receives.
                var metricNames = instance.Metrics.Select(m => m.MetricName).ToList();
                instance.Name = "Hub Test IRIS";
                instance.IsSending = instance.IsDirectoryListable = true;
                instance.ContactName = "Pat Doe"; instance.ContactEmail = "pat@example.org"; instance.ContactPhone = "555-123-4567";
                instance.OrganizationName = "County Fire"; instance.OrganizationCity = "Fairfax"; instance.OrganizationStateOrProvince = "VA";
                Assert.IsType<RedirectToRouteResult>(site.Request().Controller<InstanceController>().Edit(instance, null)); // the scheduled send runs

                // Only this instance's metrics, keyed by name; ToDictionary throws if a name
                // arrives twice.
                var sent = hub.Metrics().Where(m => m.InstanceId == instance.InstanceId).ToDictionary(m => m.MetricName, m => m.Total);
                Assert.Equal(metricNames.OrderBy(n => n), sent.Keys.OrderBy(n => n));
                var repository = site.Request().Resolve<IRepository>();
                // The organization total is one less than the Org rows; for example, the two
                // seeded orgs alone would be sent as 1.
                Assert.Equal(repository.GetAll<Org>().Count() - 1, sent[MetricTypeValue.TotalOrganizations.ToString()]);
                // Likewise the user total is one less than the standard users.
                Assert.Equal(repository.GetAll<User>().Count(u => u.Type == UserType.Standard) - 1, sent[MetricTypeValue.TotalUsers.ToString()]);
                Assert.Equal(repository.GetAll<Resource>().Count(), sent[MetricTypeValue.TotalResources.ToString()]);
                var listing = (ViewResult)site.Request().Controller<DirectoryController>().ViewInstance(instance.InstanceId);
                Assert.Equal("Hub Test IRIS", ((Instance)listing.Model).Name);
            }
        }

        [Fact]
        public void DirectoryListsSearchesViewsAndExportsTheListedInstances()
        {
            using (var site = new Site())
            using (var hub = new Hub())
            {
                PointAt(site, hub);
                hub.Post(new InstanceDto { InstanceId = Guid.NewGuid().ToString(), InstanceName = "Fairfax IRIS", Version = "8.5.1", OrganizationName = "Fairfax Fire", OrganizationCity = "Fairfax", IsDirectoryListable = true });
                var richmond = Guid.NewGuid().ToString();
                hub.Post(new InstanceDto { InstanceId = richmond, InstanceName = "Richmond IRIS", Version = "8.5.1", OrganizationName = "Richmond EM", OrganizationCity = "Richmond", IsDirectoryListable = true });
                // No IsDirectoryListable here, so it stays false and this instance must not appear
                // in the listing or the export.
                hub.Post(new InstanceDto { InstanceId = Guid.NewGuid().ToString(), InstanceName = "Unlisted IRIS", Version = "8.5.1" });

                var all = (IEnumerable<Instance>)((ViewResult)site.Request().Controller<DirectoryController>().Index()).Model;
                // Only the two listable instances appear, in this order.
                Assert.Equal(new[] { "Fairfax IRIS", "Richmond IRIS" }, all.Select(i => i.Name));
                // The lower-case search text still finds the instance named with a capital letter.
                var found = (IEnumerable<Instance>)((ViewResult)site.Request().Controller<DirectoryController>().Index("richmond")).Model;
                Assert.Equal(richmond, found.Single().InstanceId);
                var viewed = (ViewResult)site.Request().Controller<DirectoryController>().ViewInstance(richmond);
                Assert.Equal("Richmond EM", ((Instance)viewed.Model).OrganizationName);
                // The export returns the path of a file it wrote, which is read back as text.
                var csv = File.ReadAllText(((FilePathResult)site.Request().Controller<DirectoryController>().ExportCsvSearch()).FileName);
                Assert.Contains("Fairfax IRIS", csv);
                Assert.Contains("Richmond IRIS", csv);
                Assert.DoesNotContain("Unlisted IRIS", csv);
            }
        }

        [Fact]
        public void NewerReleaseInTheHubMakesTheDashboardSayAnUpdateIsAvailable()
        {
            using (var site = new Site())
            using (var hub = new Hub(new ReleaseDto { Version = new Version(8, 5, 1, 0), Description = "IRIS 8.5.1" },
                new ReleaseDto { Version = new Version(9, 0, 0, 0), Description = "IRIS 9.0.0", DownloadUrl = "http://127.0.0.1/iris-9.0.0.zip" }))
            {
                PointAt(site, hub);
                site.Resolve<ApplicationSettings>()[Settings.Version.ToString()] = typeof(MvcApplication).Assembly.GetName().Version; // as Application_Start
                // A new ScheduledTask is passed as it stands, and Execute is called directly
                // rather than through the scheduler.
                site.Request().Resolve<Iris.Core.Infrastructure.IReleaseHubClient>().Execute(new ScheduledTask()); // the scheduled check

                var dashboard = (ViewResult)site.Request().Controller<HomeController>().Index();
                // The dashboard is expected to show an update, since the Hub lists 9.0.0.
                Assert.True(dashboard.ViewBag.IsUpdateAvailable);
                // The model is the 9.0.0 release, the newer of the two, with its download URL.
                var release = (ReleaseDto)((ViewResult)site.Request().Controller<HomeController>().NewReleaseAvailable()).Model;
                Assert.Equal(new Version(9, 0, 0, 0), release.Version);
                Assert.Equal("http://127.0.0.1/iris-9.0.0.zip", release.DownloadUrl);
            }
        }
    }
}

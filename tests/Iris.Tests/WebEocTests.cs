/*
 * Runs end-to-end tests of the WebEOC integration against a WebEoc.exe process that each test
 * starts on a free port. Setup builds an organization, a definition and two resources with
 * contacts, then creates a WebEoc record through WebEocController pointing at that process. Send,
 * Check, Purge and the scheduled task drive the controller or client, and each test reads the
 * board back over SOAP GetData. Every test uses a unique Tag as a name prefix, so its records can
 * be picked out from whatever earlier tests left on the board.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Web.Mvc;
using System.Xml.Linq;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Resource;
using Iris.Core.Model;
using Iris.Mvc.Controllers;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Xunit;

namespace Iris.Tests
{
    [Collection("Database")]
    public class WebEocTests
    {
        /// <summary>
        /// The process gets these credentials at startup, and Board sends them with every GetData,
        /// so a WebEoc saved with any other password is refused.
        /// </summary>
        private const string Username = "eocuser", Password = "eocpass";

        /// <summary>The WebEOC stand-in (WebEoc.exe in bin/) on a free port with board IRIS, until disposed.</summary>
        private sealed class StandIn : IDisposable
        {
            private readonly Process _process;
            public string Url { get; }

            public StandIn()
            {
                // The fully qualified name is needed because inside this nested class the bare
                // name StandIn refers to the nested class itself.
                var port = Iris.Tests.StandIn.FreePort();
                Url = $"http://127.0.0.1:{port}/eoc7/api.asmx";
                _process = Iris.Tests.StandIn.Start("WebEoc.exe", $"{port} {Username} {Password}");
            }

            /// <summary>The records the board holds in a view (GetData), as WebEOC answers them: &lt;record dataid=... Field=... /&gt;.</summary>
            public List<XElement> Board(string view)
            {
                const string ns = "urn:com:esi911:webeoc7:api:1.0";
                using (var web = new WebClient())
                {
                    web.Headers["Content-Type"] = "text/xml; charset=utf-8";
                    // The SOAPAction header is the API namespace plus "/GetData", wrapped in
                    // quotes.
                    web.Headers["SOAPAction"] = $"\"{ns}/GetData\"";
                    var answer = web.UploadString(Url, "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                        $"<GetData xmlns=\"{ns}\"><credentials><Username>{Username}</Username><Password>{Password}</Password></credentials>" +
                        $"<BoardName>IRIS</BoardName><DisplayViewName>{view}</DisplayViewName></GetData></soap:Body></soap:Envelope>");
                    // The GetDataResult text is itself an XML document, so the answer is parsed
                    // twice: first the envelope, then the inner string whose root holds the record
                    // elements.
                    var data = XDocument.Parse(answer).Descendants(XName.Get("GetDataResult", ns)).Single().Value;
                    return XDocument.Parse(data).Root.Elements("record").ToList();
                }
            }

            /// <summary>
            /// Picks out this test's resources by prefix: for tag "E123", the name "E123 Boat Team
            /// Alpha" matches.
            /// </summary>
            public List<XElement> Resources(string tag) => Board("Resource").Where(r => ((string)r.Attribute("Resource_Name")).StartsWith(tag)).ToList();

            public void Dispose()
            {
                // Waiting for exit after Kill makes sure the process is gone before the next test
                // starts its own.
                _process.Kill();
                _process.WaitForExit();
            }
        }

        /// <summary>An organization of its own, two resources of a new definition in it with a contact each, and a WebEoc record covering it.</summary>
        private static WebEoc Setup(Site site, StandIn eoc, string tag, out Resource[] resources, string password = Password, bool isScheduled = false, double sendInterval = 8)
        {
            var org = site.Request().Resolve<IOrgService>().Add(new Org { Name = tag });
            var definitions = site.Request().Resolve<IDefinitionResourceService>();
            // tag.Substring(1) drops the leading "E", so tag "E12345678" gives FemaId
            // "1-508-12345678".
            var definition = definitions.Add(new DefinitionResource { Name = tag + " Swift Water Rescue Team", FemaId = "1-508-" + tag.Substring(1),
                StatusId = 1, KindId = 1, CategoryId = 1, CoreCapabilityPrimaryId = 1 });
            definitions.CoreCapability.Add(new DefinitionResourceCoreCapability { ParentId = definition.Id, JoinId = 3 });
            var capability = site.Request().Resolve<ICapabilityService>().Add(new Capability { Name = tag + " Boats", ComponentId = 1, MetricId = 1 });
            definitions = site.Request().Resolve<IDefinitionResourceService>();
            var definitionCapability = definitions.Capability.Add(new DefinitionResourceCapability { ParentId = definition.Id, CapabilityId = capability.Id, Order = 1, Notes = "per boat" });
            var repository = site.Request().Resolve<IRepository>(); // (the Type sub-service saves it, then fails to log it: no operation target)
            repository.Add(new DefinitionResourceCapabilityType { ParentId = definitionCapability.Id, TypeId = 1, Attribute = "4 boats" });
            repository.Save();

            // The array keeps the order Alpha, Bravo, which the edit test relies on through
            // resources[0] and resources[1].
            resources = new[] { "Alpha", "Bravo" }.Select(name =>
            {
                var resource = site.Request().Resolve<IResourceService>().Add(new Resource { Name = tag + " Boat Team " + name, OrgId = org.Id, DefinitionId = definition.Id, TypeId = 1, StatusId = 1 });
                var contact = site.Request().Resolve<IContactService>().Contact.Add(new Contact { Name = tag + " Lead " + name, OrgId = org.Id });
                site.Request().Resolve<IResourceService>().ResourceContact.Add(new ResourceContact { ParentId = resource.Id, JoinId = 1, ContactId = contact.Id });
                return resource;
            }).ToArray();

            // The password parameter lets a test save a record that the server will refuse, and
            // isScheduled and sendInterval are passed through for the scheduling test.
            var webEoc = new WebEoc { Name = tag, ApiUrl = eoc.Url, Username = Username, Password = password, Position = "FEMA User", BoardName = "IRIS",
                IsScheduled = isScheduled, SendInterval = sendInterval };
            // Create with "save-close" is expected to redirect. The record is then read back by
            // name so the caller gets its stored Id.
            Assert.IsType<RedirectToRouteResult>(site.Request().Controller<WebEocController>().Create(webEoc, new[] { org.Id }, "save-close"));
            return site.Request().Resolve<IWebEocService>().Get(tag);
        }

        private static WebEocSendResults Send(Site site, WebEoc webEoc)
        {
            // Sending with an empty form is expected to render "SendResults" with exactly one
            // result, since only one WebEoc is sent.
            var result = (ViewResult)site.Request().Controller<WebEocController>().Send(webEoc.Id, new FormCollection());
            Assert.Equal("SendResults", result.ViewName);
            return ((IEnumerable<WebEocSendResults>)result.Model).Single();
        }

        /// <summary>
        /// Types that were not counted are missing from the map, and this reports them as 0.
        /// </summary>
        private static int Count(IDictionary<WebEocType, int> counts, WebEocType type) => counts.TryGetValue(type, out var count) ? count : 0;

        /// <summary>
        /// Ticks modulo 100000000 leave at most eight digits, so the tag takes the form
        /// "E12345678".
        /// </summary>
        private static string Tag() => "E" + DateTime.Now.Ticks % 100000000;

        [Fact]
        public void CheckSaysTheStandInAnswersAndThatItRefusesAWrongPassword()
        {
            using (var eoc = new StandIn())
            using (var site = new Site())
            {
                var tag = Tag();
                var webEoc = Setup(site, eoc, tag, out _);
                // Both records point at the same process; only the password differs, and the "1"
                // suffix keeps the names unique.
                var wrong = Setup(site, eoc, tag + "1", out _, "wrong");

                var answers = (ViewResult)site.Request().Controller<WebEocController>().Check(webEoc.Id);
                // If the check fails, the exception the controller stored in ViewBag becomes the
                // assertion message.
                Assert.True((bool)answers.ViewBag.IsConnectionAvailable, (answers.ViewBag.Exception as Exception)?.ToString());
                var refuses = (ViewResult)site.Request().Controller<WebEocController>().Check(wrong.Id);
                Assert.False((bool)refuses.ViewBag.IsConnectionAvailable);
                // The expected nesting is one AggregateException holding a single exception, whose
                // InnerException carries the server's refusal text.
                Assert.Contains("Invalid user name or password", ((AggregateException)refuses.ViewBag.Exception).InnerExceptions.Single().InnerException.Message);
            }
        }

        [Fact]
        public void SendPushesTwoResourcesWithAContactEachAndSendResultsCountsThem()
        {
            using (var eoc = new StandIn())
            using (var site = new Site())
            {
                var tag = Tag();
                var webEoc = Setup(site, eoc, tag, out _);

                // Setup covers exactly one org, so OrgCountMap has a single entry with the
                // per-type counts.
                var counts = Send(site, webEoc).OrgCountMap.Single().Value;
                Assert.Equal(2, Count(counts.AddedCountMap, WebEocType.Resource));
                Assert.Equal(2, Count(counts.AddedCountMap, WebEocType.Contact));
                Assert.Equal(2, Count(counts.AddedCountMap, WebEocType.ResourceContact));
                var resources = eoc.Resources(tag);
                Assert.Equal(new[] { tag + " Boat Team Alpha", tag + " Boat Team Bravo" }, resources.Select(r => (string)r.Attribute("Resource_Name")).OrderBy(n => n));
                Assert.Equal(2, eoc.Board("Contact").Count(c => ((string)c.Attribute("Contact_Name")).StartsWith(tag)));
                var links = eoc.Board("ResourceContact");
                // A resource counts as linked when its dataid appears as the relateddataid of some
                // ResourceContact record.
                Assert.All(resources, r => Assert.Contains(links, l => (string)l.Attribute("relateddataid") == (string)r.Attribute("dataid")));
            }
        }

        [Fact]
        public void SendAfterAnEditAndADeleteUpdatesTheOneAndMarksTheOtherDeleted()
        {
            using (var eoc = new StandIn())
            using (var site = new Site())
            {
                var tag = Tag();
                var webEoc = Setup(site, eoc, tag, out var resources);
                // The first send creates the records. The rename and the removal that follow must
                // then show up as one update and one delete.
                Send(site, webEoc);
                var edited = site.Request().Resolve<IResourceService>().Get(resources[0].Id);
                edited.Name = tag + " Boat Team Alpha Renamed";
                site.Request().Resolve<IResourceService>().Update(edited);
                site.Request().Resolve<IResourceService>().Remove(resources[1].Id);

                var counts = Send(site, webEoc).OrgCountMap.Single().Value;
                Assert.Equal(1, Count(counts.UpdatedCountMap, WebEocType.Resource));
                Assert.Equal(1, Count(counts.DeletedCountMap, WebEocType.Resource));
                // Keying by name shows the rename replaced the old name rather than adding a
                // record. The removed resource stays on the board, flagged Resource_IsDeleted
                // "true".
                var board = eoc.Resources(tag).ToDictionary(r => (string)r.Attribute("Resource_Name"), r => (string)r.Attribute("Resource_IsDeleted"));
                Assert.Equal(2, board.Count);
                Assert.Equal("false", board[tag + " Boat Team Alpha Renamed"]);
                Assert.Equal("true", board[tag + " Boat Team Bravo"]);
            }
        }

        [Fact]
        public void PurgeRemovesWhatWasSent()
        {
            using (var eoc = new StandIn())
            using (var site = new Site())
            {
                var tag = Tag();
                var webEoc = Setup(site, eoc, tag, out _);
                Send(site, webEoc);

                // Purge is expected to redirect. Afterwards every resource and contact under this
                // tag must be flagged deleted, and no WebEocData for this WebEoc may remain.
                Assert.IsType<RedirectToRouteResult>(site.Request().Controller<WebEocController>().Purge(webEoc.Id, new FormCollection()));
                Assert.All(eoc.Resources(tag), r => Assert.Equal("true", (string)r.Attribute("Resource_IsDeleted")));
                Assert.All(eoc.Board("Contact").Where(c => ((string)c.Attribute("Contact_Name")).StartsWith(tag)), c => Assert.Equal("true", (string)c.Attribute("Contact_IsDeleted")));
                Assert.Empty(site.Request().Resolve<IRepository>().GetAll<WebEocData>().Where(d => d.ParentId == webEoc.Id));
            }
        }

        [Fact]
        public void ScheduledSendingRunsPerRecord()
        {
            using (var eoc = new StandIn())
            using (var site = new Site())
            {
                var tag = Tag();
                var webEoc = Setup(site, eoc, tag, out _, isScheduled: true, sendInterval: 2);
                // ToList loads the tasks first, so the predicate using ToString and the Type
                // comparison runs in memory rather than in the query.
                var task = site.Request().Resolve<IRepository>().GetAll<ScheduledTask>().ToList().Single(t => t.Parameters == webEoc.Id.ToString() && t.Type == typeof(Iris.Core.Infrastructure.IWebEocClient));
                // The scheduled task's RecurInterval is expected to equal the SendInterval passed
                // to Setup.
                Assert.Equal(2, task.RecurInterval);

                // what the scheduler does when the task is due: the task's service from the container, executed with the task
                ((IScheduledTask)site.Request().Resolve<IServiceResolver>().GetService(task.Type)).Execute(task);
                // Two resources on the board show that the executed task sent this WebEoc's data.
                Assert.Equal(2, eoc.Resources(tag).Count);
            }
        }
    }
}

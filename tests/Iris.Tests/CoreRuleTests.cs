/*
 * Unit tests for core rules that run without a database. They cover national-tier protection on
 * components, the create right and reuse of identical capabilities, CSV row parsing and error
 * reporting, resource query predicates, and resource CSV export columns. Tests that need services
 * build them by hand from a MemoryFixture's repository, current user and user settings, together
 * with an Authorizer and a Logger. Before building a service, these tests register the log targets
 * and events it writes against. The query and export tests instead work on plain object graphs
 * built in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Autofac;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Resource;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Iris.Mvc.Infrastructure;
using LinqKit;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Xunit;
using File = System.IO.File;

namespace Iris.Tests
{
    public class NationalTierReferenceTests
    {
        [Fact]
        public void ComponentOfPublishedNationalDefinitionIsUpdatedOnlyWhenForced()
        {
            var f = new MemoryFixture();
            f.AddTarget<Component>();
            f.AddEvent((int)LogEvent.Update);
            var component = f.Repository.Add(new Component { Name = "Engine" });
            var capability = f.Repository.Add(new Capability { ComponentId = component.Id, Component = component });
            var definition = f.Repository.Add(new DefinitionResource { Name = "Engine Company", Tier = Tier.National, IsPublished = true });
            // The definition-capability-component chain is what makes this component count as
            // referenced by a published national definition.
            f.Repository.Add(new DefinitionResourceCapability { ParentId = definition.Id, Parent = definition, CapabilityId = capability.Id, Capability = capability });
            var service = new ComponentService(f.Repository, new Authorizer(f.Repository, f.CurrentUser), new Logger<IComponentService>(f.Repository), f.UserSettings);

            // Without the force flag the update throws and the stored name stays "Engine". Passing
            // true as the second argument lets the same change through.
            Assert.Throws<NationalTierReferenceException>(() => service.Update(new Component { Id = component.Id, Name = "Pumper" }));
            Assert.Equal("Engine", f.Repository.Get<Component>(component.Id).Name);
            Assert.Equal("Pumper", service.Update(new Component { Id = component.Id, Name = "Pumper" }, true).Name);
            // Once the definition is local, an unforced update succeeds, so the refusal applies
            // only to national-tier references.
            definition.Tier = Tier.Local;
            Assert.Equal("Tanker", service.Update(new Component { Id = component.Id, Name = "Tanker" }).Name);
        }
    }

    public class CapabilityRuleTests
    {
        /// <summary>
        /// Seeds a component and a metric into the given fixture and returns a closure that adds
        /// the same capability each time it is called. Whether the add passes the Authorizer
        /// depends on the operation the fixture was given.
        /// </summary>
        private static Func<Capability> Adder(MemoryFixture f)
        {
            f.AddTarget<Capability>();
            f.AddEvent((int)LogEvent.Create).Message = "Created";
            var component = f.Repository.Add(new Component { Name = "Engine" });
            var metric = f.Repository.Add(new Metric { Name = "Pump" });
            var service = new CapabilityService(f.Repository, new Authorizer(f.Repository, f.CurrentUser), new Logger<ICapabilityService>(f.Repository), f.UserSettings, null, null);
            return () => service.Add(new Capability { ComponentId = component.Id, MetricId = metric.Id, Ability = "500 GPM" });
        }

        [Fact]
        public void CapabilityIsAddedOnlyWithTheCreateRightAndAnIdenticalOneIsReused()
        {
            // A fixture granting only Update makes the add throw. With Create granted, two
            // identical adds return the same Id, so the second add reuses the first capability
            // rather than storing a duplicate.
            Assert.Throws<UnauthorizedException>(() => Adder(new MemoryFixture(targetId: 3, operationId: (int)OperationType.Update))());
            var add = Adder(new MemoryFixture(targetId: 3, operationId: (int)OperationType.Create));
            Assert.Equal(add().Id, add().Id);
        }
    }

    public class CsvImporterTests
    {
        [Fact]
        public void QuotedFieldKeepsItsNewlinesCommasAndDoubledQuotes()
        {
            // The row parser is private; Import only shows parsed values through fully wired import handlers.
            var parseRow = typeof(CsvImporter<Location>).GetMethod("ParseRow", BindingFlags.NonPublic | BindingFlags.Static);
            // The row is: Hall, then a quoted field holding a newline, a comma and doubled quotes,
            // then x. In the expected middle value, the embedded line break comes back as CRLF and
            // each doubled quote collapses to a single quote.
            using (var reader = new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes("Hall,\"first line\nsecond, \"\"quoted\"\"\",x\n"))))
                Assert.Equal(new[] { "Hall", "first line\r\nsecond, \"quoted\"", "x" }, (IList<string>)parseRow.Invoke(null, new object[] { reader }));
        }

        [Fact]
        public void MalformedQuoteRowIsReportedInTheResults()
        {
            var f = new MemoryFixture();
            var container = new ContainerBuilder();
            container.RegisterInstance(f.Repository).As<IRepository>();
            container.RegisterInstance(f.CurrentUser).As<ICurrentUser>();
            // ImportHandlerBuilder is looked up by name in the assembly that holds
            // ServiceResolver. The true argument lets Activator use a non-public constructor.
            var handlers = (IImportHandlerBuilder)Activator.CreateInstance(typeof(ServiceResolver).Assembly.GetType("Iris.Mvc.Infrastructure.ImportHandlerBuilder"), true);
            var importer = new CsvImporter<Location>(f.Repository, new Authorizer(f.Repository, f.CurrentUser), new Logger<ICsvImporter>(f.Repository),
                new ServiceResolver(container.Build(), null), handlers, new LocationCsvImportSerializerBuilder());
            var path = Path.GetTempFileName();
            // Row 2 has a quote inside an unquoted field, which the parser must reject.
            File.WriteAllText(path, "Name,Description\nHall,open \"quote\n");

            var results = importer.Import(path, false);

            File.Delete(path);
            // The parse error comes back as the only result message rather than as a thrown
            // exception. Rows are numbered from 1, with the header counted as row 1.
            Assert.Equal(new[] { "Error parsing CSV row 2: Double quote found outside double-quoted column." }, results.Messages);
        }
    }

    public class AssetQueryTests
    {
        [Fact]
        public void ResourceQueryMatchesNameOrAliasWithinHomeLocationCity()
        {
            var springfield = new Location { City = "Springfield" };
            var resources = new[]
            {
                new Resource { Name = "Engine 1", Alias = "", HomeLocation = springfield },
                new Resource { Name = "Engine 2", Alias = "", HomeLocation = new Location { City = "Shelbyville" } },
                new Resource { Name = "Ladder 3", Alias = "Engine 3", HomeLocation = springfield },
                new Resource { Name = "Rescue 4", Alias = "", HomeLocation = springfield },
            };
            var query = new ResourceQuery { Name = "Engine", HomeLocationCity = "Springfield" };

            // GetExpression builds the predicate, and LinqKit's Expand inlines any nested
            // expression calls so that the LINQ-to-objects query can run it.
            var found = resources.AsQueryable().Where(query.GetExpression<Resource>().Expand()).Select(r => r.Name);

            // "Engine 1" matches by name and "Ladder 3" by its alias "Engine 3". "Engine 2" is in
            // Shelbyville, and "Rescue 4" matches neither name nor alias, so both are filtered
            // out.
            Assert.Equal(new[] { "Engine 1", "Ladder 3" }, found.ToArray());
        }
    }

    public class ResourceCsvExportTests
    {
        [Fact]
        public void ContactColumnsNameTheResourcesContactAndContactGroup()
        {
            var type = new ContactType { Name = "Deployment" };
            var jane = new Contact { Name = "Jane", Title = "Chief" };
            var crew = new ContactGroup { Name = "Crew", Contacts = new List<ContactGroupContact> { new ContactGroupContact { Contact = jane } } };
            var resource = new Resource
            {
                Name = "Engine 1",
                Contacts = new List<ResourceContact> { new ResourceContact { Contact = jane, Type = type } },
                ContactGroups = new List<ResourceContactGroup> { new ResourceContactGroup { Group = crew, Type = type } }
            };

            var columns = new ResourceCsvExportColumnBuilder().Build(new[] { resource }).ToList();
            // Each column pairs a header with a GetValue reader for one resource. Single fails if
            // a header is missing or repeated, so the headers are checked as well as the values.
            Func<string, string> value = header => columns.Single(c => c.Header == header).GetValue(resource);

            // Contact and contact-group cells show the name followed by the link's type in
            // parentheses. The title column and the group member column show bare values.
            Assert.Equal("Jane (Deployment)", value("Contact 1"));
            Assert.Equal("Chief", value("Contact 1 Title"));
            Assert.Equal("Crew (Deployment)", value("Contact Group 1"));
            Assert.Equal("Jane", value("Contact Group 1 Contact 1"));
        }
    }
}

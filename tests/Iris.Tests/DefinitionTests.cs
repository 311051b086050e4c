/*
 * Drives the Definition area's controllers and services against the shared seeded database, each
 * test in its own Site. Each step takes a new request from site.Request() before resolving a
 * service or controller. NewResource and NewPosition build minimal Local-tier definitions with
 * their lookup ids set to 1. The tests cover creating, publishing and drafting a resource
 * definition with capabilities and a file, the child rows of a position definition, and the
 * combined list. They also cover the refusal to rename a component that a published National-tier
 * definition uses, and a mission area gaining and losing a core capability. Every FEMA id and name
 * carries a test-specific suffix, because the database is shared with the other classes in the
 * collection and is not reset between tests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Position;
using Belrelin.Core.Model.Resource;
using Iris.Core.Model;
using Iris.Mvc.Areas.Definition.Controllers;
using Miroro.Common.Core.Infrastructure;
using Xunit;

namespace Iris.Tests
{
    /// <summary>The Definition area's screens, through their controllers as the site joins them.</summary>
    [Collection("Database")]
    public class DefinitionTests
    {
        /// <summary>
        /// The kind, category, primary core capability and status are all id 1.
        /// </summary>
        private static DefinitionResource NewResource(string femaId, string name) =>
            new DefinitionResource { FemaId = femaId, Name = name, KindId = 1, CategoryId = 1, CoreCapabilityPrimaryId = 1, StatusId = 1, Tier = Tier.Local };

        /// <summary>
        /// Same as NewResource but without a KindId.
        /// </summary>
        private static DefinitionPosition NewPosition(string femaId, string name) =>
            new DefinitionPosition { FemaId = femaId, Name = name, CategoryId = 1, CoreCapabilityPrimaryId = 1, StatusId = 1, Tier = Tier.Local };

        [Fact]
        public void ResourceDefinitionWithCapabilitiesIsPublishedThenEditedAsADraft()
        {
            using (var site = new Site())
            {
                // Created through the service first, so its Id exists to link to the definition
                // below.
                var capability = site.Resolve<ICapabilityService>().Add(new Capability { ComponentId = 1, MetricId = 1, Ability = "Def test 500" });
                // A redirect marks a successful create; the new definition's id is then looked up
                // by its FEMA id.
                Assert.IsType<RedirectToRouteResult>(site.Request().Controller<ResourceController>("Definition").Create(NewResource("0-508-deftest1", "Def test tender"), "save"));
                int id = site.Request().Resolve<IDefinitionResourceService>().Get("0-508-deftest1", false).Id;
                // Each controller comes from a fresh request, so each step works on its own
                // context, as separate posts would.
                site.Request().Controller<ResourceController>("Definition").AddCoreCapability(new DefinitionResourceCoreCapability { DefinitionId = id, CoreCapabilityId = 2 }, new FormCollection());
                site.Request().Controller<ResourceController>("Definition").AddCapability(new DefinitionResourceCapability { DefinitionId = id, CapabilityId = capability.Id, Order = 1, Notes = "Per unit" });
                // The definition's capability row has its own Id, distinct from capability.Id, and
                // AddCapabilityType links the type to that row.
                int capabilityId = site.Request().Resolve<IDefinitionResourceService>().Get(id).Capabilities.Single().Id;
                Assert.IsType<RedirectToRouteResult>(site.Request().Controller<ResourceController>("Definition").AddCapabilityType(new DefinitionResourceCapabilityType { CapabilityId = capabilityId, TypeId = 1, Attribute = "500 gallons" }, new FormCollection()));
                Assert.IsType<RedirectToRouteResult>(site.Request().Controller<ResourceController>("Definition").Publish(id, new FormCollection()));

                // Edit on a published definition redirects to a draft, whose id is read from the
                // route values.
                var edit = (RedirectToRouteResult)site.Request().Controller<ResourceController>("Definition").Edit(id);
                var draft = site.Request().Resolve<IDefinitionResourceService>().Get((int)edit.RouteValues["id"]);
                // The draft is unpublished but keeps the FEMA id and copies of the child rows,
                // down to the capability type's attribute.
                Assert.False(draft.IsPublished);
                Assert.Equal("0-508-deftest1", draft.FemaId);
                Assert.Equal(2, draft.CoreCapabilities.Single().CoreCapabilityId);
                Assert.Equal("500 gallons", draft.Capabilities.Single().Types.Single().Attribute);
                // Viewing by FEMA id with no id still shows the published definition, so the draft
                // has not replaced it.
                var published = (ViewResult)site.Request().Controller<ResourceController>("Definition").View(null, "0-508-deftest1");
                Assert.Equal(id, ((DefinitionResource)published.Model).Id);
            }
        }

        [Fact]
        public void DraftOfAPublishedResourceDefinitionKeepsItsFile()
        {
            using (var site = new Site())
            {
                // Added straight through the service, without the controller.
                int id = site.Resolve<IDefinitionResourceService>().Add(NewResource("0-508-deftest5", "Def test file")).Id;
                var temp = System.IO.Path.GetTempFileName();
                // Five characters written, matching the Size = 5 given to the file row, whose Path
                // points at this temp file.
                System.IO.File.WriteAllText(temp, "specs");
                site.Request().Resolve<IDefinitionResourceService>().File.Add(new DefinitionResourceFile { ParentId = id,
                    File = new Miroro.Common.Core.Model.File { Name = "specs.txt", MimeType = new Miroro.Common.Core.Model.MimeType { Name = "text/plain" }, Size = 5, Path = temp } });
                Assert.IsType<RedirectToRouteResult>(site.Request().Controller<ResourceController>("Definition").Publish(id, new FormCollection()));

                // Publishing then editing yields a draft, as in the test above.
                int draftId = (int)((RedirectToRouteResult)site.Request().Controller<ResourceController>("Definition").Edit(id)).RouteValues["id"];
                int fileId = site.Request().Resolve<IDefinitionResourceService>().Get(draftId).Files.Single().FileId;
                // The file is requested through the draft's id and the file id found on the
                // draft's file row; its FileName must still lead to the original content.
                var file = site.Request().Controller<ResourceController>("Definition").GetFile(draftId, fileId);
                Assert.Equal("specs", System.IO.File.ReadAllText(file.FileName));
                // The draft can itself be published and edited again, each time with a redirect.
                Assert.IsType<RedirectToRouteResult>(site.Request().Controller<ResourceController>("Definition").Publish(draftId, new FormCollection()));
                Assert.IsType<RedirectToRouteResult>(site.Request().Controller<ResourceController>("Definition").Edit(draftId));
            }
        }

        [Fact]
        public void PositionDefinitionGetsACategoryOrderingAndType()
        {
            using (var site = new Site())
            {
                Assert.IsType<RedirectToRouteResult>(site.Controller<PositionController>("Definition").Create(NewPosition("0-509-deftest2", "Def test officer"), "save"));
                int id = site.Request().Resolve<IDefinitionPositionService>().Get("0-509-deftest2", false).Id;
                // Category, ordering and type are added through three separate requests and read
                // back together from a fresh one.
                site.Request().Controller<PositionController>("Definition").AddCategory(new DefinitionPositionCategory { DefinitionId = id, CategoryId = 2, Order = 1, Notes = "Required" });
                site.Request().Controller<PositionController>("Definition").AddOrdering(new DefinitionPositionOrdering { DefinitionId = id, Order = 1, Specification = "As officer" }, new FormCollection());
                site.Request().Controller<PositionController>("Definition").AddType(new DefinitionPositionType { DefinitionId = id, TypeId = 1, Description = "Leads a crew" }, new FormCollection());

                var def = site.Request().Resolve<IDefinitionPositionService>().Get(id);
                Assert.Equal(2, def.Categories.Single().CategoryId);
                Assert.Equal("As officer", def.OrderingSpecifications.Single().Specification);
                // RemoveType with two ids returns the confirmation view, whose model is the type
                // with TypeId 1; the overload with a FormCollection does the removal and
                // redirects.
                var removeType = (ViewResult)site.Request().Controller<PositionController>("Definition").RemoveType(id, 1);
                Assert.Equal("Leads a crew", ((DefinitionPositionType)removeType.Model).Description);
                Assert.IsType<RedirectToRouteResult>(site.Request().Controller<PositionController>("Definition").RemoveType(id, 1, new FormCollection()));
            }
        }

        [Fact]
        public void CombinedListsResourceAndPositionDefinitions()
        {
            using (var site = new Site())
            {
                site.Resolve<IDefinitionResourceService>().Add(NewResource("0-508-deftest3", "Combo test resource"));
                site.Request().Resolve<IDefinitionPositionService>().Add(NewPosition("0-509-deftest3", "Combo test position"));
                // The filter "Combo test" matches both new names.
                var index = (ViewResult)site.Request().Controller<CombinedController>("Definition").Index("Combo test");
                // The types are sorted, so the expected array follows the enum's order, Resource
                // before Position.
                var types = ((IEnumerable<DefinitionCombined>)index.Model).Select(d => d.Type).OrderBy(t => t).ToArray();
                Assert.Equal(new[] { DefinitionCombinedType.Resource, DefinitionCombinedType.Position }, types);
            }
        }

        [Fact]
        public void ComponentUsedByAPublishedNationalDefinitionIsNotChanged()
        {
            using (var site = new Site())
            {
                var component = site.Resolve<IComponentService>().Add(new Component { Name = "Def test component" });
                var capability = site.Request().Resolve<ICapabilityService>().Add(new Capability { ComponentId = component.Id, MetricId = 1, Ability = "National" });
                var national = NewResource("0-508-deftest4", "Def test national");
                national.Tier = Tier.National;
                national.IsPublished = true;
                // The capability built on the new component is attached inside the definition's
                // own Capabilities list.
                national.Capabilities = new List<DefinitionResourceCapability> { new DefinitionResourceCapability { CapabilityId = capability.Id, Order = 1, Notes = "n" } };
                var repository = site.Request().Resolve<IRepository>();
                // Saved straight through the repository with IsPublished and the National tier
                // already set.
                repository.Add(national);
                repository.Save();

                // Only the object in memory is renamed; the controller's Edit below is the step
                // that would store it.
                component.Name = "Def test component renamed";
                var refused = (ViewResult)site.Request().Controller<ComponentController>("Definition").Edit(component, "save");
                // The refusal is a view with a model-level error under the empty key.
                Assert.Contains("Updating National Tier definitions is prohibited.", refused.ViewData.ModelState[string.Empty].Errors.Select(e => e.ErrorMessage));
                // ViewBag lists the definitions that reference the component, here the one
                // National definition.
                Assert.Equal("Def test national", ((IEnumerable<Definition>)refused.ViewBag.NationalTierReferences).Single().Name);
                // Read back through a fresh request, the stored name is unchanged.
                Assert.Equal("Def test component", site.Request().Resolve<IComponentService>().Get(component.Id).Name);
            }
        }

        [Fact]
        public void MissionAreaGetsAndLosesACoreCapability()
        {
            using (var site = new Site())
            {
                // The form for mission area 1 lists candidate core capabilities, and the first of
                // them is used.
                var add = (ViewResult)site.Controller<MissionAreaController>("Definition").AddCoreCapability(1);
                var coreCapability = ((IEnumerable<CoreCapability>)add.ViewBag.CoreCapabilities).First();
                Assert.IsType<RedirectToRouteResult>(site.Request().Controller<MissionAreaController>("Definition")
                    .AddCoreCapability(new MissionAreaCoreCapability { MissionAreaId = 1, CoreCapabilityId = coreCapability.Id }, new FormCollection()));
                Assert.Contains(site.Request().Resolve<IMissionAreaService>().Get(1).CoreCapabilities, c => c.CoreCapabilityId == coreCapability.Id);
                // Removal takes the mission area id and the core capability id, and the next line
                // checks the link is gone.
                Assert.IsType<RedirectToRouteResult>(site.Request().Controller<MissionAreaController>("Definition").RemoveCoreCapability(1, coreCapability.Id, new FormCollection()));
                Assert.DoesNotContain(site.Request().Resolve<IMissionAreaService>().Get(1).CoreCapabilities, c => c.CoreCapabilityId == coreCapability.Id);
                // The Kind list is checked for the entry named Aircraft.
                Assert.Contains((IEnumerable<Kind>)site.Request().Controller<KindController>("Definition").Index().Model, k => k.Name == "Aircraft");
            }
        }
    }
}

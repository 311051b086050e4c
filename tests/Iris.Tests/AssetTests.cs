/*
 * Drives the resource and personnel screens through their MVC controllers against the database. It
 * creates assets from a published definition and adds each kind of child item. It also covers
 * images and thumbnails, cloning, bulk edit and delete, advanced search with CSV, XML and KML
 * export, and CSV import. Definitions makes one resource definition and one position
 * qualification, each with types 1 and 2, on first use and returns the same ids afterwards. Each
 * controller or service comes from a new site.Request(), so each call stands for a separate
 * request. Asset names differ from test to test because records stay in the shared database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Position;
using Belrelin.Core.Model.Resource;
using Iris.Core.Model;
using Iris.Mvc.Controllers;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Xunit;
using File = Miroro.Common.Core.Model.File;
using DefinitionResourceController = Iris.Mvc.Areas.Definition.Controllers.ResourceController;
using DefinitionPositionController = Iris.Mvc.Areas.Definition.Controllers.PositionController;

namespace Iris.Tests
{
    /// <summary>Resources and personnel from their screens, through their controllers as the site joins them.</summary>
    [Collection("Database")]
    public class AssetTests
    {
        /// <summary>A published resource definition and a published position qualification with types 1 and 2, made once.</summary>
        private static int[] Definitions(Site site)
        {
            // Looked up by FemaId: once a first call has made the definitions, later calls reuse
            // them instead of adding duplicates.
            var resourceDefs = site.Request().Resolve<IDefinitionResourceService>();
            var existing = resourceDefs.GetAll(true).FirstOrDefault(d => d.FemaId == "0-508-asset1");
            if (existing != null)
            {
                // Assumes the position qualification was made with the resource definition; First
                // throws if it is missing.
                return new[] { existing.Id, site.Request().Resolve<IDefinitionPositionService>().GetAll(true).First(d => d.FemaId == "0-509-asset1").Id };
            }
            var capability = site.Request().Resolve<ICapabilityService>().Add(new Capability { ComponentId = 5, MetricId = 6, Ability = "Asset test pump" });
            // Created through the Definition area's controller. The id is read back by FemaId
            // because the redirect is not inspected.
            site.Request().Controller<DefinitionResourceController>("Definition").Create(new DefinitionResource { FemaId = "0-508-asset1", Name = "Asset test engine", KindId = 1, CategoryId = 1, CoreCapabilityPrimaryId = 1, StatusId = 1, Tier = Tier.Local }, "save");
            int resourceId = site.Request().Resolve<IDefinitionResourceService>().Get("0-508-asset1", false).Id;
            site.Request().Controller<DefinitionResourceController>("Definition").AddCapability(new DefinitionResourceCapability { DefinitionId = resourceId, CapabilityId = capability.Id, Order = 1, Notes = "Per unit" });
            // The one capability just added to this definition.
            int capabilityId = site.Request().Resolve<IDefinitionResourceService>().Get(resourceId).Capabilities.Single().Id;
            // The same capability row gets an entry for type 1 and for type 2.
            foreach (var typeId in new[] { 1, 2 })
                site.Request().Controller<DefinitionResourceController>("Definition").AddCapabilityType(new DefinitionResourceCapabilityType { CapabilityId = capabilityId, TypeId = typeId, Attribute = "1000 gpm" }, new FormCollection());
            // Published only after both types are attached. The resource screen then lists types 1
            // and 2 for this definition (asserted in the first test).
            site.Request().Controller<DefinitionResourceController>("Definition").Publish(resourceId, new FormCollection());

            // Built the same way as the resource definition, with a category in place of a
            // capability.
            site.Request().Controller<DefinitionPositionController>("Definition").Create(new DefinitionPosition { FemaId = "0-509-asset1", Name = "Asset test firefighter", CategoryId = 1, CoreCapabilityPrimaryId = 1, StatusId = 1, Tier = Tier.Local }, "save");
            int positionId = site.Request().Resolve<IDefinitionPositionService>().Get("0-509-asset1", false).Id;
            site.Request().Controller<DefinitionPositionController>("Definition").AddCategory(new DefinitionPositionCategory { DefinitionId = positionId, CategoryId = 2, Order = 1, Notes = "Required" });
            int categoryId = site.Request().Resolve<IDefinitionPositionService>().Get(positionId).Categories.Single().Id;
            foreach (var typeId in new[] { 1, 2 })
                site.Request().Controller<DefinitionPositionController>("Definition").AddCategoryType(new DefinitionPositionCategoryType { CategoryId = categoryId, TypeId = typeId, Criteria = "Basic" }, new FormCollection());
            // Published after both types are attached.
            site.Request().Controller<DefinitionPositionController>("Definition").Publish(positionId, new FormCollection());
            // Index 0 is the resource definition and index 1 the position qualification; the tests
            // rely on this order.
            return new[] { resourceId, positionId };
        }

        /// <summary>A file as the browser posts it.</summary>
        private class PostedFile : HttpPostedFileBase
        {
            /// <summary>
            /// The file's content, held in memory for as long as the object lives.
            /// </summary>
            private readonly byte[] _bytes;
            private readonly string _name, _type;
            public PostedFile(string name, string type, byte[] bytes) { _name = name; _type = type; _bytes = bytes; }
            public override string FileName => _name;
            public override string ContentType => _type;
            public override int ContentLength => _bytes.Length;
            /// <summary>
            /// A new stream over the same bytes on every read, so the controller can read it again
            /// from the start.
            /// </summary>
            public override Stream InputStream => new MemoryStream(_bytes);
            /// <summary>
            /// Saving writes all the bytes to the given path.
            /// </summary>
            public override void SaveAs(string filename) => System.IO.File.WriteAllBytes(filename, _bytes);
        }

        private static PostedFile Png(string name)
        {
            // A 120×80 image; the tests expect a 64×64 thumbnail and a full image 120 wide.
            using (var bitmap = new System.Drawing.Bitmap(120, 80))
            using (var stream = new MemoryStream())
            {
                // The Graphics is disposed before Save, so the red fill is finished.
                using (var g = System.Drawing.Graphics.FromImage(bitmap)) g.Clear(System.Drawing.Color.Red);
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                // ToArray copies the PNG bytes before the stream is disposed.
                return new PostedFile(name, "image/png", stream.ToArray());
            }
        }

        /// <summary>
        /// A small text file whose content is "notes".
        /// </summary>
        private static PostedFile Text(string name) => new PostedFile(name, "text/plain", System.Text.Encoding.UTF8.GetBytes("notes"));

        /// <summary>
        /// CreateDirectory does nothing if the folder already exists.
        /// </summary>
        private static void UploadsFolder(Site site) =>
            Directory.CreateDirectory(site.Resolve<IFileManager>().BasePath); // start.sh makes it for the site

        private static Resource CreateResource(Site site, string name, int defId, int typeId, int? locationId = null, PostedFile image = null)
        {
            var controller = site.Request().Controller<ResourceController>();
            // Org 2 and status 1, with the home location optional. The present location is set to
            // follow the home location.
            var model = new Resource { Name = name, OrgId = 2, StatusId = 1, DefinitionId = defId, TypeId = typeId, HomeLocationId = locationId, PresentLocationSameAsHome = true };
            var result = controller.Create(model, "save", true, image);
            // A view instead of a redirect fails here, before the id is read.
            Assert.IsType<RedirectToRouteResult>(result);
            // Read back through the service, using the id from the redirect.
            return site.Request().Resolve<IResourceService>().Get((int)((RedirectToRouteResult)result).RouteValues["id"]);
        }

        private static Person CreatePerson(Site site, string name, int defId, int typeId)
        {
            // The create form for this qualification and type. Its model starts with a single
            // position.
            var start = (Person)((ViewResult)site.Request().Controller<PersonController>().Create(defId, typeId)).Model;
            // Single throws if the form model does not start with exactly one position.
            var position = start.Positions.Single(); // the new person starts from the position qualification, as the form posts it
            var model = new Person { Name = name, OrgId = 2, StatusId = 1, Contact = new Contact { OrgId = 2, Title = "Firefighter" },
                Positions = new List<PersonPosition> { new PersonPosition { DefinitionId = position.DefinitionId, TypeId = position.TypeId } } };
            var result = site.Request().Controller<PersonController>().Create(model, "save", true);
            // On failure, the message lists the view's model-state errors.
            Assert.True(result is RedirectToRouteResult, string.Join("; ", result is ViewResult ? Errors(result) : new string[0]));
            return site.Request().Resolve<IPersonService>().Get((int)((RedirectToRouteResult)result).RouteValues["id"]);
        }

        /// <summary>
        /// Casts to ViewResult, so it must only be called with a view.
        /// </summary>
        private static string[] Errors(ActionResult result) =>
            ((ViewResult)result).ViewData.ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage).ToArray();

        [Fact]
        public void ResourcesAreCreatedFromADefinitionAndAnEmptyNameIsRefused()
        {
            using (var site = new Site())
            {
                UploadsFolder(site);
                var defs = Definitions(site);
                // The definition's types, as the screen requests them in JSON: 1 then 2.
                var types = (IEnumerable<DefinitionType>)site.Request().Controller<ResourceController>().GetJsonDefinitionTypes(defs[0]).Data;
                Assert.Equal(new[] { 1, 2 }, types.Select(t => t.Id).ToArray());
                // Opening Create with type 2 preselects that type.
                var start = (ViewResult)site.Request().Controller<ResourceController>().Create(defs[0], 2);
                Assert.Equal(2, ((Resource)start.Model).TypeId);

                int first = CreateResource(site, "Asset test engine A", defs[0], 1).Id;
                int second = CreateResource(site, "Asset test engine B", defs[0], 2).Id;
                // The definition's name is shown on the saved resource.
                Assert.Equal("Asset test engine", site.Request().Resolve<IResourceService>().Get(first).DefinitionName);
                Assert.Equal(2, site.Request().Resolve<IResourceService>().Get(second).TypeId);

                // No name and no definition. The view comes back with an error whose text mentions
                // Name.
                var refused = site.Request().Controller<ResourceController>().Create(new Resource { Name = "", OrgId = 2, StatusId = 1 }, "save", true);
                Assert.Contains(Errors(refused), e => e.Contains("Name"));
            }
        }

        [Fact]
        public void PersonsAreCreatedFromAPositionQualification()
        {
            using (var site = new Site())
            {
                UploadsFolder(site);
                var defs = Definitions(site);
                int first = CreatePerson(site, "Asset test person A", defs[1], 1).Id;
                int second = CreatePerson(site, "Asset test person B", defs[1], 2).Id;
                // The person keeps the qualification it was created from.
                Assert.Equal(defs[1], site.Request().Resolve<IPersonService>().Get(first).Positions.Single().DefinitionId);
                var saved = site.Request().Resolve<IPersonService>().Get(second);
                Assert.Equal(2, saved.Positions.Single().TypeId);
                // The person's contact takes the person's name.
                Assert.Equal("Asset test person B", saved.Contact.Name);
            }
        }

        [Fact]
        public void ResourceChildItemsOfEachKindAreAddedAndRemoved()
        {
            using (var site = new Site())
            {
                UploadsFolder(site);
                var defs = Definitions(site);
                int id = CreateResource(site, "Asset test engine C", defs[0], 1).Id;
                // Each child item refers to an existing record in org 2, so these are made first.
                int certificationId = site.Request().Resolve<ICertificationService>().Add(new Certification { Name = "Asset test pump test", OrgId = 2 }).Id;
                int contactId = site.Request().Resolve<IContactService>().Contact.Add(new Contact { Name = "Asset test chief", OrgId = 2 }).Id;
                int groupId = site.Request().Resolve<IContactService>().Group.Add(new ContactGroup { Name = "Asset test crew", OrgId = 2 }).Id;
                int contractId = site.Request().Resolve<IContractService>().Add(new Contract { Name = "Asset test pact", OrgId = 2 }).Id;
                int attributeId = site.Request().Resolve<ICustomAttributeService>().Add(new CustomAttribute { Name = "Asset test color", OrgId = 2, ValuesShared = true }).Id;

                // A new controller for every call, each one a fresh request.
                Func<ResourceController> screen = () => site.Request().Controller<ResourceController>();
                Assert.IsType<RedirectToRouteResult>(screen().AddCertification(new ResourceCertification { ResourceId = id, CertificationId = certificationId, Number = "C-1" }, new FormCollection()));
                Assert.IsType<RedirectToRouteResult>(screen().AddContact(new ResourceContact { ResourceId = id, TypeId = 1, ContactId = contactId }, new FormCollection()));
                Assert.IsType<RedirectToRouteResult>(screen().AddContactGroup(new ResourceContactGroup { ResourceId = id, TypeId = 1, GroupId = groupId }, new FormCollection()));
                Assert.IsType<RedirectToRouteResult>(screen().AddContract(new ResourceContract { ResourceId = id, ContractId = contractId, CostPerDay = 150 }, new FormCollection()));
                Assert.IsType<RedirectToRouteResult>(screen().AddText(new ResourceText { ResourceId = id, Type = ResourceTextType.Notes, Text = "Keep fueled" }, new FormCollection()));
                // Adds the value "Red" to the custom attribute; the null argument is passed as it
                // stands.
                Assert.IsType<RedirectToRouteResult>(screen().AddCustomAttributeValue(id, attributeId, null, "Red", new FormCollection()));
                // The file goes through the file store, which is why the uploads folder must
                // exist.
                Assert.IsType<RedirectToRouteResult>(screen().AddFile(id, Text("spec.txt")));
                Assert.IsType<RedirectToRouteResult>(screen().AddLink(new ResourceLink { ParentId = id, Link = new Link { Name = "Asset test spec", Address = "http://example.com/spec" } }, new FormCollection()));

                var resource = site.Request().Resolve<IResourceService>().Get(id);
                Assert.Equal("C-1", resource.Certifications.Single().Number);
                Assert.Equal(contactId, resource.Contacts.Single().ContactId);
                Assert.Equal(groupId, resource.ContactGroups.Single().GroupId);
                Assert.Equal(150, resource.Contracts.Single().CostPerDay);
                Assert.Equal("Red", resource.CustomAttributeValues.Single().CustomAttributeValueName);
                Assert.Equal("spec.txt", resource.Files.Single().FileName);
                Assert.Equal("http://example.com/spec", resource.Links.Single().Link.Address);
                // a change of a value that fails keeps the value
                Assert.IsType<RedirectToRouteResult>(screen().AddCustomAttributeValue(id, attributeId, null, "Blue", new FormCollection()));
                // Taken from the resource read before "Blue" was added; it is still the id of the
                // Red row.
                int redId = resource.CustomAttributeValues.Single().CustomAttributeValueId;
                // Changing Red to Blue while Blue is already present returns the view, not a
                // redirect.
                Assert.IsType<ViewResult>(screen().UpdateCustomAttributeValue(id, attributeId, null, "Blue", redId, new FormCollection()));
                // Both values remain, compared in name order.
                Assert.Equal(new[] { "Blue", "Red" }, site.Request().Resolve<IResourceService>().Get(id).CustomAttributeValues.Select(v => v.CustomAttributeValueName).OrderBy(n => n));
                // a text is found by its kind (an enum key)
                Assert.IsType<RedirectToRouteResult>(screen().RemoveText(id, ResourceTextType.Notes, new FormCollection()));
                // Removing the Notes text by its kind leaves the resource with no text.
                Assert.Empty(site.Request().Resolve<IResourceService>().Get(id).Text);
            }
        }

        [Fact]
        public void PersonChildItemsOfEachKindAreAdded()
        {
            using (var site = new Site())
            {
                UploadsFolder(site);
                var defs = Definitions(site);
                var person = CreatePerson(site, "Asset test person C", defs[1], 1);
                int id = person.Id;
                int trainingId = site.Request().Resolve<ITrainingService>().Add(new Training { Name = "Asset test hazmat", OrgId = 2, Type = TrainingType.Training }).Id;
                int contractId = site.Request().Resolve<IContractService>().Add(new Contract { Name = "Asset test person pact", OrgId = 2 }).Id;
                int attributeId = site.Request().Resolve<ICustomAttributeService>().Add(new CustomAttribute { Name = "Asset test language", OrgId = 2 }).Id;
                // A second qualification, added straight through the service without publishing.
                // The person gets it as an extra position.
                var positionId = site.Request().Resolve<IDefinitionPositionService>().Add(new DefinitionPosition { FemaId = "0-509-asset2", Name = "Asset test medic", CategoryId = 1, CoreCapabilityPrimaryId = 1, StatusId = 1, Tier = Tier.Local }).Id;

                Func<PersonController> screen = () => site.Request().Controller<PersonController>();
                // The phone goes on the person's contact, with phone type 3.
                Assert.IsType<RedirectToRouteResult>(screen().AddPhone(id, new ContactPhone { ContactId = person.ContactId, TypeId = 3, Phone = "555-0101" }, new FormCollection()));
                // The position is added together with an uploaded file.
                Assert.IsType<RedirectToRouteResult>(screen().AddPosition(new PersonPosition { PersonId = id, DefinitionId = positionId }, Text("taskbook.txt")));
                Assert.IsType<RedirectToRouteResult>(screen().AddTraining(new PersonTraining { PersonId = id, TrainingId = trainingId, Number = "T-9" }, new FormCollection()));
                // The PersonTraining row's own id, which AddTrainingFile needs, not the training's
                // id.
                int personTrainingId = site.Request().Resolve<IPersonService>().Get(id).Training.Single().Id;
                Assert.IsType<RedirectToRouteResult>(screen().AddTrainingFile(personTrainingId, Text("certificate.txt")));
                Assert.IsType<RedirectToRouteResult>(screen().AddContract(new PersonContract { PersonId = id, ContractId = contractId, CostPerDay = 300 }, new FormCollection()));
                Assert.IsType<RedirectToRouteResult>(screen().AddText(new PersonText { PersonId = id, Type = PersonTextType.Notes, Text = "Bilingual" }, new FormCollection()));
                Assert.IsType<RedirectToRouteResult>(screen().AddCustomAttributeValue(id, attributeId, null, "Spanish", new FormCollection()));
                Assert.IsType<RedirectToRouteResult>(screen().AddFile(id, Text("resume.txt")));
                var added = screen().AddLink(new PersonLink { ParentId = id, Link = new Link { Name = "Asset test profile", Address = "http://example.com/p" } }, new FormCollection());
                // Adding a link redirects back to the same person.
                Assert.Equal(id, ((RedirectToRouteResult)added).RouteValues["id"]);

                var saved = site.Request().Resolve<IPersonService>().Get(id);
                Assert.Equal("555-0101", saved.Contact.Phones.Single().Phone);
                // The extra position is picked out by its definition; it carries the uploaded
                // file's name.
                Assert.Equal("taskbook.txt", saved.Positions.Single(p => p.DefinitionId == positionId).FileName);
                // The certificate hangs under the training row, not under the person's files.
                Assert.Equal("certificate.txt", saved.Training.Single().Files.Single().FileName);
                Assert.Equal(300, saved.Contracts.Single().CostPerDay);
                Assert.Equal("Bilingual", saved.Text.Single().Text);
                Assert.Equal("Spanish", saved.CustomAttributeValues.Single().CustomAttributeValueName);
                Assert.Equal("resume.txt", saved.Files.Single().FileName);
                Assert.Equal("Asset test profile", saved.Links.Single().Link.Name);
            }
        }

        [Fact]
        public void ImageIsUploadedAndItsThumbnailServed()
        {
            using (var site = new Site())
            {
                UploadsFolder(site);
                var defs = Definitions(site);
                int id = CreateResource(site, "Asset test engine D", defs[0], 1, image: Png("engine.png")).Id;
                // The thumbnail is served from a file on disk.
                var thumbnail = (FilePathResult)site.Request().Controller<ResourceController>().GetThumbnail(id);
                // Disposed after reading, so the image file is not left locked.
                using (var image = System.Drawing.Image.FromFile(thumbnail.FileName))
                {
                    // The 120×80 upload comes out as a 64×64 thumbnail.
                    Assert.Equal(64, image.Width);
                    Assert.Equal(64, image.Height);
                }
                // a new image replaces it; the same file name again is fine
                Assert.IsType<RedirectToRouteResult>(site.Request().Controller<ResourceController>().AddImage(id, Png("engine.png")));
                // The full image is served separately from the thumbnail.
                var full = (FilePathResult)site.Request().Controller<ResourceController>().GetImage(id);
                using (var image = System.Drawing.Image.FromFile(full.FileName))
                {
                    // The full image keeps its original 120-pixel width.
                    Assert.Equal(120, image.Width);
                }
            }
        }

        [Fact]
        public void ResourceAndPersonAreCloned()
        {
            using (var site = new Site())
            {
                UploadsFolder(site);
                var defs = Definitions(site);
                var resource = CreateResource(site, "Asset test engine E", defs[0], 1, image: Png("e.png"));
                site.Request().Controller<ResourceController>().AddFile(resource.Id, Text("e.txt"));
                // The second argument asks for two copies.
                var cloned = site.Request().Controller<ResourceController>().Clone(resource.Id, 2);
                Assert.IsType<RedirectToRouteResult>(cloned);
                // Copies are named after the original with " - Copy" appended; both carry that
                // name.
                var copies = site.Request().Resolve<IResourceService>().Search("Asset test engine E - Copy").ToList();
                Assert.Equal(2, copies.Count);
                // Each copy has an image and the original's text file.
                Assert.All(copies, c => { Assert.NotNull(c.ImageId); Assert.Equal("e.txt", c.Files.Single().FileName); });
                // Asking for 101 copies is refused with an error that mentions 100.
                Assert.Contains(Errors(site.Request().Controller<ResourceController>().Clone(resource.Id, 101)), e => e.Contains("100"));

                var person = CreatePerson(site, "Asset test person E", defs[1], 1);
                int trainingId = site.Request().Resolve<ITrainingService>().Add(new Training { Name = "Asset test drill", OrgId = 2, Type = TrainingType.Training }).Id;
                site.Request().Controller<PersonController>().AddTraining(new PersonTraining { PersonId = person.Id, TrainingId = trainingId }, new FormCollection());
                // Cloning a person copies its training.
                var personClone = (RedirectToRouteResult)site.Request().Controller<PersonController>().Clone(person.Id, 1);
                Assert.Equal(trainingId, site.Request().Resolve<IPersonService>().Get((int)personClone.RouteValues["id"]).Training.Single().TrainingId);
                // The original person still has its single training row.
                Assert.Single(site.Request().Resolve<IPersonService>().Get(person.Id).Training);
            }
        }

        [Fact]
        public void SelectionIsEditedAndDeletedInBulk()
        {
            using (var site = new Site())
            {
                UploadsFolder(site);
                var defs = Definitions(site);
                // Three resources named F, G and H; their ids are kept in that order.
                var ids = new[] { "F", "G", "H" }.Select(n => CreateResource(site, "Asset test engine " + n, defs[0], 1).Id).ToArray();
                // Opening bulk edit for the first two shows exactly those two.
                var edit = (ViewResult)site.Request().Controller<ResourceController>().EditBulk(ids.Take(2));
                Assert.Equal(2, ((IEnumerable<Resource>)edit.Model).Count());
                // Only fields flagged as updating are changed: the status becomes 3 and the
                // minimum lead time 4.
                var template = new ResourceBulkUpdateTemplate { IsStatusIdUpdating = true, StatusId = 3, IsMinimumLeadTimeUpdating = true, MinimumLeadTime = 4 };
                Assert.IsType<RedirectToRouteResult>(site.Request().Controller<ResourceController>().EditBulk(ids.Take(2), template));
                var service = site.Request().Resolve<IResourceService>();
                // The third resource was not selected and keeps status 1.
                Assert.Equal(new[] { 3, 3, 1 }, ids.Select(i => service.Get(i).StatusId).ToArray());
                Assert.Equal(4, service.Get(ids[1]).MinimumLeadTime);

                // Deletes G and H.
                Assert.IsType<RedirectToRouteResult>(site.Request().Controller<ResourceController>().DeleteBulk(ids.Skip(1)));
                // Of the three ids, only F is still found.
                Assert.Equal(new[] { ids[0] }, site.Request().Resolve<IResourceService>().GetAll(ids).Select(r => r.Id).ToArray());
            }
        }

        [Fact]
        public void AdvancedSearchFindsOneAndNotTheOtherAndExportsItAsCsvXmlAndKml()
        {
            using (var site = new Site())
            {
                UploadsFolder(site);
                var defs = Definitions(site);
                // A location in Springfield with coordinates, used as engine I's home.
                int locationId = site.Request().Resolve<ILocationService>().Add(new Location { Name = "Asset test station", OrgId = 2, City = "Springfield", Latitude = 39.78, Longitude = -89.65 }).Id;
                var found = CreateResource(site, "Asset test engine I", defs[0], 1, locationId);
                // Engine J has no home location, so the city filter leaves it out.
                CreateResource(site, "Asset test engine J", defs[0], 2);

                // The name filter matches both engines; only the city separates them.
                var query = new ResourceQuery { Name = "Asset test engine", HomeLocationCity = "Springfield" };
                var results = (ViewResult)site.Request().Controller<ResourceController>().SearchAdvanced(query);
                Assert.Equal(new[] { "Asset test engine I" }, ((IEnumerable<InstanceAssetHeader>)results.Model).Select(h => h.AssetName).ToArray());

                var csv = (FilePathResult)site.Request().Controller<ResourceController>().SearchAdvanced(query, action: "export-csv");
                var rows = System.IO.File.ReadAllLines(csv.FileName);
                // One header row and one data row.
                Assert.Equal(2, rows.Length);
                Assert.Contains("Asset test engine I", rows[1]);
                var xml = (FilePathResult)site.Request().Controller<ResourceController>().SearchAdvanced(query, action: "export-xml");
                // Exactly one Resource element in the XML export.
                var names = System.Xml.Linq.XDocument.Load(xml.FileName).Descendants().Where(e => e.Name.LocalName == "Resource").ToList();
                Assert.Single(names);
                // KML: ExportKmlSearch's exporter (the site renders each description with _KmlPartial)
                var kml = new AssetKmlExporter<Resource>().Export(site.Request().Resolve<IResourceService>().Search(query), r => r.Name);
                var placemark = System.Xml.Linq.XDocument.Load(kml).Descendants().Single(e => e.Name.LocalName == "Placemark");
                Assert.Equal("Asset test engine I", placemark.Elements().First(e => e.Name.LocalName == "name").Value);
                // KML writes coordinates longitude first: -89.65,39.78 for this location.
                Assert.Contains("-89.65,39.78", placemark.Descendants().First(e => e.Name.LocalName == "coordinates").Value);
            }
        }

        [Fact]
        public void ResourcesAreImportedFromCsv()
        {
            using (var site = new Site())
            {
                UploadsFolder(site);
                var defs = Definitions(site);
                int id = CreateResource(site, "Asset test engine K", defs[0], 2).Id;
                // The CSV of one resource, in the format the import reads.
                var export = (FilePathResult)site.Request().Controller<ResourceController>().ExportCsv(id);
                // Renamed so the imported row can be found by its own name.
                var csv = System.IO.File.ReadAllText(export.FileName).Replace("Asset test engine K", "Asset test engine L");

                // The preview stores the upload and gives back its file name in ViewBag.FileName,
                // which the results step takes.
                var preview = (ViewResult)site.Request().Controller<ResourceController>().ImportCsvPreview(new PostedFile("resources.csv", "text/csv", System.Text.Encoding.UTF8.GetBytes(csv)));
                var results = (ViewResult)site.Request().Controller<ResourceController>().ImportCsvResults((string)preview.ViewBag.FileName);
                // The import reports one resource added.
                Assert.Contains(((ImportResults)results.Model).TypeResults, r => r.Type == typeof(Resource) && r.Added == 1);
                var imported = site.Request().Resolve<IResourceService>().GetAll().Single(r => r.Name == "Asset test engine L");
                // The definition and type from the exported row carry over to the imported
                // resource.
                Assert.Equal(defs[0], imported.DefinitionId);
                Assert.Equal(2, imported.TypeId);
            }
        }

    }
}

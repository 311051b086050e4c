/*
 * Drives the site's support-data and administration controllers directly through Site, with
 * helpers that bind form values as a POST does, read the file a download result points to, wrap
 * bytes as an uploaded file, and insert rows straight through the repository. Imports run in two
 * steps: a preview that stores the upload and returns its file name in ViewBag, then results for
 * that name, each done after setting the current org, into which the records are imported. The
 * tests cover manufacturer and model CRUD with validation, CSV export and import of contacts, XML
 * export and re-import of locations, and a standard user limited to its org's data.
 */
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Iris.Mvc.Controllers;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Xunit;

namespace Iris.Tests
{
    /// <summary>Support data and administration screens as the site joins them: CRUD, CSV and XML export and import, org limits.</summary>
    [Collection("Database")]
    public class SupportDataTests
    {
        /// <summary>A file as the browser posts it.</summary>
        private class PostedFile : HttpPostedFileBase
        {
            private readonly byte[] _bytes;
            private readonly string _name;
            public PostedFile(string name, byte[] bytes) { _name = name; _bytes = bytes; }
            public override string FileName => _name;
            public override string ContentType => "text/plain";
            public override int ContentLength => _bytes.Length;
            /// <summary>
            /// A new stream on each read, so the upload can be read more than once, for example by
            /// the preview and then when saved.
            /// </summary>
            public override Stream InputStream => new MemoryStream(_bytes);
            /// <summary>
            /// SaveAs writes the same bytes, so a controller that saves the upload and later reads
            /// it back gets the original file.
            /// </summary>
            public override void SaveAs(string filename) => System.IO.File.WriteAllBytes(filename, _bytes);
        }

        /// <summary>The model bound from form values as the site binds a POST (its validation errors in the controller's ModelState).</summary>
        private static T Bind<T>(Controller controller, object values)
        {
            var form = new FormCollection();
            // Each property of the anonymous object becomes a form field of the same name, and a
            // null becomes an empty field. new { Name = "", OrgId = 2 } gives Name "" and OrgId
            // "2".
            foreach (var p in values.GetType().GetProperties()) form[p.Name] = p.GetValue(values)?.ToString();
            // The controller's own ModelState receives the validation errors, so Create sees them
            // just as after a real POST.
            var context = new ModelBindingContext { ModelMetadata = ModelMetadataProviders.Current.GetMetadataForType(null, typeof(T)),
                ModelState = controller.ModelState, ValueProvider = form.ToValueProvider() };
            // The binder registered for T is used, or the default one when none is.
            return (T)ModelBinders.Binders.GetBinder(typeof(T)).BindModel(controller.ControllerContext, context);
        }

        /// <summary>
        /// Only a FilePathResult is accepted: any other result fails the cast. The bytes are read
        /// from the file it names.
        /// </summary>
        private static byte[] Download(ActionResult result) => System.IO.File.ReadAllBytes(((FilePathResult)result).FileName);

        private static T New<T>(Site site, T model) where T : ModelBase, IModelEntity
        {
            var repository = site.Request().Resolve<IRepository>();
            // The entity that Add returns is used, and it carries its id after Save.
            model = repository.Add(model);
            repository.Save();
            return model;
        }

        [Fact]
        public void ManufacturerAndItsModelsAreCreatedEditedAndDeletedAndAnEmptyNameIsRefused()
        {
            using (var site = new Site())
            {
                var controller = site.Controller<ManufacturerController>();
                // An empty Name must fail validation: Create returns the view with the
                // required-field error instead of a redirect.
                var refused = (ViewResult)controller.Create(Bind<Manufacturer>(controller, new { Name = "", OrgId = 2 }), "save");
                Assert.Contains(refused.ViewData.ModelState["Name"].Errors, e => e.ErrorMessage == "The Name field is required.");

                controller = site.Request().Controller<ManufacturerController>();
                // A valid manufacturer redirects with its new id, which every later step uses.
                var id = (int)((RedirectToRouteResult)controller.Create(Bind<Manufacturer>(controller, new { Name = "SD Acme", OrgId = 2 }), "save")).RouteValues["id"];
                // Adding, updating and removing a model each redirect to the manufacturer's Edit,
                // with the manufacturer's id in the route values.
                var added = (RedirectToRouteResult)site.Request().Controller<ManufacturerController>().AddModel(new ManufacturerModel { ManufacturerId = id, Name = "SD Widget" }, new FormCollection());
                Assert.Equal(id, added.RouteValues["id"]); // back to the manufacturer's Edit
                var model = site.Request().Resolve<IManufacturerService>().Get(id).Models.Single();
                model.Name = "SD Gadget";
                Assert.Equal(id, ((RedirectToRouteResult)site.Request().Controller<ManufacturerController>().UpdateModel(model, new FormCollection())).RouteValues["id"]);
                Assert.Equal("SD Gadget", site.Request().Resolve<IManufacturerService>().Get(id).Models.Single().Name);
                Assert.Equal(id, ((RedirectToRouteResult)site.Request().Controller<ManufacturerController>().RemoveModel(model.Id, new FormCollection())).RouteValues["id"]);
                var manufacturer = site.Request().Resolve<IManufacturerService>().Get(id);
                // After RemoveModel the manufacturer has no models left.
                Assert.Empty(manufacturer.Models);
                manufacturer.Description = "Edited";
                // "save-close" is expected to redirect, like "save".
                Assert.IsType<RedirectToRouteResult>(site.Request().Controller<ManufacturerController>().Edit(manufacturer, "save-close"));
                // Index filters by the search text, so the edited manufacturer is found among the
                // results.
                var list = (ViewResult)site.Request().Controller<ManufacturerController>().Index("SD Acme");
                Assert.Contains((System.Collections.Generic.IEnumerable<Manufacturer>)list.Model, m => m.Id == id && m.Description == "Edited");
                Assert.IsType<RedirectToRouteResult>(site.Request().Controller<ManufacturerController>().Delete(id, new FormCollection()));
                // After Delete the manufacturer no longer appears in GetAll.
                Assert.Null(site.Request().Resolve<IManufacturerService>().GetAll().FirstOrDefault(m => m.Id == id));
            }
        }

        [Fact]
        public void ContactsExportToCsvWithTheirPhones()
        {
            using (var site = new Site())
            {
                var contact = New(site, new Contact { Name = "SD Jane Export", OrgId = 2 });
                // One phone of type 1, so the export fills the "Phone 1" column.
                site.Request().Controller<ContactController>().AddPhone(new ContactPhone { ContactId = contact.Id, TypeId = 1, Phone = "800-555-0100" }, new FormCollection());
                var csv = System.Text.Encoding.UTF8.GetString(Download(site.Request().Controller<ContactController>().ExportCsvSearch("SD Jane Export")));
                Assert.Contains("Organization,Name,Title,Affiliation,Email,Notes,Phone 1", csv);
                // Org 2 is named "Default" and comes first on the row, before the contact's name.
                Assert.Contains("Default,SD Jane Export,", csv);
                // The phone cell holds the number followed by " (" and further text.
                Assert.Contains("800-555-0100 (", csv);
            }
        }

        [Fact]
        public void ContactsExportedToCsvAreImportedIntoAFreshOrg()
        {
            // The exported bytes and the new org are kept for the second session.
            byte[] csv;
            Org fresh;
            using (var site = new Site())
            {
                var contact = New(site, new Contact { Name = "SD Jane Import", OrgId = 2, Email = "jane@example.org" });
                site.Request().Controller<ContactController>().AddPhone(new ContactPhone { ContactId = contact.Id, TypeId = 1, Phone = "800-555-0101" }, new FormCollection());
                csv = Download(site.Request().Controller<ContactController>().ExportCsv(contact.Id));
                fresh = New(site, new Org { Name = "SD Fresh" });
            }
            using (var site = new Site()) // a new session: the fresh org is among the user's
            {
                // The current org is set before the preview and again before the results on a new
                // request; the imported contact is then expected to be in that org.
                site.Resolve<IUserOrgSession>().UpdateCurrentOrg(fresh.Id);
                var preview = (ViewResult)site.Controller<ContactController>().ImportCsvPreview(new PostedFile("contacts.csv", csv));
                Assert.Equal(1, ((ImportResults)preview.Model).TypeResults.Single(r => r.Type == typeof(Contact)).Added);
                site.Request().Resolve<IUserOrgSession>().UpdateCurrentOrg(fresh.Id);
                // The results step takes the file name the preview stored in ViewBag, not the
                // upload itself.
                var results = (ViewResult)site.Controller<ContactController>().ImportCsvResults((string)preview.ViewBag.FileName);
                Assert.Equal(1, ((ImportResults)results.Model).TypeResults.Single(r => r.Type == typeof(Contact)).Added);
                var imported = site.Request().Resolve<IRepository>().GetAll<Contact>().Single(c => c.OrgId == fresh.Id);
                Assert.Equal("SD Jane Import", imported.Name);
                Assert.Equal("jane@example.org", imported.Email);
                // The name, email and phone all survive the CSV round trip.
                Assert.Equal("800-555-0101", imported.Phones.Single().Phone);
            }
        }

        [Fact]
        public void LocationsExportedToXmlAreImportedBack()
        {
            using (var site = new Site())
            {
                var location = New(site, new Location { Name = "SD Depot", OrgId = 2, City = "Springfield" });
                var xml = Download(site.Request().Controller<LocationController>().ExportXml(location.Id));
                Assert.Contains("<ic:Location", System.Text.Encoding.UTF8.GetString(xml));
                // The location is deleted so the import adds it again, giving Added = 1.
                site.Request().Controller<LocationController>().Delete(location.Id, new FormCollection());

                // Org 2 is the current org for the import, and the re-imported location is
                // expected to land in it.
                site.Request().Resolve<IUserOrgSession>().UpdateCurrentOrg(2);
                var preview = (ViewResult)site.Controller<XmlImporterController>().ImportPreview(new PostedFile("locations.xml", xml));
                Assert.Equal(1, ((ImportResults)preview.Model).TypeResults.Single(r => r.Type == typeof(Location)).Added);
                site.Request().Resolve<IUserOrgSession>().UpdateCurrentOrg(2);
                var results = (ViewResult)site.Controller<XmlImporterController>().ImportResults((string)preview.ViewBag.FileName);
                Assert.Equal(1, ((ImportResults)results.Model).TypeResults.Single(r => r.Type == typeof(Location)).Added);
                var imported = site.Request().Resolve<ILocationService>().Get("SD Depot");
                Assert.Equal("Springfield", imported.City);
                // The location comes back with its city, in org 2.
                Assert.Equal(2, imported.OrgId);
            }
        }

        [Fact]
        public void AUserOfOneOrgSeesOnlyThatOrgsData()
        {
            Location own, other;
            using (var site = new Site())
            {
                var north = New(site, new Org { Name = "SD North" });
                own = New(site, new Location { Name = "SD North Depot", OrgId = north.Id });
                other = New(site, new Location { Name = "SD Default Depot", OrgId = 2 });
                // A standard user with no roles yet.
                var clerk = New(site, new User { Username = "sd.clerk", Name = "SD Clerk", Type = UserType.Standard });
                // the role added as UserService adds it (its account manager needs the site's membership provider): the org of the
                // new role becomes the clerk's own default org setting
                var orgRoles = new UserOrgRoleSubService(site.Request().Resolve<IRepository>(), site.Resolve<IAuthorizer>(), site.Resolve<IOrgAuthorizer>(),
                    site.Resolve<ILogger<IUserService>>(), site.Resolve<IUserSettingsProvider>());
                // UserOrgRoleSubService is built by hand with the site's repository and services.
                // One "Resource Manager" role in the north org limits the clerk to it.
                orgRoles.Add(new UserOrgRole { ParentId = clerk.Id, OrgId = north.Id, RoleId = site.Resolve<IRepository>().GetByName<Role>("Resource Manager").Id });
                // Adding the role stored the north org's id in the clerk's "OrgId" setting.
                Assert.Equal(north.Id.ToString(), site.Request().Resolve<IRepository>().GetAll<UserSetting>().Single(s => s.ParentId == clerk.Id && s.Name == "OrgId").Value);
            }
            // A new site as sd.clerk, so the clerk's orgs and settings are read afresh.
            using (var site = new Site("sd.clerk"))
            {
                var list = (ViewResult)site.Controller<LocationController>().Index();
                var names = ((System.Collections.Generic.IEnumerable<Location>)list.Model).Select(l => l.Name).ToList();
                Assert.Contains("SD North Depot", names);
                // The list holds the north org's location only, not org 2's.
                Assert.DoesNotContain("SD Default Depot", names);
                Assert.IsType<ViewResult>(site.Request("sd.clerk").Controller<LocationController>().View(own.Id));
                // Viewing the other org's location by its id throws instead of showing it.
                Assert.Throws<UnauthorizedException>(() => site.Request("sd.clerk").Controller<LocationController>().View(other.Id));
                // the export holds the location, not its org, which the clerk's role may not read
                var xml = System.Text.Encoding.UTF8.GetString(Download(site.Request("sd.clerk").Controller<LocationController>().ExportXml(own.Id)));
                Assert.Contains("<ic:Location ", xml);
                // The export holds a Location element and no Org element.
                Assert.DoesNotContain("<ic:Org ", xml);
            }
        }
    }
}

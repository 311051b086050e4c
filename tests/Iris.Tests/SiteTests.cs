using System.Linq;
using System.Web.Mvc;
using Iris.Core.Model;
using Iris.Mvc.Controllers;
using Xunit;

namespace Iris.Tests
{
    [Collection("Database")]
    public class SiteTests
    {
        [Fact]
        public void LocationIsCreatedEditedAndDeletedFromItsScreens()
        {
            using (var site = new Site())
            {
                var created = site.Controller<LocationController>().Create(new Location { Name = "Depot 7", OrgId = 2, City = "Springfield" }, "save-close");
                Assert.IsType<RedirectToRouteResult>(created);
                var location = site.Request().Resolve<ILocationService>().Get("Depot 7");
                location.City = "Shelbyville";
                Assert.IsType<RedirectToRouteResult>(site.Request().Controller<LocationController>().Edit(location, "save-close"));
                var list = (ViewResult)site.Request().Controller<LocationController>().Index();
                Assert.Contains(((System.Collections.Generic.IEnumerable<Location>)list.Model), l => l.Name == "Depot 7" && l.City == "Shelbyville");
                Assert.IsType<RedirectToRouteResult>(site.Request().Controller<LocationController>().Delete(location.Id, new FormCollection()));
                Assert.Null(site.Request().Resolve<ILocationService>().GetAll().FirstOrDefault(l => l.Name == "Depot 7"));
            }
        }
    }
}

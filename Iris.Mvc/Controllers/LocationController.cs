/*
 * Authorized CRUD for Location records, entirely inherited from ModelEntityController and backed
 * by the injected location service.
 */
using Iris.Core.Model;
using Miroro.Common.Mvc.Controllers;
using System.Web.Mvc;

namespace Iris.Mvc.Controllers
{
    [Authorize]
    public class LocationController : ModelEntityController<Location>
    {
        public LocationController(ILocationService locationService) : base(locationService)
        {
        }
    }
}

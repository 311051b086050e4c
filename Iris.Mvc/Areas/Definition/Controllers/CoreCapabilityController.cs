/*
 * Exposes the shared national-tier reference MVC actions for CoreCapability models to
 * authenticated users only.
 */
using System.Web.Mvc;
using Belrelin.Core.Model;

namespace Iris.Mvc.Areas.Definition.Controllers
{
    [Authorize]
    public class CoreCapabilityController : NationalTierReferenceController<CoreCapability>
    {
        public CoreCapabilityController(ICoreCapabilityService service) : base(service) { }
    }
}

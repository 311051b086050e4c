/*
 * Exposes the shared national-tier reference MVC actions for Kind models to authenticated users
 * only.
 */
using System.Web.Mvc;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Resource;

namespace Iris.Mvc.Areas.Definition.Controllers
{
    [Authorize]
    public class KindController : NationalTierReferenceController<Kind>
    {
        public KindController(IKindService service) : base(service) { }
    }
}

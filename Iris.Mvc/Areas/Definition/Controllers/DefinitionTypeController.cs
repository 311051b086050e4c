/*
 * Exposes the shared national-tier reference MVC actions for DefinitionType models to
 * authenticated users only.
 */
using System.Web.Mvc;
using Belrelin.Core.Model;

namespace Iris.Mvc.Areas.Definition.Controllers
{
    [Authorize]
    public class DefinitionTypeController : NationalTierReferenceController<DefinitionType>
    {
        public DefinitionTypeController(IDefinitionTypeService service) : base(service) { }
    }
}

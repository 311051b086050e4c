/*
 * Shows Component definitions to authorized users through the generic national-tier-reference
 * controller, which is given the component service.
 */
using Belrelin.Core.Model;
using Belrelin.Core.Model.Resource;
using System.Web.Mvc;

namespace Iris.Mvc.Areas.Definition.Controllers
{
    [Authorize]
    public class ComponentController : NationalTierReferenceController<Component>
    {
        public ComponentController(IComponentService componentService) : base(componentService) { }
    }
}

/*
 * Exposes CriteriaCategory records through the shared NationalTierReferenceController base,
 * requires an authenticated user, and hands the injected category service to that base.
 */
using System.Web;
using System.Web.Mvc;
using Miroro.Common.Mvc;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Position;

namespace Iris.Mvc.Areas.Definition.Controllers
{
    [Authorize]
    public class CriteriaCategoryController : NationalTierReferenceController<CriteriaCategory>
    {
        public CriteriaCategoryController(ICriteriaCategoryService criteriaCategoryService)
            : base(criteriaCategoryService)
        {
        }
    }
}

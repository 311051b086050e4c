/*
 * Exposes the shared national-tier reference MVC actions for Category models to authenticated
 * users.
 */
using System.Web.Mvc;
using Belrelin.Core.Model;

namespace Iris.Mvc.Areas.Definition.Controllers
{
    [Authorize]
    public class CategoryController : NationalTierReferenceController<Category>
    {
        public CategoryController(ICategoryService service) : base(service) { }
    }
}

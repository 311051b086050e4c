/*
 * Lists combined definitions page by page: Index builds an OrderedPage from the s, a and p values,
 * then fetches either all items or the matches for q. It hands the view that page, the obsolete
 * status id and a case-insensitive set of unpublished Fema ids. The service is disposed along with
 * the controller.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Routing;
using Iris.Core.Model;
using Miroro.Common.Core.Utility;
using Miroro.Common.Mvc.Controllers;
using Miroro.Common.Mvc.Template;
using Belrelin.Core.Model;

namespace Iris.Mvc.Areas.Definition.Controllers
{
    [Authorize]
    public class CombinedController : BaseController
    {
        protected readonly IDefinitionCombinedService _definitionService;

        public CombinedController(IDefinitionCombinedService definitionService)
        {
            _definitionService = definitionService;
        }

        public virtual ViewResult Index([Bind(Prefix = "q")] string query = null,
            [Bind(Prefix = "s")] string orderProperty = null,
            [Bind(Prefix = "a")] bool isAscending = true,
            [Bind(Prefix = "p")] int page = 1)
        {
            var offset = new OrderedPage(typeof(DefinitionCombined), orderProperty, isAscending, page);

            // An empty or null query lists everything; any other text is searched with the same
            // paging and ordering.
            var items = string.IsNullOrEmpty(query)
                ? _definitionService.GetAll(offset)
                : _definitionService.Search(query, offset);

            SetViewData(DataKey.OrderedPage, offset);

            ViewBag.ObsoleteStatusId = _definitionService.ObsoleteStatusId;

            ViewBag.UnpublishedFemaIds =
                new HashSet<string>(_definitionService.GetFemaIds(false), System.StringComparer.OrdinalIgnoreCase);

            return View(items);
        }

        protected override bool IsPersistingQueryStringValues(string actionName, string controllerName,
            RouteValueDictionary routeValues)
        {
            var area = routeValues == null ? null : (string)routeValues["area"];

            // && binds tighter than ||, so this is true when the base rule holds, or when the
            // target area is absent or equals the current one and the controller is Position or
            // Resource.
            return base.IsPersistingQueryStringValues(actionName, controllerName, routeValues)
                   || (string.IsNullOrEmpty(area) || area == (string)RouteData.DataTokens["area"])
                   &&
                   (controllerName == "Position" || controllerName == "Resource");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the injected service only on explicit disposal, not from a finalizer.
                _definitionService.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

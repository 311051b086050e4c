/*
 * Renders a partial view to a string using the controller's context, ViewData and TempData.
 */
using System.IO;
using System.Web.Mvc;

namespace Miroro.Common.Mvc.Template
{
    public static class PartialViewRenderer
    {
        public static string RenderPartialView(this Controller controller, object model, string viewName = null)
        {
            // With no view name, the current action's name is used; GetRequiredString throws if
            // the route has none.
            if (string.IsNullOrEmpty(viewName))
                viewName = controller.ControllerContext.RouteData.GetRequiredString("action");

            // This overwrites the controller's own ViewData.Model, and the change remains after
            // the call.
            controller.ViewData.Model = model;

            using (var sw = new StringWriter())
            {
                // If no engine finds the view, View is null and Render below throws.
                var viewResult = ViewEngines.Engines.FindPartialView(controller.ControllerContext, viewName);

                var viewContext = new ViewContext(controller.ControllerContext, viewResult.View, controller.ViewData, controller.TempData, sw);

                viewResult.View.Render(viewContext, sw);

                return sw.GetStringBuilder().ToString();
            }
        }
    }
}

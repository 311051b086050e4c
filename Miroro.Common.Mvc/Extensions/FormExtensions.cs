/*
 * HtmlHelper form helpers that open a form whose route values first pass through the current
 * BaseController's PersistQueryStringValues, so forms carry persisted query-string keys like
 * redirects do. Each overload fills defaults of POST and no route values or attributes, and they
 * all end in the overload taking dictionaries. That overload returns a plain BeginForm when the
 * view's controller does not derive from BaseController.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Web.Routing;
using Miroro.Common.Mvc.Controllers;

namespace Miroro.Common.Mvc.Extensions
{
    public static class FormExtensions
    {
        public static MvcForm BeginFormTo(this HtmlHelper html)
        {
            return html.BeginFormTo(null, null, null, FormMethod.Post, null);
        }

        public static MvcForm BeginFormTo(this HtmlHelper html, object routeValues)
        {
            return html.BeginFormTo(null, null, routeValues, FormMethod.Post, null);
        }

        public static MvcForm BeginFormTo(this HtmlHelper html, string actionName, string controllerName)
        {
            return html.BeginFormTo(actionName, controllerName, null, FormMethod.Post, null);
        }

        public static MvcForm BeginFormTo(this HtmlHelper html, string actionName, string controllerName, FormMethod method)
        {
            return html.BeginFormTo(actionName, controllerName, null, method, null);
        }

        public static MvcForm BeginFormTo(this HtmlHelper html, string actionName, string controllerName, object routeValues)
        {
            return html.BeginFormTo(actionName, controllerName, routeValues, FormMethod.Post, null);
        }

        public static MvcForm BeginFormTo(this HtmlHelper html, string actionName, string controllerName,
            FormMethod method, object htmlAttributes)
        {
            return html.BeginFormTo(actionName, controllerName, null, method, htmlAttributes);
        }

        public static MvcForm BeginFormTo(this HtmlHelper html, string actionName, string controllerName,
            object routeValues, FormMethod method)
        {
            return html.BeginFormTo(actionName, controllerName, routeValues, method, null);
        }

        public static MvcForm BeginFormTo(this HtmlHelper html, string actionName, string controllerName,
            object routeValues, FormMethod method, object htmlAttributes)
        {
            // Anonymous objects are converted to dictionaries here, so both route values and HTML
            // attributes arrive at the final overload in dictionary form.
            return html.BeginFormTo(actionName, controllerName, new RouteValueDictionary(routeValues),
                method, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }

        public static MvcForm BeginFormTo(this HtmlHelper html, string actionName, string controllerName,
            RouteValueDictionary routeValues, FormMethod method, IDictionary<string, object> htmlAttributes)
        {
            if (html.ViewContext.Controller is BaseController)
            {
                // Null action or controller names are resolved to the current route inside
                // PersistQueryStringValues. Persist and discard flags in routeValues are removed
                // before the form URL is built.
                routeValues = ((BaseController) html.ViewContext.Controller).PersistQueryStringValues(actionName, controllerName, routeValues);
            }
            return html.BeginForm(actionName, controllerName, routeValues, method, htmlAttributes);
        }
    }
}

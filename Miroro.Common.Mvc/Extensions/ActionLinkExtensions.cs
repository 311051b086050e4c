/*
 * Builds URLs and anchor tags only for actions that the session's authorized-action set permits,
 * and renders pagination links. The URL and link methods fill in a missing controller from the
 * current view and take the area from an "area" route value or the current area. They check the
 * resulting area/controller/action through IsAuthorizedAction and let a BaseController add
 * persisted query-string values. Then they hand off to UrlHelper or the framework's ActionLink.
 * PaginationLinks reads an OrderedPage from view data, builds Previous, numbered and Next anchors
 * over the current route and query string, and wraps them through ActionLinks.
 */
namespace Miroro.Common.Mvc.Extensions
{
    using Miroro.Common.Mvc.Controllers;
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
 
    public static class ActionLinkExtensions
    {
        #region IsAuthorized
        public static bool IsAuthorizedAction<TModel>(this HtmlHelper<TModel> html, string actionName, string controllerName)
        {
            return IsAuthorizedAction<TModel>(html, actionName, controllerName, null);
        }

        /// <summary>
        /// The check only fails when a session exists and holds a HashSet under the
        /// AuthorizedActions key that lacks the combined key. With no session, or nothing stored
        /// under that key, every action counts as authorized.
        /// </summary>
        public static bool IsAuthorizedAction<TModel>(this HtmlHelper<TModel> html, string actionName, string controllerName, string areaName)
        {
            if (html.ViewContext.HttpContext.Session != null)
            {
                HashSet<string> authorizedActions =
                    html.ViewContext.HttpContext.Session[Template.DataKey.AuthorizedActions.ToString()] as HashSet<string>;

                if (authorizedActions != null)
                {
                    // Empty parts still take a slot, so the separators stay. For example, area
                    // null, controller "Orders" and action "Edit" give "/Orders/Edit". Matching
                    // follows whatever comparer the stored set was built with.
                    string combined = string.Join("/",
                        new[] { !string.IsNullOrEmpty(areaName) ? areaName : string.Empty,
                        !string.IsNullOrEmpty(controllerName) ? controllerName : string.Empty,
                        !string.IsNullOrEmpty(actionName) ? actionName : string.Empty });

                    if (!authorizedActions.Contains(combined)) 
                        return false; 
                }
            }
            return true;
        }
        #endregion

        #region UrlTo
        public static string ActionUrlTo<TModel>(this HtmlHelper<TModel> html, string actionName)
        {
            return ActionUrlTo<TModel>(html, actionName, null, null);
        }

        public static string ActionUrlTo<TModel>(this HtmlHelper<TModel> html, string actionName, object routeValues)
        {
            return ActionUrlTo<TModel>(html, actionName, null, routeValues);
        }

        public static string ActionUrlTo<TModel>(this HtmlHelper<TModel> html, string actionName, string controllerName)
        {
            return ActionUrlTo<TModel>(html, actionName, controllerName, null);
        }

        /// <summary>
        /// Returns an empty string when the action is not authorized, so callers can test for
        /// emptiness instead of null.
        /// </summary>
        public static string ActionUrlTo<TModel>(this HtmlHelper<TModel> html, string actionName, string controllerName, object routeValues)
        {
            if (string.IsNullOrEmpty(controllerName))
                controllerName = html.GetControllerName();

            RouteValueDictionary routeValuesDict = new RouteValueDictionary(routeValues);
            // An "area" route value that is not a string, or is absent, falls back to the area of
            // the current view.
            string areaName = routeValuesDict["area"] as string ?? html.GetAreaName();

            // Using IsAuthorizedAction() rather than relying on the "ActionLink" attribute saves resources,
            // as we don't need to process the View then perform and recurse through a filter on link text.
            if (!html.IsAuthorizedAction(actionName, controllerName, areaName))
                return string.Empty;

            // Runs only after authorization passes. The controller returns the dictionary that is
            // used from here on.
            if (html.ViewContext.Controller is BaseController)
            {
                routeValuesDict = ((BaseController)html.ViewContext.Controller).PersistQueryStringValues(actionName, controllerName, routeValuesDict);
            }

            // Built with the helper's own RouteCollection, so the URL resolves against the same
            // routes the view uses.
            UrlHelper helper = new UrlHelper(html.ViewContext.RequestContext, html.RouteCollection);
            return helper.Action(actionName, controllerName, routeValuesDict);
        }
        #endregion

        #region ActionLinkTo
        /// <summary>
        /// With no controller given, the current controller is used by the full overload below.
        /// </summary>
        public static MvcHtmlString ActionLinkTo<TModel>(this HtmlHelper<TModel> html, string linkText, string actionName, object routeValues = null)
        {
            return ActionLinkTo(html, linkText, actionName, null, routeValues, null);
        }

        public static MvcHtmlString ActionLinkTo<TModel>(this HtmlHelper<TModel> html, string linkText, string actionName, object routeValues, object htmlAttributes)
        {
            return ActionLinkTo(html, linkText, actionName, null, routeValues, htmlAttributes);
        }

        public static MvcHtmlString ActionLinkTo<TModel>(this HtmlHelper<TModel> html, string linkText, string actionName, string controllerName)
        {
            return ActionLinkTo(html, linkText, actionName, controllerName, null, null);
        }

        public static MvcHtmlString ActionLinkTo<TModel>(this HtmlHelper<TModel> html, string linkText, string actionName, string controllerName, object routeValues)
        {
            return ActionLinkTo(html, linkText, actionName, controllerName, routeValues, null);
        }

        public static MvcHtmlString ActionLinkTo<TModel>(this HtmlHelper<TModel> html, string linkText, string actionName, string controllerName, object routeValues, object htmlAttributes)
        {
            if (String.IsNullOrEmpty(controllerName))
                controllerName = html.GetControllerName();

            RouteValueDictionary routeValuesDict = new RouteValueDictionary(routeValues);
            string areaName = routeValuesDict["area"] as string ?? html.GetAreaName();

            // Using IsAuthorizedAction() rather than relying on the "ActionLink" attribute saves resources,
            // as we don't need to process the View then perform and recurse through a filter on link text.
            if (!html.IsAuthorizedAction(actionName, controllerName, areaName))
            {
                // When debugging is enabled, a red "!" marks the spot. An HTML comment next to it
                // gives the HTML-encoded area, controller and action that were refused. Otherwise
                // nothing is rendered.
                if (HttpContext.Current.IsDebuggingEnabled)
                {
                    return MvcHtmlString.Create("<span style=\"color: red; font-weight: bold;\">!" +
                        "<!-- Unauthorized Action - Area:" + HttpUtility.HtmlEncode(areaName) + "; Controller:" + HttpUtility.HtmlEncode(controllerName) + "; Action:" + HttpUtility.HtmlEncode(actionName) + "; --></span>");
                }
                return MvcHtmlString.Empty;
            }

            if (html.ViewContext.Controller is BaseController)
            {
                routeValuesDict = ((BaseController)html.ViewContext.Controller).PersistQueryStringValues(actionName, controllerName, routeValuesDict);
            }

            // Calls the framework's dictionary-based ActionLink directly.
            // AnonymousObjectToHtmlAttributes turns an anonymous object into attributes and
            // replaces underscores in property names with hyphens, for example data_id becomes
            // data-id.
            return System.Web.Mvc.Html.LinkExtensions.ActionLink(html, linkText, actionName, controllerName, routeValuesDict, 
                    HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }
        
        public static MvcHtmlString ActionLinkReturnToIndex<TModel>(this HtmlHelper<TModel> html, string linkText)
        {
            return ActionLinkReturnToIndex(html, linkText, null, null);
        }

        public static MvcHtmlString ActionLinkReturnToIndex<TModel>(this HtmlHelper<TModel> html, string linkText, object routeValues)
        {
            return ActionLinkReturnToIndex(html, linkText, routeValues, null);
        }
        public static MvcHtmlString ActionLinkReturnToIndex<TModel>(this HtmlHelper<TModel> html, string linkText, object routeValues, object htmlAttributes)
        {
            var qs = html.ViewContext.RequestContext.HttpContext.Request.QueryString;
            // The "rc" and "ra" query-string values override the target. For example,
            // ?rc=Customers&ra=List links to Customers/List. Without them the link goes to the
            // current controller's Index action. The link still passes through ActionLinkTo, so
            // the same authorization applies.
            string controllerValue = !string.IsNullOrEmpty(qs["rc"]) ? (string)qs["rc"] : (string)html.ViewContext.RouteData.Values["controller"];
            string actionValue = !string.IsNullOrEmpty(qs["ra"]) ? (string)qs["ra"] : "Index";
            return ActionLinkTo(html, linkText, actionValue, controllerValue, routeValues, htmlAttributes);
        }
        #endregion

        #region Pagination
        /// <summary>
        /// Produces "Previous 1 2 3 4 5 6 7 8 9 10 Next" pagination
        /// </summary>
        public static MvcHtmlString PaginationLinks<TModel>(this HtmlHelper<TModel> html)
        {
            UrlHelper url = new UrlHelper(html.ViewContext.RequestContext);
            // Starts from the current route values so every page link targets the same route.
            RouteValueDictionary routeValues = new RouteValueDictionary(html.ViewContext.RouteData.Values);
            List<MvcHtmlString> links = new List<MvcHtmlString>(20);
            int startIndex, endIndex;

            var qsCol = html.ViewContext.RequestContext.HttpContext.Request.QueryString;
            // When no OrderedPage is in view data, a default instance is used. A null PageCount
            // then counts as zero pages.
            var op = html.GetViewData<Core.Utility.OrderedPage>(Template.DataKey.OrderedPage);
            if (op == null)
            {
                op = new Core.Utility.OrderedPage();
            }

            int pages = op.PageCount ?? 0;
            int page = op.Page;

            // Non-empty query-string values overwrite route values with the same key, so filters
            // and sort options carry into every page link. Any existing "p" is replaced per link
            // below.
            foreach (string qsKey in qsCol)
            {
                if (!string.IsNullOrEmpty(qsCol[qsKey]))
                {
                    routeValues[qsKey] = qsCol[qsKey];
                }
            }

            
            // The same dictionary is reused for every link, and each RouteUrl call is turned into
            // a string at once. Later changes to "p" therefore do not affect links already built.
            if (page > 1)
            {
                // Link to previous page
                routeValues["p"] = page - 1;
                links.Add(MvcHtmlString.Create("<a href=\"" + url.RouteUrl(routeValues) + "\" class=\"previous\">Previous</a>"));
            }
            else
            {
                // No previous link
                links.Add(MvcHtmlString.Create("<a class=\"previous disabled\">Previous</a>"));
            }

            // The window starts up to five pages before the current one. When there are more than
            // ten pages, it is pulled back so it never starts after pages minus ten. The end is
            // capped at the page count, so at most eleven numbers show. With 30 pages: page 28
            // gives start min(23, 20) = 20 and end 30; page 7 gives 2 to 12; page 3 gives 1 to 11.
            // With 5 pages and page 3, the window is 1 to 5.
            startIndex = Math.Max(1, page - 5);
            if (pages > 10)
            {
                startIndex = Math.Min(startIndex, pages - 10);
            }
            endIndex = Math.Min(pages, startIndex + 10);

            // Page 1 gets its own link when the window starts later. The "..." is added only when
            // at least one page is skipped, so start 3 gives "1 ... 3" but start 2 gives "1 2".
            if (startIndex > 1)
            {
                // Link to first page
                routeValues["p"] = 1;
                links.Add(MvcHtmlString.Create("<a href=\"" + url.RouteUrl(routeValues) + "\">1</a>"));
                if (startIndex > 2)
                {
                    links.Add(MvcHtmlString.Create("..."));
                }
            }

            // Add page links            
            for (int i = startIndex; i <= endIndex; i++)
            {
                
                // The current page is an anchor without an href, so it renders as a label.
                if (i == page)
                {
                    // Add label for current page
                    links.Add(MvcHtmlString.Create("<a class=\"current\">" + page.ToString() + "</a>"));
                }
                else
                {
                    // Show link for page
                    routeValues["p"] = i;
                    links.Add(MvcHtmlString.Create("<a href=\"" + url.RouteUrl(routeValues) + "\">" + i.ToString() + "</a>"));
                }
            }

            // This mirrors the first-page case. The last page is linked when the window ends
            // early, with "..." only if pages between are hidden. For example, end 12 of 30 adds
            // "... 30".
            if (endIndex < pages)
            {
                if (endIndex < (pages - 1))
                {
                    links.Add(MvcHtmlString.Create("..."));
                }
                // Link to last page
                routeValues["p"] = pages;
                links.Add(MvcHtmlString.Create("<a href=\"" + url.RouteUrl(routeValues) + "\">" + pages.ToString() + "</a>"));
            }
            
            // A disabled Next also appears when the page count is zero or the page is past the
            // end.
            if (page < pages)
            {
                // Link to next page
                routeValues["p"] = page + 1;
                links.Add(MvcHtmlString.Create("<a href=\"" + url.RouteUrl(routeValues) + "\" class=\"next\">Next</a>"));
            }
            else
            {
                // No next link
                links.Add(MvcHtmlString.Create("<a class=\"next disabled\">Next</a>"));
            }
            // The wrapping list gets the classes "actions pagination".
            MvcHtmlString returnValue = ActionLinks(html, links, "pagination");

            return returnValue;
        }

        /// <summary>
        /// Contruct a list of HTML Action Links from a string collection.
        /// The list always gets the "actions" CSS class, followed by the given class if any.
        /// </summary>
        public static MvcHtmlString ActionLinks<TModel>(this HtmlHelper<TModel> html, IEnumerable<MvcHtmlString> links, string cssClass = null)
        {
            return html.List(links, "actions" + (!string.IsNullOrEmpty(cssClass) ? (" " + cssClass) : string.Empty)); 
        }
        #endregion
    }
}

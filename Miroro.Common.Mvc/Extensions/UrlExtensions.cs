/*
 * Resolves urlPath relative to the current request URL and matches it against the application's
 * route table by building a stand-alone HttpContext for that URL. It returns null when no route
 * matches.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Miroro.Common.Mvc.Extensions
{
    public static class UrlExtensions
    {
        public static RouteData GetRouteData(this UrlHelper url, string urlPath)
        {
            var uri = new System.Uri(url.RequestContext.HttpContext.Request.Url, urlPath);
            // The query string is passed separately because HttpRequest takes it as its own
            // argument. The response writes into a StringWriter, so nothing reaches the real
            // response.
            return RouteTable.Routes.GetRouteData(new HttpContextWrapper(new HttpContext(
                new HttpRequest(null, new System.UriBuilder(uri.Scheme, uri.Host, uri.Port, uri.AbsolutePath).ToString(), uri.Query),
                new HttpResponse(new System.IO.StringWriter()))));
        }
    }
}

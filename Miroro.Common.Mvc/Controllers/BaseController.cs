/*
 * Base MVC controller that carries selected query-string values from the current request into
 * redirects and forms, and keeps a per-request key/value map inside ViewData. The constructor
 * collects the public constants of QueryString as the set of keys to carry and creates the map.
 * PersistQueryStringValues decides whether those keys are copied into a target's route values, and
 * the RedirectToAction override applies it to redirects. BeginExecute starts the resolved
 * IScheduler on the thread pool, and EndExecute waits for it before the request completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Web.Mvc;
using System.Web.Routing;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Mvc.Template;

namespace Miroro.Common.Mvc.Controllers
{
    public abstract class BaseController : Controller
    {
        /// <summary>
        /// A set used for persisting specific query string values from one request to the next.
        /// </summary>
        protected readonly ISet<string> _persistQueryStringSet;

        /// <summary>
        /// Per-instance handle to the scheduler run. BeginExecute sets it and EndExecute blocks on
        /// it, so it is null only if BeginExecute did not run.
        /// </summary>
        private Task _schedulerTask;

        /// <summary>
        /// Gets a value that determines whether JavaScript is enabled in the client's web browser.
        /// This device value is determined using the 'js' cookie values. This cookie is set via JavaScript so the application
        /// knows whether JavaScript is available when setting up the HTML layout (ex. hide or show a button).
        /// </summary>
        public bool IsJavaScriptEnabled
        {
            get
            {
                // The result is cached in the shared view-data map under the same key the
                // HtmlHelper extension uses, so the cookie is read at most once per map.
                IDictionary<string, object> viewData = GetViewData();
                string key = DataKey.IsJavaScriptEnabled.ToString();
                if (viewData.ContainsKey(key))
                {
                    return (bool) viewData[key];
                }

                // Only a "js" cookie whose value is exactly "1" counts as enabled; a missing
                // cookie or any other value gives false.
                bool isJavaScriptEnabled = Request.Cookies["js"] != null && Request.Cookies["js"].Value == "1";
                viewData[key] = isJavaScriptEnabled;
                return isJavaScriptEnabled;
            }
        }

        public BaseController()
        {
            // FlattenHierarchy also returns public static members of base classes. IsLiteral &&
            // !IsInitOnly keeps only const fields, and each constant's raw value is read as a
            // string key.
            FieldInfo[] fieldInfoArray = typeof (QueryString).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
            string key = DataKey.ViewDataMap.ToString();
            _persistQueryStringSet = new HashSet<string>(fieldInfoArray.Where(fi => fi.IsLiteral && !fi.IsInitOnly)
                .Select(fi => (string) fi.GetRawConstantValue()));
            // Creating the map here lets GetViewData cast the entry directly without first
            // checking that it exists.
            if (!ViewData.ContainsKey(key))
            {
                ViewData[key] = new Dictionary<string, object>();
            }
        }

        protected override IAsyncResult BeginExecute(RequestContext requestContext, AsyncCallback callback, object state)
        {
            var scheduler = DependencyResolver.Current.GetService<IScheduler>();
            // The scheduler runs alongside the action rather than before it. It is resolved from
            // the container on every request.
            _schedulerTask = Task.Run(() => scheduler.Execute());

            return base.BeginExecute(requestContext, callback, state);
        }

        protected override void EndExecute(IAsyncResult asyncResult)
        {
            if (_schedulerTask != null)
            {
                // Wait holds up completion of the request until the scheduler finishes. A
                // scheduler failure surfaces here as an AggregateException.
                _schedulerTask.Wait();
            }

            base.EndExecute(asyncResult);
        }

        /// <summary>
        /// Returns route values for a link or redirect, modifying the passed dictionary in place or
        /// creating one when it is null. A null or empty action or controller falls back to the
        /// current route. Values are carried when the target stays in the current area and
        /// controller, or when the request's "rc" value names the target controller. For example,
        /// with ?q=x&amp;rc=Orders and a target controller "orders", the match is case-insensitive,
        /// so persisted keys such as q are copied and "rc" is dropped.
        /// </summary>
        public RouteValueDictionary PersistQueryStringValues(string actionName, string controllerName, RouteValueDictionary routeValues)
        {
            // get values from the ActionLink or parameter values
            if (string.IsNullOrEmpty(actionName)) actionName = (string) RouteData.Values["action"];
            if (string.IsNullOrEmpty(controllerName)) controllerName = (string)RouteData.Values["controller"];

            // get values from the current request
            var queryString = Request.QueryString;
            bool isReferralCookie = !string.IsNullOrEmpty(queryString["rc"]);
            bool isReferralControllerEqual = isReferralCookie && string.Equals(controllerName, queryString["rc"],
                StringComparison.OrdinalIgnoreCase);
            bool isPersistQueryString = IsPersistingQueryStringValues(actionName, controllerName, routeValues) ||
                isReferralControllerEqual;

            string persistQueryStringKey = DataKey.PersistQueryString.ToString();
            string discardQueryStringKey = DataKey.DiscardQueryString.ToString();

            // check if the routeValues has a value indicating the ActionLink route should persist the current query string request
            if (routeValues != null)
            {
                // The persist flag is checked first. When it is present the discard flag is not
                // read, and the flag keys are removed so they do not appear in the generated URL.
                if (routeValues.ContainsKey(persistQueryStringKey))
                {
                    var persistQueryString = (bool) routeValues[persistQueryStringKey];
                    routeValues.Remove(persistQueryStringKey);
                    if (persistQueryString) isPersistQueryString = true;
                }
                else if (routeValues.ContainsKey(discardQueryStringKey))
                {
                    var discardQueryString = (bool) routeValues[discardQueryStringKey];
                    routeValues.Remove(discardQueryStringKey);
                    // A true discard flag skips all copying, even when the target would otherwise
                    // qualify.
                    if (discardQueryString) return routeValues; // immediately return routeValues
                }
            }
            else routeValues = new RouteValueDictionary();

            if (isPersistQueryString)
            {
                foreach (string queryStringKey in _persistQueryStringSet)
                {
                    // Empty or missing request values are skipped, and an existing route value
                    // with the same key is overwritten.
                    if (!string.IsNullOrEmpty(queryString[queryStringKey]))
                    {
                        routeValues[queryStringKey] = queryString[queryStringKey];
                    }
                }

                // check if the "return action" exists as a route value and if the "return action" is coming from the current request
                bool containsReturnAction = routeValues.ContainsKey("ra");
                if (isReferralCookie || containsReturnAction)
                {
                    bool isReturnAction = containsReturnAction && string.Equals(actionName, (string) routeValues["ra"],
                        StringComparison.OrdinalIgnoreCase);
                    // "ra" is removed only when it names the target action and "rc" is absent or
                    // names the target controller.
                    if (containsReturnAction && isReturnAction && (!isReferralCookie || isReferralControllerEqual))
                    {
                        // keep the "return controller" and remove the "return action"
                        routeValues.Remove("ra");
                    }
                    // make sure we remove the "return controller" query string key before the request is set
                    if (isReferralCookie && isReferralControllerEqual) routeValues.Remove("rc");
                }
            }

            return routeValues;
        }

        protected IDictionary<string, object> GetViewData()
        {
            // Throws if another component has replaced the map entry with an object that is not an
            // IDictionary<string, object>.
            return (IDictionary<string, object>) ViewData[DataKey.ViewDataMap.ToString()];
        }

        protected TData GetViewData<TData>(DataKey key)
        {
            return GetViewData<TData>(key.ToString());
        }

        protected TData GetViewData<TData>(string key)
        {
            IDictionary<string, object> viewData = GetViewData();
            // A missing key yields default(TData). A present value of the wrong type throws
            // InvalidCastException.
            return viewData.ContainsKey(key) ? (TData) viewData[key] : default(TData);
        }

        protected void SetViewData(DataKey key, object value)
        {
            SetViewData(key.ToString(), value);
        }

        protected void SetViewData(string key, object value)
        {
            IDictionary<string, object> viewData = GetViewData();
            viewData[key] = value;
        }

        protected RedirectToRouteResult ReturnToIndex()
        {
            var queryString = Request.QueryString;
            // Target controller comes from the "rc" query value, else the current controller.
            // Target action comes from "ra", else "Index".
            string controllerName = !string.IsNullOrEmpty(queryString["rc"])
                ? queryString["rc"]
                : (string) RouteData.Values["controller"];
            string actionName = !string.IsNullOrEmpty(queryString["ra"])
                ? queryString["ra"]
                : "Index";
            // The redirect passes through the RedirectToAction override, so persisted query values
            // are carried along.
            return RedirectToAction(actionName, controllerName);
        }

        protected override RedirectToRouteResult RedirectToAction(string actionName, string controllerName, RouteValueDictionary routeValues)
        {
            // The base Controller's shorter RedirectToAction overloads call this overload, so
            // their redirects also pass through PersistQueryStringValues.
            return base.RedirectToAction(actionName, controllerName, PersistQueryStringValues(actionName, controllerName, routeValues));
        }
        protected virtual bool IsPersistingQueryStringValues(string actionName, string controllerName, RouteValueDictionary routeValues)
        {
            string area = routeValues != null ? (string) routeValues["area"] : null;
            // True when the target area is empty or equals the current area, and the target
            // controller is empty or equals the current one, both compared case-insensitively.
            // Subclasses can override this to widen or narrow persistence.
            return (string.IsNullOrEmpty(area) || string.Equals(area, (string) RouteData.DataTokens["area"], StringComparison.OrdinalIgnoreCase)) &&
                (string.IsNullOrEmpty(controllerName) || string.Equals(controllerName, (string) RouteData.Values["controller"], StringComparison.OrdinalIgnoreCase));
        }
    }
}

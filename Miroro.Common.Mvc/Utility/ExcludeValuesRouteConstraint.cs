/*
 * Route constraint that rejects a route when the named parameter equals any excluded value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Routing;

namespace Miroro.Common.Mvc.Utility
{
    public class ExcludeValuesRouteConstraint : IRouteConstraint
    {
        private readonly IEnumerable<string> _excludedValues;

        public ExcludeValuesRouteConstraint(params string[] excludedValues)
        {
            _excludedValues = excludedValues;
        }

        public bool Match(HttpContextBase httpContext, Route route, string parameterName, RouteValueDictionary values, RouteDirection routeDirection)
        {
            // The comparison ignores case under the invariant culture, so "Admin" matches "admin".
            // The parameter must be present in values.
            return !_excludedValues.Contains(values[parameterName].ToString(), StringComparer.InvariantCultureIgnoreCase);
        }
    }
}

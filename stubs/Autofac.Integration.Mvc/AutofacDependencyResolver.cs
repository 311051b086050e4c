// Stand-in for Autofac's ASP.NET MVC integration (Autofac.Mvc5, not served): the MVC dependency resolver.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Autofac.Core.Lifetime;

namespace Autofac.Integration.Mvc
{
    /// <summary>
    /// Resolves MVC's services from an Autofac container, through one child lifetime scope per HTTP
    /// request (tagged "AutofacWebRequest", so InstancePerRequest works), kept in HttpContext.Items
    /// and disposed at the end of the request by <see cref="RequestLifetimeHttpModule"/>.
    /// </summary>
    public class AutofacDependencyResolver : IDependencyResolver
    {
        internal static readonly object HttpRequestTag = MatchingScopeLifetimeTags.RequestLifetimeScopeTag;

        private readonly ILifetimeScope _container;

        public AutofacDependencyResolver(ILifetimeScope container)
        {
            _container = container ?? throw new ArgumentNullException(nameof(container));
        }

        public static AutofacDependencyResolver Current
        {
            get { return DependencyResolver.Current as AutofacDependencyResolver; }
        }

        public ILifetimeScope ApplicationContainer
        {
            get { return _container; }
        }

        public ILifetimeScope RequestLifetimeScope
        {
            get
            {
                var context = HttpContext.Current;
                if (context == null)
                {
                    throw new InvalidOperationException("The request lifetime scope cannot be created because the HttpContext is not available.");
                }

                var scope = (ILifetimeScope)context.Items[HttpRequestTag];
                if (scope == null)
                {
                    scope = _container.BeginLifetimeScope(HttpRequestTag);
                    context.Items[HttpRequestTag] = scope;
                }
                return scope;
            }
        }

        public object GetService(Type serviceType)
        {
            return RequestLifetimeScope.ResolveOptional(serviceType);
        }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            var enumerableType = typeof(IEnumerable<>).MakeGenericType(serviceType);
            return ((IEnumerable<object>)RequestLifetimeScope.Resolve(enumerableType)).ToArray();
        }

        internal static void EndRequestLifetimeScope(HttpContext context)
        {
            var scope = (ILifetimeScope)context.Items[HttpRequestTag];
            if (scope != null)
            {
                context.Items.Remove(HttpRequestTag);
                scope.Dispose();
            }
        }
    }
}

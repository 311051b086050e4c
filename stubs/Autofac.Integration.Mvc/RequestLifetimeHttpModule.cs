// Stand-in for Autofac's ASP.NET MVC integration (Autofac.Mvc5, not served): disposes the per-request scope.
using System;
using System.Web;

namespace Autofac.Integration.Mvc
{
    /// <summary>
    /// Disposes the request lifetime scope of <see cref="AutofacDependencyResolver"/> when the request ends.
    /// Autofac registers it by itself through Microsoft.Web.Infrastructure; here Web.config names it
    /// (httpModules: type="Autofac.Integration.Mvc.RequestLifetimeHttpModule, Autofac.Integration.Mvc").
    /// </summary>
    public class RequestLifetimeHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            context.EndRequest += OnEndRequest;
        }

        private static void OnEndRequest(object sender, EventArgs e)
        {
            AutofacDependencyResolver.EndRequestLifetimeScope(((HttpApplication)sender).Context);
        }

        public void Dispose()
        {
        }
    }
}

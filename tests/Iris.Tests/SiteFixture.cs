using System;
using System.Configuration;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.SessionState;
using Autofac;
using Autofac.Integration.Mvc;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Iris.Mvc;

namespace Iris.Tests
{
    /// <summary>
    /// The web application as its start joins it (MvcApplication's container over the test database), for one request at a time:
    /// each Request() stands for a new HTTP request by the given user, and Controller&lt;T&gt;() resolves a controller in it.
    /// </summary>
    public class Site : IDisposable
    {
        /// <summary>
        /// Static: built by the first Site and shared by every later one in the test process.
        /// </summary>
        private static IContainer _container;
        private IDependencyResolver _previousResolver;
        private readonly SessionStateItemCollection _session = new SessionStateItemCollection();
        public HttpContext Http { get; private set; }

        public Site(string username = "admin")
        {
            if (_container == null)
            {
                // Runs first: the database start and the AppSettings read below need App.config
                // back in place.
                WebPaths();
                DatabaseFixture.Start();
                var appSettings = new ApplicationSettings(ConfigurationManager.AppSettings);
                // Points BasePath at the test output directory, where the Uploads folder below is
                // made.
                appSettings[Settings.BasePath.ToString()] = AppDomain.CurrentDomain.BaseDirectory;
                Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "Uploads")); // as start.sh makes it for the site
                _container = MvcApplication.BuildContainer(appSettings);
            }
            Request(username);
        }

        /// <summary>
        /// The application's virtual path, for FormsAuthentication. Under Mono, System.Web then puts its web configuration system
        /// (which, unhosted, reads machine.config only) in place of the test's own: App.config is put back.
        /// </summary>
        public static void WebPaths()
        {
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            // Reading this once makes System.Web install its configuration system; the call below
            // then replaces it, so the order matters.
            var unused = System.Web.Configuration.WebConfigurationManager.AppSettings;
            // ChangeConfigurationSystem is nonpublic and reached by reflection; if it is absent
            // GetMethod returns null and Invoke throws.
            typeof(ConfigurationManager).GetMethod("ChangeConfigurationSystem", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new[] {
                Activator.CreateInstance(typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true) });
        }

        /// <summary>Starts a new request (its own lifetime scope, session kept) as the given user.</summary>
        public Site Request(string username = "admin", string url = "http://localhost/")
        {
            // Ends the previous request's lifetime scope before the new context replaces it.
            Dispose();
            Http = new HttpContext(new HttpRequest("", url, ""), new HttpResponse(new StringWriter()));
            // A null username becomes "", an anonymous visitor.
            Http.User = new GenericPrincipal(new GenericIdentity(username ?? ""), new string[0]);
            // Every request shares the one _session collection, so session values outlive
            // Request(); the timeout is 20 minutes.
            var container = new HttpSessionStateContainer("test", _session, new HttpStaticObjectsCollection(), 20, true,
                HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
            SessionStateUtility.AddHttpSessionStateToContext(Http, container);
            HttpContext.Current = Http;
            // Only the resolver from before the first request is kept, so Dispose puts back the
            // one that was current before this Site.
            _previousResolver = _previousResolver ?? DependencyResolver.Current;
            DependencyResolver.SetResolver(new AutofacDependencyResolver(_container));
            return this;
        }

        public T Resolve<T>() => DependencyResolver.Current.GetService<T>();

        public T Controller<T>(string area = null) where T : Controller
        {
            var controller = Resolve<T>();
            var routeData = new RouteData();
            // "FooController" is routed as "Foo".
            routeData.Values["controller"] = typeof(T).Name.Replace("Controller", "");
            routeData.Values["action"] = "Index";
            if (area != null) routeData.DataTokens["area"] = area;
            controller.ControllerContext = new ControllerContext(new HttpContextWrapper(Http), routeData, controller);
            controller.Url = new UrlHelper(controller.ControllerContext.RequestContext, RouteTable.Routes);
            return controller;
        }

        public void Dispose()
        {
            // Autofac keeps the per-request scope in HttpContext.Items under this tag; disposing
            // it releases that request's services.
            if (Http != null) (Http.Items[Autofac.Core.Lifetime.MatchingScopeLifetimeTags.RequestLifetimeScopeTag] as IDisposable)?.Dispose();
            HttpContext.Current = null;
            if (_previousResolver != null) DependencyResolver.SetResolver(_previousResolver);
        }
    }

    /// <summary>A stand-in server program (copied to bin/ with the tests), run with mono on a free port of this machine.</summary>
    public static class StandIn
    {
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static Process Start(string program, string arguments)
        {
            var process = Process.Start(new ProcessStartInfo("mono", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program)}\" {arguments}")
                { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the program's first line, so it is listening before any caller
            // connects.
            process.StandardOutput.ReadLine(); // "... listening on ..."
            Task.Run(() => process.StandardOutput.ReadToEnd()); // one line per call: keep the pipe from filling
            return process;
        }
    }
}

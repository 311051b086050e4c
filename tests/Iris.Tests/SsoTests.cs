using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Iris.Core.Infrastructure;
using Iris.Mvc.Controllers;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Xunit;

namespace Iris.Tests
{
    /// <summary>Single sign-on through the OpenAM stand-in: the log-in page tries the OpenAM token cookie first.</summary>
    [Collection("Database")]
    public class SsoTests
    {
        private const string Cookie = "iPlanetDirectoryPro";

        /// <summary>The OpenAM stand-in (OpenAm.exe in bin/) on a free port, with IRIS's SSO settings pointing at it, until disposed.</summary>
        private sealed class OpenAm : IDisposable
        {
            private readonly Process _process;
            private readonly Site _site;
            public string Url { get; }

            public OpenAm(Site site)
            {
                var port = StandIn.FreePort();
                Url = $"http://127.0.0.1:{port}/";
                // Arguments are the port, then the cookie name.
                _process = StandIn.Start("OpenAm.exe", $"{port} {Cookie}");
                _site = site;
                Set(new Dictionary<Settings, string> { { Settings.SsoEnabled, "True" }, { Settings.OpenAmEndpoint, Url },
                    { Settings.OpenAmTokenCookie, Cookie }, { Settings.SsoSignInUrl, Url + "login" }, { Settings.SsoSignOutUrl, Url + "logout" } });
            }

            /// <summary>Signs in on the stand-in's sign-in page; returns the token cookie it sets.</summary>
            public string SignIn(string username)
            {
                var request = (HttpWebRequest)WebRequest.Create(Url + "login");
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                using (var writer = new StreamWriter(request.GetRequestStream()))
                    writer.Write("username=" + Uri.EscapeDataString(username));
                using (var response = (HttpWebResponse)request.GetResponse())
                    return response.Headers["Set-Cookie"].Split(';')[0].Split('=')[1];
            }

            private void Set(Dictionary<Settings, string> values)
            {
                // Saved from a new request's provider, so the requests that follow read the stored
                // values.
                var settings = _site.Request().Resolve<ISystemSettingsProvider>();
                foreach (var value in values) settings.SetValue(value.Key, value.Value);
                settings.Save();
            }

            public void Dispose()
            {
                Set(new Dictionary<Settings, string> { { Settings.SsoEnabled, "False" } }); // the other tests log in without SSO
                // Settings go back before the process stops; WaitForExit means it has exited when
                // Dispose returns.
                _process.Kill();
                _process.WaitForExit();
            }
        }

        /// <summary>Membership and forms authentication as the site has them (configuration read before a Site starts, see AccountTests).</summary>
        private static Site NewSite()
        {
            // WebSecurity can only be initialized once, and every test here calls this.
            if (!WebMatrix.WebData.WebSecurity.Initialized)
                WebMatrix.WebData.WebSecurity.InitializeDatabaseConnection("DatabaseContext", "UserAccounts", "Id", "Username", true);
            // Puts the virtual path and App.config in place before FormsAuthentication.Initialize
            // reads them.
            Site.WebPaths();
            System.Web.Security.FormsAuthentication.Initialize();
            // An empty username: the site starts anonymous.
            return new Site("");
        }

        /// <summary>Opens the log-in page as an anonymous visitor sent there from the dashboard, with the given token cookie.</summary>
        private static ActionResult OpenSite(Site site, string token)
        {
            // Request() builds a new HttpContext, so the cookie is added after it.
            site.Request("", "http://127.0.0.1/Account/Login?ReturnUrl=%2F");
            if (token != null) site.Http.Request.Cookies.Add(new HttpCookie(Cookie, token));
            return Account(site).Login("/");
        }

        /// <summary>The log-in's AccountController: the container's membership provider is the web application's (Web.config), not the tests', and
        /// the account manager and user service it feeds serve the other actions.</summary>
        private static AccountController Account(Site site)
        {
            var controller = new AccountController(site.Resolve<IUserOrgSession>(), null, null, site.Resolve<ISsoAuthenticator>());
            controller.ControllerContext = new ControllerContext(new HttpContextWrapper(site.Http), new RouteData(), controller);
            controller.Url = new UrlHelper(controller.ControllerContext.RequestContext, RouteTable.Routes);
            return controller;
        }

        [Fact]
        public void SigningInOnOpenAmSignsTheUserInOnTheSite()
        {
            using (var site = NewSite())
            using (var openAm = new OpenAm(site))
            {
                var result = OpenSite(site, openAm.SignIn("admin"));
                // Signed in through the token, the visitor is sent on to the ReturnUrl.
                Assert.Equal("/", ((RedirectResult)result).Url);
                Assert.Equal("admin", site.Http.User.Identity.Name);
                Assert.NotNull(site.Http.Response.Cookies[System.Web.Security.FormsAuthentication.FormsCookieName]);
                Assert.Equal("admin", site.Resolve<IUserSession>().CurrentUsername);
            }
        }

        [Fact]
        public void ATokenOpenAmDidNotIssueIsRefusedAndTheLogInPageShown()
        {
            using (var site = NewSite())
            using (var openAm = new OpenAm(site))
            {
                openAm.SignIn("admin");
                var result = OpenSite(site, "DEADBEEF0000");
                // An empty ViewName is Login's own view, the log-in page.
                Assert.Equal("", ((ViewResult)result).ViewName);
                // The visitor stays anonymous.
                Assert.Equal("", site.Http.User.Identity.Name);
            }
        }

        [Fact]
        public void WithoutATokenCookieTheSitesOwnLogInWorks()
        {
            using (var site = NewSite())
            using (new OpenAm(site))
            {
                if (!WebMatrix.WebData.WebSecurity.UserExists("admin")) // the administrator's account, as AuthenticationInitializer makes it
                    WebMatrix.WebData.WebSecurity.CreateUserAndAccount("admin", "admin123");
                // Without a token the log-in page is shown.
                Assert.IsType<ViewResult>(OpenSite(site, null));
                var loggedIn = Account(site).Login(new LoginModel { Username = "admin", Password = "admin123" }, "/");
                Assert.Equal("admin", site.Resolve<IUserSession>().CurrentUsername);
                Assert.True(loggedIn is RedirectResult || loggedIn is RedirectToRouteResult); // home, or the change of the single-use password
            }
        }
    }
}

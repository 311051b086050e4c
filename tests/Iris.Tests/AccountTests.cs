/*
 * Walks one account through the account controller against the database. An administrator-made
 * user with a single-use password is refused a wrong password and sent to change the password on
 * first login. It then logs off, logs in again with its own password, and a second user under the
 * same username is refused. The membership tables and forms-authentication paths are set up before
 * a hand-built HttpContext with a session is made current. Every service is built by hand around
 * one DatabaseRepository and one CurrentUser, so they share their state.
 */
using System;
using System.Configuration;
using System.IO;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;
using System.Web.SessionState;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Iris.Mvc.Controllers;
using Iris.Mvc.Infrastructure;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Mvc.Security;
using WebMatrix.WebData;
using Xunit;

namespace Iris.Tests
{
    /// <summary>Logging in through AccountController on UserOrgSession, against the test database (accounts in it too).</summary>
    [Collection("Database")]
    public class AccountTests
    {
        [Fact]
        public void NewUserMustChangeTheSingleUsePasswordAndIsRefusedAWrongOne()
        {
            // configuration is read before HttpContext.Current is set: Mono then reads it as a web application's
            WebSecurity.InitializeDatabaseConnection("DatabaseContext", "UserAccounts", "Id", "Username", true);
            var appSettings = new ApplicationSettings(ConfigurationManager.AppSettings);
            Site.WebPaths(); // the application's paths, for FormsAuthentication
            FormsAuthentication.Initialize();
            // Precondition: no account under this username yet, since CreateAccount below makes
            // it.
            Assert.False(WebSecurity.UserExists("account.tester"));
            // A request to /Account/Login with an empty query string; its response writes into a
            // StringWriter that nothing reads.
            var http = new HttpContext(new HttpRequest("", "http://localhost/Account/Login", ""), new HttpResponse(new StringWriter()));
            // A principal with an empty name and no roles, so the first request starts with no one
            // logged in.
            http.User = new GenericPrincipal(new GenericIdentity(""), new string[0]);
            // Attaches a session with id "test", a 20-minute timeout, cookie mode and in-process
            // storage, so anything reading HttpContext.Session during the actions finds one.
            SessionStateUtility.AddHttpSessionStateToContext(http, new HttpSessionStateContainer("test", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));

            // The try/finally is the using's body, so finally clears HttpContext.Current before
            // the repository is disposed.
            using (var repository = new DatabaseRepository(DatabaseContext.GetContext()))
            try
            {
                // This single CurrentUser is handed to the authorizers, the account manager and
                // the user service below.
                var currentUser = new CurrentUser<User>(repository, null);
                var passwords = new UserPasswordService(repository, new SystemSettingsProvider(repository, appSettings), new PasswordUtility());
                var session = new UserOrgSession(repository, currentUser, passwords, new Logger<IUserSession>(repository), http);
                // The account manager gets its own SimpleMembershipProvider instance; the
                // membership tables were initialised above.
                var accounts = new AccountManager(new SimpleMembershipProvider(), passwords, currentUser, new Logger<IAccountManager>(repository));
                var users = new UserService(repository, new Authorizer(repository, currentUser), new OrgAuthorizer(repository, currentUser, session),
                    new Logger<IUserService>(repository), new UserSettingsProvider<User, UserSetting>(repository, appSettings, currentUser), accounts, session);
                // The controller shares the session object the test holds, so
                // session.CurrentUsername can be checked after each action.
                var controller = new AccountController(session, accounts, users, new SsoAuthenticator(new SystemSettingsProvider(repository, appSettings), session));
                // Made current only after every constructor has run, so only the actions see this
                // request through HttpContext.Current.
                HttpContext.Current = http;
                // Route values filled in as routing would fill them for Account/Login.
                var routeData = new RouteData();
                routeData.Values["controller"] = "Account";
                routeData.Values["action"] = "Login";
                controller.ControllerContext = new ControllerContext(new HttpContextWrapper(http), routeData, controller);
                // An empty RouteCollection: the test reads RouteValues from redirect results and
                // never needs a generated URL.
                controller.Url = new UrlHelper(controller.ControllerContext.RequestContext, new RouteCollection());

                // a new user with a role in the default org and a single-use password, as an administrator makes one
                User user = repository.Add(new User { Username = "account.tester", Name = "Account Tester", Type = UserType.Standard });
                // Org 2 is the org the session is expected to hold after login (asserted below).
                repository.Add(new UserOrgRole { ParentId = user.Id, OrgId = 2, RoleId = repository.GetByName<Role>("System Administrator").Id });
                repository.Save();
                Assert.True(accounts.CreateAccount("account.tester", "Temp-Pass1!"));

                // A wrong password returns the login view, with the error under the model-wide
                // empty key.
                var refused = (ViewResult)controller.Login(new LoginModel { Username = "account.tester", Password = "wrong" }, null);
                Assert.Contains("incorrect", refused.ViewData.ModelState[string.Empty].Errors[0].ErrorMessage);

                // Without this, the refused attempt's error would still be in ModelState during
                // the next call.
                controller.ModelState.Clear(); // each call stands for a new request
                // The correct single-use password logs in but redirects to Manage instead of home.
                var toManage = (RedirectToRouteResult)controller.Login(new LoginModel { Username = "account.tester", Password = "Temp-Pass1!" }, null);
                Assert.Equal("Manage", toManage.RouteValues["action"]);
                Assert.Equal("account.tester", session.CurrentUsername);
                Assert.Equal(2, session.CurrentOrg.Id);

                // The old password must be the single-use one; success sends the user on to
                // ManageResetQuestions.
                var changed = (RedirectToRouteResult)controller.Manage(new ManagePasswordModel { OldPassword = "Temp-Pass1!", NewPassword = "Own-Pass2!", ConfirmPassword = "Own-Pass2!" });
                Assert.Equal("ManageResetQuestions", changed.RouteValues["action"]);

                Assert.IsType<RedirectToRouteResult>(controller.LogOff());
                // After LogOff the session reports the username "public", not an empty one.
                Assert.Equal("public", session.CurrentUsername);
                controller.ModelState.Clear();
                var home = (RedirectToRouteResult)controller.Login(new LoginModel { Username = "account.tester", Password = "Own-Pass2!" }, null);
                // With the user's own password, login now goes straight to the Home controller.
                Assert.Equal("Home", home.RouteValues["controller"]);

                // a new user under a username that is taken is refused, and the account under it stays
                Assert.ThrowsAny<Exception>(() => users.Add(new User { Username = "account.tester", Name = "Other Tester", Type = UserType.Standard }, "Other-Pass3!"));
                // The refused Add left the first account in place.
                Assert.True(WebSecurity.UserExists("account.tester"));
            }
            finally
            {
                // Cleared so later tests in the "Database" collection don't run with this request
                // as current.
                HttpContext.Current = null;
                // the paths stay: Web.config beside the tests is a copy of App.config
            }
        }
    }
}

/*
 * Signs a user in from an SSO session cookie. It posts the cookie's token to a sessions validate
 * endpoint and, if the token is valid, issues a forms-authentication cookie for the returned uid.
 * It also sets the request principal and refreshes the user session. Endpoint, cookie name,
 * enabled flag and SSO URLs are read from system settings once, in the constructor.
 */
using System.Threading.Tasks;
using System.Web;
using System.Web.Security;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using System.Security.Principal;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Collections.Generic;
using System.Net.Http.Formatting;
using System.Web.Configuration;

namespace Miroro.Common.Mvc.Security
{
    public class SsoAuthenticator : InfrastructureService, ISsoAuthenticator
    {
        /// <summary>
        /// Holds the JSON body of the validate response; only Valid and Uid are used.
        /// </summary>
        private class TokenValidationResult
        {
            public bool Valid { get; set; }
            public string Uid { get; set; }
            public string Realm { get; set; }
        }

        public bool Enabled { get; }
        public string SignInUrl { get; }
        public string SignOutUrl { get; }
        public string AccountUrl { get; }

        private readonly IUserSession _userSession;
        private readonly string openAmEndpoint;
        private readonly string openAmTokenCookie;

        public SsoAuthenticator(ISystemSettingsProvider settings, IUserSession userSession)
        {
            _userSession = userSession;
            openAmEndpoint = settings.GetValue<string>(Settings.OpenAmEndpoint);
            openAmTokenCookie = settings.GetValue<string>(Settings.OpenAmTokenCookie);

            var ssoEnabled = settings.GetValue<string>(Settings.SsoEnabled);
            // A missing setting falls back to the default. Any other value goes through
            // Convert.ToBoolean, which throws unless the value is "true" or "false"
            // (case-insensitive).
            Enabled = string.IsNullOrEmpty(ssoEnabled) ? SettingDefaults.SsoEnabled : System.Convert.ToBoolean(ssoEnabled);
            SignInUrl = settings.GetValue<string>(Settings.SsoSignInUrl);
            SignOutUrl = settings.GetValue<string>(Settings.SsoSignOutUrl);
            AccountUrl = settings.GetValue<string>(Settings.SsoAccountUrl);
        }

        public async Task<bool> SignIn()
        {
            var context = HttpContext.Current; // HttpContext.Current is not carried past an await (on Mono, or with ConfigureAwait(false))
            var cookie = context.Request.Cookies[openAmTokenCookie];
            // EscapeDataString leaves dots unchanged, so "." or ".." would become a path segment
            // that points the POST at a different URL. Such tokens are rejected here.
            if (cookie == null || string.IsNullOrEmpty(cookie.Value) || cookie.Value == "." || cookie.Value == "..")
            {
                return false;
            }
            using (var client = new HttpClient())
            {
                client.BaseAddress = new System.Uri(openAmEndpoint);
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));


                // An empty JSON object is posted as the body, and the token travels only in the
                // escaped path.
                var response = await client.PostAsJsonAsync("sessions/" + System.Uri.EscapeDataString(cookie.Value) + "?_action=validate", new object()).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    return false;
                }
                List<MediaTypeFormatter> formatters = new List<MediaTypeFormatter>()
                {
                    new JsonMediaTypeFormatter()
                };

                // The context captured above is used after the awaits because the continuation may
                // run on a thread without HttpContext.Current.
                TokenValidationResult validationResult = await response.Content.ReadAsAsync<TokenValidationResult>(formatters).ConfigureAwait(false);

                if (validationResult.Valid)
                {
                    SetCurrentUser(context, validationResult.Uid);
                    // Refresh clears the session and reloads the username from the principal that
                    // was just set.
                    _userSession.Refresh();
                }

                return validationResult.Valid;
            }
        }
        
        /// <summary>
        /// Only the local forms cookie is cleared; the SSO session itself is not contacted.
        /// </summary>
        public void SignOut()
        {
            FormsAuthentication.SignOut();
        }

        private static void SetCurrentUser(HttpContext context, string username)
        {
            HttpCookie authCookie = FormsAuthentication.GetAuthCookie(username, false);
            HttpCookieCollection cookies = context.Response.Cookies;
            // Set replaces an existing response cookie of the same name instead of adding a
            // duplicate.
            if (cookies.Get(authCookie.Name) != null)
            {
                cookies.Set(authCookie);
            }
            else
            {
                cookies.Add(authCookie);
            }

            // The ticket is decrypted from the new cookie so that this same request sees the user
            // as authenticated, with no roles.
            var ticket = FormsAuthentication.Decrypt(authCookie.Value);

            context.User = new GenericPrincipal(
                new FormsIdentity(ticket),
                new string[0]
            );
        }
    }
}

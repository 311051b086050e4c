/*
 * Reads HTTP Basic credentials from the current WCF web request's Authorization header at
 * construction time and checks them against a SimpleMembershipProvider when asked. The constructor
 * sets the username and password once, so each instance belongs to one request. Authenticate later
 * reads them and, on success, copies the username into the shared ICurrentUser.
 */
namespace Miroro.Common.Mvc.Api
{
    using System;
    using System.ServiceModel.Web;
    using System.Text;
    using System.Web.Mvc;
    using System.Web.Security;

    using Miroro.Common.Core.Api;
    using Miroro.Common.Core.Infrastructure;
    using Miroro.Common.Core.Model;
    using Miroro.Common.Mvc.Security;
    using WebMatrix.WebData;

    [IgnoreService]
    public class ApiAuthenticator: IApiAuthenticator
    {
        private readonly string _password;
        protected readonly ICurrentUser _currentUser;
        protected readonly SimpleMembershipProvider _membership;

        public string CurrentUsername { get; private set; }

        public bool HasCredentials
        {
            get
            {
                // Both parts must be non-empty, so a decoded value of "user:" leaves an empty
                // password and counts as no credentials.
                return (!string.IsNullOrEmpty(CurrentUsername) && !string.IsNullOrEmpty(_password));
            }
        }

        public ApiAuthenticator(ICurrentUser currentUser, SimpleMembershipProvider membership)
        {
            _currentUser = currentUser;
            _membership = membership;

            IncomingWebRequestContext request = WebOperationContext.Current.IncomingRequest;

            string authHeader = (request.Headers["Authorization"]);

            // The first six characters are dropped as the scheme prefix without being checked, so
            // only headers longer than six characters are parsed. A malformed Base64 remainder
            // makes Convert.FromBase64String throw during construction.
            if (!string.IsNullOrEmpty(authHeader) && authHeader.Length > 6)
            {
                string decodedAuthHeader = Encoding.ASCII.GetString(Convert.FromBase64String(authHeader.Substring(6)));

                int colonIndex = decodedAuthHeader.IndexOf(':');

                // The value is split at the first colon, so the decoded text "user:secret:x" gives
                // the username "user" and the password "secret:x".
                if (colonIndex >= 0)
                {
                    CurrentUsername = decodedAuthHeader.Substring(0, colonIndex);
                    _password = decodedAuthHeader.Substring(colonIndex + 1);
                }
                else
                {
                    CurrentUsername = string.Empty;
                    _password = string.Empty;
                }
            }
            else
            {
                CurrentUsername = string.Empty;
                _password = string.Empty;
            }
        }

        public virtual bool Authenticate()
        {
            if (!HasCredentials)
            {
                return false;
            }
            else
            {
                AuthenticationInitializer.Initialize();

                if (_membership.ValidateUser(CurrentUsername, _password))
                {
                    // ICurrentUser is only updated on success; a failed check leaves it unchanged.
                    _currentUser.CurrentUsername = this.CurrentUsername;
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
    }
}

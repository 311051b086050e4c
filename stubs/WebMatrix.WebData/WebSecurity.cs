// Stand-in for WebMatrix.WebData's WebSecurity (WebMatrix.WebData is not served on NuGet).
// Only the members that IRIS calls; accounts go through SimpleMembershipProvider, and logging in
// sets the forms-authentication cookie.
using System;
using System.Web.Security;

namespace WebMatrix.WebData
{
    public static class WebSecurity
    {
        private static readonly SimpleMembershipProvider _fallback = new SimpleMembershipProvider();

        public static bool Initialized { get; private set; }

        // The provider configured in Web.config when it is a SimpleMembershipProvider, else one of our own.
        private static SimpleMembershipProvider Provider
        {
            get { return Membership.Provider as SimpleMembershipProvider ?? _fallback; }
        }

        public static void InitializeDatabaseConnection(string connectionStringName, string userTableName, string userIdColumn,
            string userNameColumn, bool autoCreateTables)
        {
            SimpleMembershipProvider.InitializeDatabaseConnection(connectionStringName, userTableName, userIdColumn, userNameColumn, autoCreateTables);
            Initialized = true;
        }

        public static bool UserExists(string userName)
        {
            return Provider.GetUserId(userName) != -1;
        }

        public static string CreateUserAndAccount(string userName, string password, object propertyValues = null, bool requireConfirmationToken = false)
        {
            if (propertyValues != null || requireConfirmationToken)
                throw new NotSupportedException("This stand-in creates accounts without extra columns or confirmation tokens.");
            return Provider.CreateUserAndAccount(userName, password);
        }

        public static bool Login(string userName, string password, bool persistCookie = false)
        {
            if (!Provider.ValidateUser(userName, password)) return false;
            FormsAuthentication.SetAuthCookie(userName, persistCookie);
            return true;
        }

        public static void Logout()
        {
            FormsAuthentication.SignOut();
        }
    }
}

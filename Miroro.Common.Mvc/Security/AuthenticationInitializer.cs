/*
 * Sets up the Simple Membership database exactly once per process. Each setting is read from
 * appSettings, with a fallback when it is missing. The constructor creates the database if it is
 * absent, connects WebSecurity with table auto-creation enabled, and can seed an admin account.
 * Initialize uses LazyInitializer over the static fields so the constructor runs once even when
 * requests race.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Threading;
using System.Web.Configuration;
using System.Web.Security;
using WebMatrix.WebData;

namespace Miroro.Common.Mvc.Security
{
    public class AuthenticationInitializer
    {
        /// <summary>
        /// These three statics hold the lock, the instance and the done flag that EnsureInitialized
        /// uses. The flag, not a null check on the instance, marks completion.
        /// </summary>
        private static object _initializerLock = new object();
        private static AuthenticationInitializer _initializer;
        private static bool _isInitialized;

        public AuthenticationInitializer()
        {
            try
            {
                var authConnectionStringName = GetDefault("AuthConnectionStringName", "Authentication");

                var authUserTable = GetDefault("AuthUserTable", "UserAccounts");

                var authUserIdColumn = GetDefault("AuthUserIdColumn", "Id");

                var authUsernameColumn = GetDefault("AuthUsernameColumn", "Username");

                var adminUsername = GetDefault("AdminUsername", "admin");

                // The admin password has no default, so an admin account is created only when the
                // AdminPassword setting is present.
                var adminPassword = GetDefault("AdminPassword", null);


                // This turns off Entity Framework's database initializer for a plain DbContext, so
                // the only creation step is the explicit CreateDatabase below.
                Database.SetInitializer<DbContext>(null);

                using (var context = new DbContext(authConnectionStringName))
                {
                    if (!context.Database.Exists())
                        ((IObjectContextAdapter)context).ObjectContext.CreateDatabase();
                }

                // The final true lets WebSecurity create the membership tables when they are
                // missing.
                WebSecurity.InitializeDatabaseConnection(authConnectionStringName, authUserTable, authUserIdColumn, authUsernameColumn, true);

                if (!string.IsNullOrEmpty(adminPassword) && !WebSecurity.UserExists(adminUsername))
                    WebSecurity.CreateUserAndAccount(adminUsername, adminPassword, null, false);
            }
            catch (Exception ex)
            {
                // Any failure in setup is rethrown as a single InvalidOperationException, with the
                // original error kept as the inner exception.
                throw new InvalidOperationException("The ASP.NET Simple Membership database could not be initialized."  +  "For more information, please see http://go.microsoft.com/fwlink/?LinkId=256588", ex);
            }
        }

        public static void Initialize()
        {
            LazyInitializer.EnsureInitialized(ref _initializer, ref _isInitialized, ref _initializerLock);
        }

        private static string GetDefault(string defaultName, string defaultValue)
        {
            var value = WebConfigurationManager.AppSettings[defaultName];

            // An empty value counts as missing, so AdminPassword set to "" leaves the admin
            // account uncreated.
            if (string.IsNullOrEmpty(value))
                value = defaultValue;

            return value;
        }
    }
}

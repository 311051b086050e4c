// Stand-in for WebMatrix.WebData's SimpleMembershipProvider (WebMatrix.WebData is not served on NuGet).
// Only the members that IRIS calls. Accounts are real: a user table (id, user name) and a
// webpages_Membership table (password hash, reset token) in the database that the connection string
// given to WebSecurity.InitializeDatabaseConnection points at, reached through DbProviderFactories with
// that connection string's providerName. Passwords are hashed with System.Web.Helpers.Crypto.
using System;
using System.Configuration;
using System.Data.Common;
using System.Security.Cryptography;
using System.Web.Helpers;
using System.Web.Security;

namespace WebMatrix.WebData
{
    public class SimpleMembershipProvider : MembershipProvider
    {
        private const string MembershipTable = "\"webpages_Membership\"";

        // Set once by WebSecurity.InitializeDatabaseConnection and shared by every instance
        // (the one configured in Web.config and the one WebSecurity falls back to).
        private static ConnectionStringSettings _connectionString;
        private static string _userTable, _userIdColumn, _userNameColumn;

        internal static void InitializeDatabaseConnection(string connectionStringName, string userTableName,
            string userIdColumn, string userNameColumn, bool autoCreateTables)
        {
            var connectionString = ConfigurationManager.ConnectionStrings[connectionStringName]
                ?? throw new InvalidOperationException("Connection string \"" + connectionStringName + "\" was not found.");
            _connectionString = connectionString;
            _userTable = Quote(userTableName);
            _userIdColumn = Quote(userIdColumn);
            _userNameColumn = Quote(userNameColumn);

            if (autoCreateTables)
            {
                Execute("CREATE TABLE IF NOT EXISTS " + _userTable + " (" + _userIdColumn + " SERIAL PRIMARY KEY, " +
                    _userNameColumn + " VARCHAR(256) NOT NULL UNIQUE)");
                // Unlike WebMatrix's own table, this membership table has no ConfirmationToken,
                // IsConfirmed, PasswordSalt or password-failure columns, so this stub never stores
                // account confirmation or failed attempts.
                Execute("CREATE TABLE IF NOT EXISTS " + MembershipTable + " (\"UserId\" INTEGER PRIMARY KEY, " +
                    "\"CreateDate\" TIMESTAMP NOT NULL, \"Password\" VARCHAR(128) NOT NULL, \"PasswordChangedDate\" TIMESTAMP NOT NULL, " +
                    "\"PasswordVerificationToken\" VARCHAR(128) NULL, \"PasswordVerificationTokenExpirationDate\" TIMESTAMP NULL)");
            }
        }

        public override string ApplicationName { get; set; }

        public virtual string CreateUserAndAccount(string userName, string password)
        {
            if (string.IsNullOrEmpty(userName)) throw new MembershipCreateUserException(MembershipCreateStatus.InvalidUserName);
            if (string.IsNullOrEmpty(password)) throw new MembershipCreateUserException(MembershipCreateStatus.InvalidPassword);
            if (GetUserId(userName) != -1) throw new MembershipCreateUserException(MembershipCreateStatus.DuplicateUserName);

            Execute("INSERT INTO " + _userTable + " (" + _userNameColumn + ") VALUES (@p0)", userName);
            int userId = GetUserId(userName);
            DateTime now = DateTime.UtcNow;
            Execute("INSERT INTO " + MembershipTable + " (\"UserId\", \"CreateDate\", \"Password\", \"PasswordChangedDate\") VALUES (@p0, @p1, @p2, @p3)",
                userId, now, Crypto.HashPassword(password), now);
            return null; // no confirmation token is asked for
        }

        public virtual int GetUserId(string userName)
        {
            object id = Scalar("SELECT " + _userIdColumn + " FROM " + _userTable + " WHERE LOWER(" + _userNameColumn + ") = LOWER(@p0)", userName);
            return id == null ? -1 : Convert.ToInt32(id);
        }

        public virtual string GetUserNameFromId(int userId)
        {
            return Scalar("SELECT " + _userNameColumn + " FROM " + _userTable + " WHERE " + _userIdColumn + " = @p0", userId) as string;
        }

        public override bool ValidateUser(string username, string password)
        {
            // Unlike WebMatrix, which rejects unconfirmed accounts and records each failed
            // password, this stub only compares the hash, so a correct password always validates.
            int userId = GetUserId(username);
            if (userId == -1 || password == null) return false;
            string hash = Scalar("SELECT \"Password\" FROM " + MembershipTable + " WHERE \"UserId\" = @p0", userId) as string;
            return hash != null && Crypto.VerifyHashedPassword(hash, password);
        }

        public override bool ChangePassword(string username, string oldPassword, string newPassword)
        {
            if (string.IsNullOrEmpty(newPassword) || !ValidateUser(username, oldPassword)) return false;
            return SetPassword(GetUserId(username), newPassword);
        }

        public virtual string GeneratePasswordResetToken(string userName, int tokenExpirationInMinutesFromNow = 1440)
        {
            int userId = GetUserId(userName);
            if (userId == -1) throw new InvalidOperationException("No user was found that has the name \"" + userName + "\".");

            // WebMatrix returns the user's existing token while it is unexpired, but this stub
            // makes a new token on every call, so any earlier token stops working.
            var bytes = new byte[16];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(bytes);
            string token = HttpServerUtilityBase64(bytes);

            int rows = Execute("UPDATE " + MembershipTable + " SET \"PasswordVerificationToken\" = @p0, \"PasswordVerificationTokenExpirationDate\" = @p1 WHERE \"UserId\" = @p2",
                token, DateTime.UtcNow.AddMinutes(tokenExpirationInMinutesFromNow), userId);
            if (rows != 1) throw new InvalidOperationException("The user \"" + userName + "\" has no account.");
            return token;
        }

        public virtual int GetUserIdFromPasswordResetToken(string token)
        {
            object id = Scalar("SELECT \"UserId\" FROM " + MembershipTable + " WHERE \"PasswordVerificationToken\" = @p0", token);
            return id == null ? -1 : Convert.ToInt32(id);
        }

        public virtual bool ResetPasswordWithToken(string token, string newPassword)
        {
            if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(newPassword)) return false;
            object id = Scalar("SELECT \"UserId\" FROM " + MembershipTable + " WHERE \"PasswordVerificationToken\" = @p0 AND \"PasswordVerificationTokenExpirationDate\" > @p1",
                token, DateTime.UtcNow);
            if (id == null) return false;
            int userId = Convert.ToInt32(id);
            if (!SetPassword(userId, newPassword)) return false;
            Execute("UPDATE " + MembershipTable + " SET \"PasswordVerificationToken\" = NULL, \"PasswordVerificationTokenExpirationDate\" = NULL WHERE \"UserId\" = @p0", userId);
            return true;
        }

        public override bool DeleteUser(string username, bool deleteAllRelatedData)
        {
            int userId = GetUserId(username);
            if (userId == -1) return false;
            if (deleteAllRelatedData) Execute("DELETE FROM " + MembershipTable + " WHERE \"UserId\" = @p0", userId);
            return Execute("DELETE FROM " + _userTable + " WHERE " + _userIdColumn + " = @p0", userId) == 1;
        }

        private static bool SetPassword(int userId, string newPassword)
        {
            return Execute("UPDATE " + MembershipTable + " SET \"Password\" = @p0, \"PasswordChangedDate\" = @p1 WHERE \"UserId\" = @p2",
                Crypto.HashPassword(newPassword), DateTime.UtcNow, userId) == 1;
        }

        private static string HttpServerUtilityBase64(byte[] bytes)
        {
            // Gives base64url with the padding dropped, so 16 bytes become 22 characters;
            // HttpServerUtility.UrlTokenEncode, which WebMatrix uses, also appends a digit
            // counting the removed '=' signs, so tokens from the two differ in form.
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        private static string Quote(string identifier)
        {
            return "\"" + identifier.Replace("\"", "\"\"") + "\"";
        }

        private static DbConnection Open()
        {
            if (_connectionString == null)
                throw new InvalidOperationException("You must call the \"WebSecurity.InitializeDatabaseConnection\" method before you call any other method of the \"WebSecurity\" class.");
            var factory = DbProviderFactories.GetFactory(string.IsNullOrEmpty(_connectionString.ProviderName) ? "System.Data.SqlClient" : _connectionString.ProviderName);
            var connection = factory.CreateConnection();
            connection.ConnectionString = _connectionString.ConnectionString;
            connection.Open();
            return connection;
        }

        private static DbCommand Command(DbConnection connection, string sql, object[] args)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < args.Length; i++)
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = "@p" + i;
                parameter.Value = args[i] ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        private static int Execute(string sql, params object[] args)
        {
            using (var connection = Open())
            using (var command = Command(connection, sql, args))
                return command.ExecuteNonQuery();
        }

        private static object Scalar(string sql, params object[] args)
        {
            using (var connection = Open())
            using (var command = Command(connection, sql, args))
            {
                object value = command.ExecuteScalar();
                return value == DBNull.Value ? null : value;
            }
        }

        // The rest of MembershipProvider is not used by IRIS.
        public override bool EnablePasswordRetrieval => false;
        public override bool EnablePasswordReset => true;
        public override bool RequiresQuestionAndAnswer => false;
        public override int MaxInvalidPasswordAttempts => int.MaxValue;
        public override int PasswordAttemptWindow => int.MaxValue;
        public override bool RequiresUniqueEmail => false;
        public override MembershipPasswordFormat PasswordFormat => MembershipPasswordFormat.Hashed;
        public override int MinRequiredPasswordLength => 0;
        public override int MinRequiredNonAlphanumericCharacters => 0;
        public override string PasswordStrengthRegularExpression => string.Empty;
        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status) => throw new NotSupportedException();
        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) => throw new NotSupportedException();
        public override string GetPassword(string username, string answer) => throw new NotSupportedException();
        public override string ResetPassword(string username, string answer) => throw new NotSupportedException();
        public override void UpdateUser(MembershipUser user) => throw new NotSupportedException();
        public override bool UnlockUser(string userName) => throw new NotSupportedException();
        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline) => throw new NotSupportedException();
        public override MembershipUser GetUser(string username, bool userIsOnline) => throw new NotSupportedException();
        public override string GetUserNameByEmail(string email) => throw new NotSupportedException();
        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();
        public override int GetNumberOfUsersOnline() => throw new NotSupportedException();
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();
        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();
    }
}

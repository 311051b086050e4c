// Stand-in for SQL Server Management Objects (SMO, Microsoft.SqlServer.ConnectionInfo's ServerConnection),
// on the PostgreSQL stand-in: the connection string is a PostgreSQL one (Npgsql format:
// Host=...;Port=...;Database=...;Username=...;Password=...), and the work is done by PostgreSQL's
// client programs (psql, pg_dump, pg_restore).
using System;
using System.Diagnostics;

namespace Microsoft.SqlServer.Management.Common
{
    /// <summary>
    /// Imitates SMO's ServerConnection over PostgreSQL, reading keys case-insensitively from a
    /// Host, Port, Database, Username and Password connection string. Run starts psql, pg_dump or
    /// pg_restore with those settings, passing the password through PGPASSWORD. It returns the
    /// program's output and throws when the exit code is not zero.
    /// </summary>
    public class ServerConnection
    {
        public string ConnectionString { get; set; }

        public string DatabaseName
        {
            get { return GetValue("Database"); }
        }

        internal string GetValue(string key)
        {
            foreach (string part in (ConnectionString ?? string.Empty).Split(';'))
            {
                int index = part.IndexOf('=');

                if (index > 0 && string.Equals(part.Substring(0, index).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return part.Substring(index + 1).Trim();
                }
            }

            return null;
        }

        /// <summary>
        /// Runs one of PostgreSQL's client programs against the server of this connection and returns its output.
        /// </summary>
        internal string Run(string program, string database, string arguments)
        {
            string host = GetValue("Host");
            string port = GetValue("Port");
            string user = GetValue("Username");
            string password = GetValue("Password");
            string commandLine = string.Empty;

            if (!string.IsNullOrEmpty(host)) commandLine += " --host=" + Quote(host);
            if (!string.IsNullOrEmpty(port)) commandLine += " --port=" + Quote(port);
            if (!string.IsNullOrEmpty(user)) commandLine += " --username=" + Quote(user);
            commandLine += " --no-password --dbname=" + Quote(database) + " " + arguments;

            ProcessStartInfo startInfo = new ProcessStartInfo(program, commandLine.Trim())
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };

            if (password != null)
            {
                startInfo.EnvironmentVariables["PGPASSWORD"] = password;
            }

            using (Process process = Process.Start(startInfo))
            {
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();

                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException(program + " failed (exit code " + process.ExitCode + "): " + error.Result);
                }

                return output;
            }
        }

        internal static string Quote(string value)
        {
            return "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }
    }
}

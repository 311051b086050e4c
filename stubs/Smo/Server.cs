// Stand-in for SQL Server Management Objects (SMO, Microsoft.SqlServer.Smo), on the PostgreSQL stand-in:
// Server, Database and its options and files, with only the members IRIS's BackupService and DatabaseSeeder use.
// Product, edition and version come from PostgreSQL's `select version()`; PostgreSQL has no file groups or
// log files, so those lists are empty; it has no recovery model, so that option is only kept in memory.
using System;
using System.Collections.Generic;
using Microsoft.SqlServer.Management.Common;

namespace Microsoft.SqlServer.Management.Smo
{
    /// <summary>
    /// Imitates SMO's Server and Database objects over PostgreSQL, reading the product, edition and
    /// version from the output of select version(). That output is fetched through psql once and
    /// cached per Server. File groups and log files are always empty, and the recovery model lives
    /// only in memory.
    /// </summary>
    public enum RecoveryModel
    {
        Simple = 3,
        BulkLogged = 2,
        Full = 1
    }

    public class Server
    {
        private string _versionText;

        public Server(ServerConnection serverConnection)
        {
            ConnectionContext = serverConnection;
            Databases = new DatabaseCollection(this);
        }

        public ServerConnection ConnectionContext { get; private set; }

        public DatabaseCollection Databases { get; private set; }

        // e.g. "PostgreSQL 15.5 (Debian 15.5-0+deb12u1) on x86_64-pc-linux-gnu, compiled by gcc ..., 64-bit"
        private string VersionText
        {
            get
            {
                if (_versionText == null)
                {
                    _versionText = ConnectionContext.Run("psql", ConnectionContext.DatabaseName, "--no-psqlrc --tuples-only --no-align --command=\"select version()\"").Trim();
                }

                return _versionText;
            }
        }

        public string Product
        {
            get { return VersionText.Split(' ')[0]; }
        }

        public string Edition
        {
            get
            {
                string[] words = VersionText.Split(new[] { ' ' }, 3);
                string rest = words.Length > 2 ? words[2] : string.Empty;
                int index = rest.IndexOf(", compiled", StringComparison.Ordinal);

                return index >= 0 ? rest.Substring(0, index) : rest;
            }
        }

        public Version Version
        {
            get
            {
                string[] words = VersionText.Split(' ');
                string number = words.Length > 1 ? words[1] : string.Empty;
                int end = 0;

                while (end < number.Length && (char.IsDigit(number[end]) || number[end] == '.'))
                {
                    end++;
                }

                number = number.Substring(0, end);
                Version version;

                return Version.TryParse(number.Contains(".") ? number : number + ".0", out version) ? version : new Version();
            }
        }
    }

    public class DatabaseCollection
    {
        private readonly Server _server;

        internal DatabaseCollection(Server server)
        {
            _server = server;
        }

        public Database this[string name]
        {
            // Any name gives a new Database object here, even a name no database has. SMO's
            // collection gives null for an unknown name.
            get { return new Database(_server, name); }
        }
    }

    public class Database
    {
        public Database(Server server, string name)
        {
            Parent = server;
            Name = name;
            DatabaseOptions = new DatabaseOptions();
            FileGroups = new List<FileGroup>();
            LogFiles = new List<LogFile>();
        }

        public Server Parent { get; private set; }

        public string Name { get; set; }

        public DatabaseOptions DatabaseOptions { get; private set; }

        public IList<FileGroup> FileGroups { get; private set; }

        public IList<LogFile> LogFiles { get; private set; }
    }

    public class DatabaseOptions
    {
        public DatabaseOptions()
        {
            RecoveryModel = RecoveryModel.Full;
        }

        public RecoveryModel RecoveryModel { get; set; }
    }

    public class FileGroup
    {
        public FileGroup()
        {
            Files = new List<DataFile>();
        }

        public IList<DataFile> Files { get; private set; }
    }

    public class DataFile
    {
        public string FileName { get; set; }
    }

    public class LogFile
    {
        public string FileName { get; set; }
    }
}

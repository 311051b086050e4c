// Stand-in for SQL Server Management Objects (SMO, Microsoft.SqlServer.SmoExtended's Backup and Restore),
// on the PostgreSQL stand-in: a full database backup is a pg_dump of the database (custom format) to the
// device file; a restore is pg_restore --clean of that file into the database (its extensions kept). Only the
// members IRIS's BackupService uses.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace Microsoft.SqlServer.Management.Smo
{
    public enum BackupActionType
    {
        Database = 0,
        Files = 1,
        Log = 2
    }

    public enum BackupTruncateLogType
    {
        TruncateOnly = 0,
        NoTruncate = 1,
        Truncate = 2
    }

    public enum DeviceType
    {
        LogicalDevice = 0,
        Tape = 1,
        File = 2,
        Pipe = 3,
        VirtualDevice = 4,
        Url = 5
    }

    public class BackupDeviceItem
    {
        public BackupDeviceItem(string name, DeviceType deviceType)
        {
            Name = name;
            DeviceType = deviceType;
        }

        public string Name { get; set; }

        public DeviceType DeviceType { get; set; }
    }

    public class RelocateFile
    {
        public RelocateFile(string logicalFileName, string physicalFileName)
        {
            LogicalFileName = logicalFileName;
            PhysicalFileName = physicalFileName;
        }

        public string LogicalFileName { get; set; }

        public string PhysicalFileName { get; set; }
    }

    public abstract class BackupRestoreBase
    {
        protected BackupRestoreBase()
        {
            Devices = new List<BackupDeviceItem>();
        }

        public string Database { get; set; }

        public List<BackupDeviceItem> Devices { get; private set; }

        internal string DeviceFile
        {
            get { return Devices[0].Name; }
        }
    }

    public class Backup : BackupRestoreBase
    {
        public string BackupSetName { get; set; }

        public string BackupSetDescription { get; set; }

        public BackupActionType Action { get; set; }

        public DateTime ExpirationDate { get; set; }

        public bool Incremental { get; set; }

        public BackupTruncateLogType LogTruncation { get; set; }

        public void SqlBackup(Server srv)
        {
            srv.ConnectionContext.Run("pg_dump", Database, "--format=custom --file=" + Microsoft.SqlServer.Management.Common.ServerConnection.Quote(DeviceFile));
        }
    }

    public class Restore : BackupRestoreBase
    {
        public Restore()
        {
            RelocateFiles = new List<RelocateFile>();
        }

        public bool ReplaceDatabase { get; set; }

        public bool NoRecovery { get; set; }

        public List<RelocateFile> RelocateFiles { get; private set; }

        // PostgreSQL keeps no data or log files per database: the list is empty.
        public DataTable ReadFileList(Server srv)
        {
            DataTable table = new DataTable();

            table.Columns.Add("LogicalName", typeof(string));
            table.Columns.Add("PhysicalName", typeof(string));
            table.Columns.Add("Type", typeof(string));

            return table;
        }

        // SQL Server replaces a database only when no one else is using it (BackupService clears SqlClient's pools first):
        // the application's pooled connections here are Npgsql's, so those pools are cleared. pg_restore then drops and
        // recreates every object of the backup but the extensions (citext), which the database keeps: recreated, their
        // types would get new ids while the running application's Npgsql still knows the old ones.
        public void SqlRestore(Server srv)
        {
            Type npgsqlConnection = Type.GetType("Npgsql.NpgsqlConnection, Npgsql");
            string file = Microsoft.SqlServer.Management.Common.ServerConnection.Quote(DeviceFile);
            string listFile = Path.GetTempFileName();
            List<string> entries = new List<string>();

            if (npgsqlConnection != null)
            {
                npgsqlConnection.GetMethod("ClearAllPools").Invoke(null, null);
            }

            // lines such as "2; 3079 84253 EXTENSION - citext" and "4691; 0 0 COMMENT - EXTENSION citext"
            foreach (string line in srv.ConnectionContext.Run("pg_restore", Database, "--list " + file).Split('\n'))
            {
                string[] words = line.Trim().Split(' ');

                if (words.Length > 5 && words[3] == "EXTENSION")
                {
                    srv.ConnectionContext.Run("psql", Database, "--no-psqlrc --quiet --command=\"create extension if not exists " + words[5] + "\"");
                }
                else if (!line.Contains(" COMMENT - EXTENSION "))
                {
                    entries.Add(line);
                }
            }

            File.WriteAllLines(listFile, entries);

            try
            {
                srv.ConnectionContext.Run("pg_restore", Database, "--clean --if-exists --use-list=" + Microsoft.SqlServer.Management.Common.ServerConnection.Quote(listFile) + " " + file);
            }
            finally
            {
                File.Delete(listFile);
            }
        }
    }
}

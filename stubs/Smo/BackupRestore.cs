// Stand-in for SQL Server Management Objects (SMO, Microsoft.SqlServer.SmoExtended's Backup and Restore),
// on the PostgreSQL stand-in: a full database backup is a pg_dump of the database (custom format) to the
// device file; a restore is pg_restore --clean of that file into the database. Only the members IRIS's
// BackupService uses.
using System;
using System.Collections.Generic;
using System.Data;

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

        public void SqlRestore(Server srv)
        {
            srv.ConnectionContext.Run("pg_restore", Database, "--clean --if-exists " + Microsoft.SqlServer.Management.Common.ServerConnection.Quote(DeviceFile));
        }
    }
}

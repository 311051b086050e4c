/*
 * Creates, lists, updates, restores and deletes backups of the application's SQL Server database
 * together with a zip of the uploads folder, using SQL Server Management Objects for the database
 * and Backup for the folder and metadata on disk. The constructor resolves the backup and uploads
 * folders once, mapping a leading "~\" under the configured home path, and creates both. Every
 * public method asserts the same backup/restore permission against the operation target captured
 * at construction. Listing loads each subfolder of the backup path, and expiry cleanup filters
 * that list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;

namespace Iris.Core.Infrastructure
{
    public class BackupService : InfrastructureService<IBackupService>, IBackupService
    {
        private readonly ISystemSettingsProvider _settings;
        /// <summary>
        /// Read once from the authorizer; every permission check and log entry in this class uses
        /// it.
        /// </summary>
        private readonly int _targetId;
        private readonly string _connectionString;
        private readonly string _basePath;
        private readonly string _fileUploadsPath;

        public BackupService(IRepository repository, IAuthorizer authorizer, ISystemSettingsProvider settings, ILogger<IBackupService> logger)
            : base(repository, authorizer, logger)
        {
            string homePath = settings.GetValue<string>(Miroro.Common.Core.Model.Settings.BasePath);

            _settings = settings;
            _targetId = authorizer.GetOperationTarget<object>();
            _connectionString = _settings.GetValue<string>(Iris.Core.Model.CustomSettings.ConnectionString);
            _basePath = _settings.GetValue<string>(Iris.Core.Model.CustomSettings.BackupPath, "~\\App_Data\\Backups");

            // A value like "~\App_Data\Backups" with home path H becomes H\App_Data\Backups, since
            // Substring(2) drops just "~\"; any other value is used as given.
            if (_basePath.StartsWith("~\\"))
            {
                _basePath = Path.Combine(homePath, _basePath.Substring(2));
            }

            _fileUploadsPath = _settings.GetValue<string>(Miroro.Common.Core.Model.Settings.UploadPath, "~\\App_Data\\Uploads");

            if (_fileUploadsPath.StartsWith("~\\"))
            {
                _fileUploadsPath = Path.Combine(homePath, _fileUploadsPath.Substring(2));
            }

            // CreateDirectory does nothing when the folder already exists; having the uploads
            // folder present gives Create a source to zip.
            System.IO.Directory.CreateDirectory(_basePath);
            System.IO.Directory.CreateDirectory(_fileUploadsPath);
        }

        public IEnumerable<Backup> GetAll()
        {
            _authorizer.AssertPermission(_targetId, (int)Iris.Core.Model.CustomOperationType.BackupRestore);

            return GetBackupsInternal();
        }

        public IEnumerable<Backup> GetAllExpired()
        {
            _authorizer.AssertPermission(_targetId, (int)Iris.Core.Model.CustomOperationType.BackupRestore);

            return GetExpiredBackupsInternal();
        }

        /// <summary>
        /// Yields null when no metadata exists for the timestamp.
        /// </summary>
        public Backup Get(string timestamp)
        {
            _authorizer.AssertPermission(_targetId, (int)Iris.Core.Model.CustomOperationType.BackupRestore);

            return Backup.Load(_basePath, timestamp);
        }

        /// <summary>
        /// Order matters: the new Backup fixes the timestamp and paths, the permission check runs
        /// before anything is written, and Save creates the folder that SQL Server then writes the
        /// .bak file into, a path opened by the SQL Server instance itself.
        /// </summary>
        public void Create(string name, string description)
        {
            int expirationDays = _settings.GetValue<int>(Iris.Core.Model.CustomSettings.BackupExpirationDays, 90);
            Backup backup = new Backup(_basePath, name, description, expirationDays);
            ServerConnection connection = new ServerConnection { ConnectionString = _connectionString };
            // The database named in the connection string is the one backed up and later restored.
            string databaseName = connection.DatabaseName;
            Server server = new Server(connection);
            Microsoft.SqlServer.Management.Smo.Backup smoBackup = new Microsoft.SqlServer.Management.Smo.Backup();

            _authorizer.AssertPermission(_targetId, (int)Iris.Core.Model.CustomOperationType.BackupRestore);

            backup.Save();

            smoBackup.BackupSetName = backup.Name;
            smoBackup.BackupSetDescription = backup.Description;
            smoBackup.Action = BackupActionType.Database;
            smoBackup.Database = databaseName;
            // The backup set carries the same expiry as the metadata.
            smoBackup.ExpirationDate = backup.Expires;
            smoBackup.Incremental = false;
            // A full, non-incremental database backup with the log truncation option set.
            smoBackup.LogTruncation = BackupTruncateLogType.Truncate;
            smoBackup.Devices.Add(new BackupDeviceItem(backup.DatabasePath, DeviceType.File));
            smoBackup.SqlBackup(server);

            // The archive goes into the freshly created timestamp folder; CreateFromDirectory
            // throws if that file already exists.
            ZipFile.CreateFromDirectory(_fileUploadsPath, backup.FileUploadsPath);

            _logger.Log(_authorizer.CurrentUser.Id, _targetId, (int)Iris.Core.Model.CustomLogEvent.CreateBackup, backup.Name);
        }

        /// <summary>
        /// Only Name and Description change; Created, Expires and the folder keep their values
        /// because Load restores them and Save rewrites the same metadata file.
        /// </summary>
        public void Update(string timestamp, string name, string description)
        {            
            _authorizer.AssertPermission(_targetId, (int)Iris.Core.Model.CustomOperationType.BackupRestore);

            Backup backup = Backup.Load(_basePath, timestamp);
            
            backup.Name = name;
            backup.Description = description;
            backup.Save();

            _logger.Log(_authorizer.CurrentUser.Id, _targetId, (int)Iris.Core.Model.CustomLogEvent.UpdateBackup, name);
        }

        /// <summary>
        /// An unknown timestamp makes this do nothing and log nothing; otherwise the database is
        /// restored first and the uploads folder replaced afterwards.
        /// </summary>
        public void Restore(string timestamp)
        {
            _authorizer.AssertPermission(_targetId, (int)Iris.Core.Model.CustomOperationType.BackupRestore);

            Backup backup = Backup.Load(_basePath, timestamp);
            
            if (backup != null)
            {
                ServerConnection connection = new ServerConnection { ConnectionString = _connectionString };
                Server server = new Server(connection);
                Database database = server.Databases[connection.DatabaseName];
                // Captured before the restore because replacing the database brings in the options
                // stored in the backup; the old recovery model is assigned back afterwards.
                RecoveryModel recoveryModel = database.DatabaseOptions.RecoveryModel;
                Microsoft.SqlServer.Management.Smo.Restore smoRestore = new Microsoft.SqlServer.Management.Smo.Restore();
                // Both stay empty if the live database lists no data or log file, and then the
                // backup's own file locations are used.
                string databaseFilePath = string.Empty;
                string logFilePath = string.Empty;

                smoRestore.Database = connection.DatabaseName;
                smoRestore.ReplaceDatabase = true;
                smoRestore.NoRecovery = false;
                smoRestore.Devices.Add(new BackupDeviceItem(backup.DatabasePath, DeviceType.File));

                // Only the first file of the first file group is looked at; the breaks stop both
                // loops after it.
                foreach (FileGroup fileGroup in database.FileGroups)
                {
                    foreach (DataFile file in fileGroup.Files)
                    {
                        databaseFilePath = Path.GetDirectoryName(file.FileName);

                        break;
                    }

                    break;
                }

                foreach (LogFile file in database.LogFiles)
                {
                    logFilePath = Path.GetDirectoryName(file.FileName);

                    break;
                }

                // Each file in the backup is moved into the folder where the live files sit,
                // keeping the backup's file name: Type "D" goes to the data folder, anything else
                // to the log folder, so X:\old\db.mdf with data folder Y:\data becomes
                // Y:\data\db.mdf.
                if (!string.IsNullOrEmpty(databaseFilePath) && !string.IsNullOrEmpty(logFilePath))
                {
                    foreach (System.Data.DataRow row in smoRestore.ReadFileList(server).Rows)
                    {
                        string filePath = row["Type"].ToString() == "D" ? databaseFilePath : logFilePath;
                        smoRestore.RelocateFiles.Add(new RelocateFile(row["LogicalName"].ToString(), Path.Combine(filePath, Path.GetFileName(row["PhysicalName"].ToString()))));
                    }
                }

                // Drops this process's pooled connections so none of them keeps the database open
                // while it is replaced.
                SqlConnection.ClearAllPools();
                smoRestore.SqlRestore(server);

                database.DatabaseOptions.RecoveryModel = recoveryModel;

                // For an uploads folder C:\H\Uploads\ the staging folder is C:\H\Uploads.<32 hex
                // digits>; trimming the separator keeps it a sibling, so the later Move stays on
                // the same volume.
                string stagingPath = _fileUploadsPath.TrimEnd('\\', '/') + "." + Guid.NewGuid().ToString("N");

                // Extracting first means the current uploads are deleted only after the archive
                // has unpacked.
                ZipFile.ExtractToDirectory(backup.FileUploadsPath, stagingPath);

                if (System.IO.Directory.Exists(_fileUploadsPath))
                {
                    System.IO.Directory.Delete(_fileUploadsPath, true);
                }

                System.IO.Directory.Move(stagingPath, _fileUploadsPath);
            }
        }

        /// <summary>
        /// Deletes the backup's whole folder and logs its name.
        /// </summary>
        public void Remove(string timestamp)
        {
            _authorizer.AssertPermission(_targetId, (int)Iris.Core.Model.CustomOperationType.BackupRestore);

            Backup backup = Backup.Load(_basePath, timestamp);
            
            backup.Remove();

            _logger.Log(_authorizer.CurrentUser.Id, _targetId, (int)Iris.Core.Model.CustomLogEvent.DeleteBackup, backup.Name);
        }

        /// <summary>
        /// Backups are removed and logged one at a time, so an exception stops the loop with the
        /// rest still on disk.
        /// </summary>
        public void Cleanup()
        {
            _authorizer.AssertPermission(_targetId, (int)Iris.Core.Model.CustomOperationType.BackupRestore);

            foreach (Backup backup in GetExpiredBackupsInternal())
            {
                backup.Remove();

                _logger.Log(_authorizer.CurrentUser.Id, _targetId, (int)Iris.Core.Model.CustomLogEvent.DeleteBackup, backup.Name);
            }
        }

        /// <summary>
        /// The folder name serves as the timestamp; subfolders without a metadata file are skipped.
        /// </summary>
        private IEnumerable<Backup> GetBackupsInternal()
        {
            List<Backup> backups = new List<Backup>();

            foreach (string directory in System.IO.Directory.GetDirectories(_basePath))
            {
                Backup backup = Backup.Load(_basePath, Path.GetFileName(directory));

                if (backup != null)
                {
                    backups.Add(backup);
                }
            }

            return backups;
        }

        private IEnumerable<Backup> GetExpiredBackupsInternal()
        {
            // The folders are read when this is called, but IsExpired is checked only as the
            // result is enumerated.
            return GetBackupsInternal().Where(b => b.IsExpired);
        }
    }
}

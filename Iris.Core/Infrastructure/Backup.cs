/*
 * Describes one backup as a folder named by its creation timestamp under a base path, holding an
 * XML metadata file, a database backup file and a zip of uploads. The constructor stamps a new
 * instance, and InitializeBackup derives the timestamp and every path from the base path and
 * folder name. Load deserializes the metadata and then re-runs that path derivation, because only
 * Name, Description, Created and Expires are data members. Save writes the metadata after making
 * sure the folder exists, and Remove deletes the whole folder.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Xml;
using Miroro.Common.Core.Model;

namespace Iris.Core.Infrastructure
{
    [DataContract]
    public class Backup
    {
        /// <summary>
        /// Sortable format down to milliseconds, used both as the folder name and as the key Load
        /// takes, so folder names are distinct only to the millisecond.
        /// </summary>
        private const string _idFormat = "yyyy-MM-dd.HH.mm.ss.fff";

        private const string _metadataFileName = "metadata.xml";
        private const string _databaseFileName = "database.bak";
        private const string _fileUploadsFileName = "file-uploads.zip";

        /// <summary>
        /// Not a data member: after Load it comes from the folder name passed in, not from the XML.
        /// </summary>
        public string Timestamp { get; set; }

        [Required, DataMember, ViewOptions(Tooltip = "Enter a friendly Name for this IRIS Backup.  The backup name is important and will be displayed in the backup list and is what is utilized for recovery of the database")]
        public string Name { get; set; }

        [Required, DataType(DataType.MultilineText), DataMember, ViewOptions(Tooltip = "Enter a Description for the IRIS Backup name listed above.")]
        public string Description { get; set; }

        [DataMember]
        public DateTime Created { get; protected set; }

        [DataMember]
        public DateTime Expires { get; protected set; }

        /// <summary>
        /// Uses local time, the same clock the constructor used for Created and Expires.
        /// </summary>
        public bool IsExpired
        {
            get { return Expires <= DateTime.Now; }
        }

        /// <summary>
        /// These paths are never serialized; InitializeBackup rebuilds them from the base path and
        /// timestamp.
        /// </summary>
        public string Directory { get; protected set; }

        [Display(Name = "Metadata Path")]
        public string MetadataPath { get; protected set; }

        [Display(Name = "Database Path")]
        public string DatabasePath { get; protected set; }

        [Display(Name = "File Uploads Path")]
        public string FileUploadsPath { get; protected set; }

        public Backup()
        {
            
        }

        /// <summary>
        /// One clock reading feeds the folder name, Created and Expires, so they agree; with
        /// expirationDays 90 Expires is 90 days after Created, and 0 or a negative value makes
        /// IsExpired true at once.
        /// </summary>
        public Backup(string basePath, string name, string description, int expirationDays)
        {
            DateTime now = DateTime.Now;
            string timestamp = now.ToString(_idFormat);

            InitializeBackup(this, basePath, timestamp);

            Name = name;
            Description = description;
            Created = now;
            Expires = now.AddDays(expirationDays);
        }

        /// <summary>
        /// Returns null when the timestamp folder has no metadata file, which lets callers skip
        /// stray folders.
        /// </summary>
        public static Backup Load(string basePath, string timestamp)
        {
            string metadataPath = Path.Combine(basePath, timestamp, _metadataFileName);
            DataContractSerializer serializer = new DataContractSerializer(typeof(Backup));
            
            if (!System.IO.File.Exists(metadataPath))
            {
                return null;
            }

            using (XmlTextReader reader = new XmlTextReader(metadataPath))
            {
                // Rejects any DTD and resolves no external resources while reading the metadata
                // file.
                reader.DtdProcessing = DtdProcessing.Prohibit;
                reader.XmlResolver = null;

                Backup backup = (Backup)serializer.ReadObject(reader);
                // Deserialization fills only the data members, so the timestamp and paths are
                // restored here from the arguments.
                InitializeBackup(backup, basePath, timestamp);
                
                return backup;
            }
        }

        public void Save()
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(Backup));

            // The folder is created first because XmlWriter.Create does not create missing
            // directories; an existing metadata file is overwritten.
            if (!System.IO.Directory.Exists(Directory))
            {
                System.IO.Directory.CreateDirectory(Directory);
            }

            using (XmlWriter writer = XmlWriter.Create(MetadataPath))
            {
                serializer.WriteObject(writer, this);
            }
        }

        /// <summary>
        /// Throws instead of succeeding silently when the folder is gone; otherwise deletes it
        /// recursively, database file and upload archive included.
        /// </summary>
        public void Remove()
        {
            if (!System.IO.Directory.Exists(Directory))
            {
                throw new Exception("Backup directory cannot be deleted because it does not exist.");
            }

            System.IO.Directory.Delete(Directory, true);
        }

        /// <summary>
        /// For base path B and timestamp T this gives B\T, B\T\metadata.xml, B\T\database.bak and
        /// B\T\file-uploads.zip.
        /// </summary>
        private static void InitializeBackup(Backup backup, string basePath, string timestamp)
        {
            backup.Timestamp = timestamp;
            backup.Directory = Path.Combine(basePath, backup.Timestamp);
            backup.MetadataPath = Path.Combine(backup.Directory, _metadataFileName);
            backup.DatabasePath = Path.Combine(backup.Directory, _databaseFileName);
            backup.FileUploadsPath = Path.Combine(backup.Directory, _fileUploadsFileName);
        }
    }
}

/*
 * Stores uploaded files on disk under a base folder, naming each by its database Id, and keeps the
 * File records in the repository in step. AddFile moves an upload out of the temp folder once the
 * record has an Id, undoing the record or file if a step fails. RemoveFile deletes the record
 * first and then the stored file.
 */
using System;
using System.IO;

using Miroro.Common.Core.Model;

using File = Miroro.Common.Core.Model.File;

namespace Miroro.Common.Core.Infrastructure
{
    public class FileManager
        : InfrastructureService, IFileManager
    {
        protected readonly IRepository _repository;

        public string BasePath { get; private set; }

        public FileManager(IRepository repository, ISystemSettingsProvider settings)
        {
            _repository = repository;
            // A path starting with ~\ is resolved against the BasePath setting, so a root of
            // C:\site gives C:\site\App_Data\Uploads.
            BasePath = settings.GetValue<string>(Settings.UploadPath, @"~\App_Data\Uploads");
            if (BasePath.StartsWith(@"~\"))
            {
                var root = settings.GetValue<string>(Settings.BasePath);
                BasePath = Path.Combine(root, BasePath.Substring(2));
            }
        }

        public File GetFile(int id)
        {
            return _repository.Get<File>(id);
        }

        public string GetFilePath(int id)
        {
            return Path.Combine(BasePath, id.ToString());
        }
        public string GetFilePath(File file)
        {
            return GetFilePath(file.Id);
        }

        public File AddFile(File file)
        {
            // Only the file name part of file.Path is used, so the upload must sit directly in the
            // temp folder.
            var tempFilePath = Path.Combine(Path.GetTempPath(), Path.GetFileName(file.Path));
            if (!System.IO.File.Exists(tempFilePath)) throw new Exception("File does not exist.");

            try
            {
                // An unknown mime type is saved as a new record of FileType.Other. That record
                // stays even if a later step fails.
                var mimeType = _repository.GetByName<MimeType>(file.MimeType.Name);
                if (mimeType == null)
                {
                    mimeType = _repository.Add(new MimeType { Name = file.MimeType.Name, FileType = FileType.Other });
                    _repository.Save();
                }

                file.MimeTypeId = mimeType.Id;
                // With the navigation cleared, the record links to the mime type through
                // MimeTypeId alone.
                file.MimeType = null;

                file = _repository.Add(file);

                _repository.Save();

                // The Id exists only after Save, so the stored path can only be built at this
                // point.
                file.Path = Path.Combine(BasePath, file.Id.ToString());

                System.IO.File.Move(tempFilePath, file.Path);

                return file;
            }
            catch (Exception)
            {
                // A nonzero Id means the record was saved, so the record is removed along with any
                // moved file. Otherwise only the temp upload is deleted. The exception is rethrown
                // either way.
                if (file.Id != 0)
                {
                    _repository.Remove<File>(file.Id);
                    _repository.Save();

                    file.Path = Path.Combine(BasePath, file.Id.ToString());
                    if (System.IO.File.Exists(file.Path)) System.IO.File.Delete(file.Path);
                }
                else
                {
                    if (System.IO.File.Exists(tempFilePath)) System.IO.File.Delete(tempFilePath);
                }

                throw;
            }
        }

        public File RemoveFile(int id)
        {
            var file = _repository.Get<File>(id);
            // The path is rebuilt from the Id, not taken from the stored record, before the record
            // is removed.
            file.Path = Path.Combine(BasePath, file.Id.ToString());

            file = _repository.Remove(file);
            _repository.Save();

            if (System.IO.File.Exists(file.Path)) System.IO.File.Delete(file.Path);

            return file;
        }
        public File RemoveFile(File file)
        {
            return RemoveFile(file.Id);
        }
    }
}

/*
 * Saves uploaded files under random names in the system temp directory, enforcing a size limit
 * taken from settings. It returns File metadata that keeps the client's file name separately from
 * the saved path.
 */
using System;
using System.IO;
using System.Web;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using File = Miroro.Common.Core.Model.File;

namespace Miroro.Common.Mvc.Utility
{
    public class FileUploadUtility : InfrastructureService, IFileUploadUtility
    {
        private readonly ISystemSettingsProvider _settingsProvider;

        public FileUploadUtility(ISystemSettingsProvider settingsProvider)
        {
            _settingsProvider = settingsProvider;
        }

        public virtual File SaveTempFile(HttpPostedFileBase postedFile)
        {
            // A random name avoids collisions and keeps the client-supplied name out of the disk
            // path.
            var filePath = GetTempFilePath(Path.GetRandomFileName());

            // 10485760 bytes, or 10 MiB, applies when the setting is absent.
            var size = _settingsProvider.GetValue<int>(Settings.FileUploadMaxSize, 10485760);

            // The size is checked before SaveAs, so oversized uploads are never written to disk.
            if (postedFile.ContentLength > size) throw new Exception(string.Format("Uploaded file must not exeed {0} bytes.", size));

            postedFile.SaveAs(filePath);


            var file = new File
            {
                Name = Path.GetFileName(postedFile.FileName),
                MimeType = new MimeType { Name = postedFile.ContentType },
                Size = postedFile.ContentLength,
                Path = filePath
            };

            return file;
        }

        public string GetTempFilePath(string fileName)
        {
            // Path.Combine returns its second argument when that argument is absolute, so passing
            // a full saved Path also resolves to that path.
            return Path.Combine(Path.GetTempPath(), fileName);
        }

        public void DeleteTempFile(string fileName)
        {
            System.IO.File.Delete(GetTempFilePath(fileName));
        }
    }
}

/*
 * Stores an uploaded image file as a resized PNG plus a thumbnail, with each one registered with
 * the file manager and recorded in the repository. An image record shares its Id with its stored
 * file, which is how GetImage rebuilds file paths from the file manager's base path. AddImage
 * builds the thumbnail first so the main image can point to it. RemoveImage deletes both records
 * and both files before one save.
 */
using Miroro.Common.Core.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using File = Miroro.Common.Core.Model.File;

namespace Miroro.Common.Core.Infrastructure
{
    public class ImageManager : InfrastructureService, IImageManager
    {
        protected readonly IRepository _repository;
        protected readonly IFileManager _fileManager;
        protected readonly int _imgWidth;
        protected readonly int _imgHeight;
        protected readonly int _thumbWidth;
        protected readonly int _thumbHeight;

        /// <summary>
        /// Target sizes come from application settings, defaulting to 600x800 for images and 64x64
        /// for thumbnails.
        /// </summary>
        public ImageManager(IRepository repository, IFileManager fileManager, ISystemSettingsProvider settings)
        {
            _repository = repository;
            _fileManager = fileManager;

            _imgWidth = settings.Application.GetValue<int>(Core.Model.Settings.ImageWidth, 600);
            _imgHeight = settings.Application.GetValue<int>(Core.Model.Settings.ImageHeight, 800);
            _thumbWidth = settings.Application.GetValue<int>(Core.Model.Settings.ThumbnailWidth, 64);
            _thumbHeight = settings.Application.GetValue<int>(Core.Model.Settings.ThumbnailHeight, 64);
        }

        public Image GetImage(int id)
        {
            var image = _repository.Get<Image>(id);
            // The path is rebuilt from the base path and the Id, which AddImageFile sets to the
            // stored file's Id.
            image.File.Path = Path.Combine(_fileManager.BasePath, image.Id.ToString());
            if (image.Thumbnail != null)
                image.Thumbnail.File.Path = Path.Combine(_fileManager.BasePath, image.ThumbnailId.ToString());
            return image;
        }

        public Image AddImage(File file)
        {
            var newPath = Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
            // ensure mimetype
            var mimeType = _repository.GetByName<MimeType>(file.MimeType.Name);
            // An unknown MIME type is saved as FileType.Other, so the image check below then
            // rejects it.
            if (mimeType == null)
            {
                mimeType = _repository.Add(new MimeType { Name = file.MimeType.Name, FileType = FileType.Other });
                _repository.Save();
            }

            // validate image
            if (mimeType.FileType != FileType.Image)
                throw new Exception("File is not a recognized image type.");

            if (!System.IO.File.Exists(file.Path))
                throw new Exception("File does not exist.");

            // The thumbnail is built first because its Id is needed as the main image's
            // ThumbnailId.
            try
            {
                // create thumbnail
                var thumb = AddImageFile(file, newPath, _thumbWidth, _thumbHeight, ImageResizer.FitMode.Pad);

                // create image
                var image = AddImageFile(file, newPath, _imgWidth, _imgHeight, ImageResizer.FitMode.Max, thumb.Id);

                // The source file is deleted only after both resized copies are stored.
                if (System.IO.File.Exists(file.Path))
                    System.IO.File.Delete(file.Path);

                return image;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public Image RemoveImage(int id)
        {
            return RemoveImage(_repository.Get<Image>(id));
        }

        public Image RemoveImage(Image image)
        {
            // The thumbnail is captured before the image record is removed, and both files are
            // deleted by Id before a single Save commits the removals.
            Image thumb = image.Thumbnail;

            image = _repository.Remove(image);
            if (thumb != null)
                thumb = _repository.Remove(thumb);

            if (thumb != null)
                _fileManager.RemoveFile(thumb.Id);

            _fileManager.RemoveFile(image.Id);

            _repository.Save();
            return image;            
        }

        /// <summary>
        /// Resizes the source to PNG at newPath, registers that file, and stores an Image record
        /// whose Id is the new file's Id.
        /// </summary>
        private Image AddImageFile(File file, string newPath, int width, int height, ImageResizer.FitMode fitMode, int? thumbId = null)
        {
            ImageResizer.ImageBuilder.Current.Build(file.Path, newPath, new ImageResizer.ResizeSettings(width, height, fitMode, "png"));

            var newFile = _fileManager.AddFile(new File
            {
                Name = file.Name,
                Size = new FileInfo(newPath).Length,
                MimeType = new MimeType { Name = "image/png" },
                Path = newPath
            });

            var width2 = 0;
            var height2 = 0;

            // Dimensions are read from the output because Max keeps the aspect ratio, so a
            // 1200x1200 source fitted within 600x800 becomes 600x600.
            using (var image = System.Drawing.Image.FromFile(newFile.Path))
            {
                width2 = image.Width;
                height2 = image.Height;
            }

            var image2 = _repository.Add(new Image
            {
                Id = newFile.Id,
                Width = width2,
                Height = height2,
                ThumbnailId = thumbId
            });

            _repository.Save();
            return image2;
        }
    }
}

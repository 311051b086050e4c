/*
 * Contract for looking up, adding and removing stored images by id.
 */
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
    public interface IImageManager
    {
        Image GetImage(int id);

        Image AddImage(File file);

        Image RemoveImage(int id);
        Image RemoveImage(Image image);
    }
}

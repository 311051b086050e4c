/*
 * Defines how uploaded files are saved to, located in and removed from temporary storage by file
 * name.
 */
namespace Miroro.Common.Mvc.Utility
{
    using System.Web;

    using Miroro.Common.Core.Model;

    public interface IFileUploadUtility
    {
        File SaveTempFile(HttpPostedFileBase postedFile);

        string GetTempFilePath(string fileName);

        void DeleteTempFile(string fileName);
    }
}

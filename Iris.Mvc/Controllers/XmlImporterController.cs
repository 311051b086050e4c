/*
 * Runs an uploaded XML file through the importer in two posts. ImportPreview saves the upload as a
 * temp file, calls the importer on it with false and passes the file name to the view.
 * ImportResults receives that name back, calls the importer with true on the same temp file, then
 * deletes it. Errors from either step appear as ModelState messages on the same view, rendered
 * with no model.
 */
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Mvc.Controllers;
using Miroro.Common.Mvc.Security;
using Miroro.Common.Mvc.Utility;
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;

namespace Iris.Mvc.Controllers
{
    [Authorize]
    [InitializeAuthenticationAttribute]
    public class XmlImporterController : BaseController
    {
        #region Initialize Controller
        private readonly IImporter _importer;
        private readonly IFileUploadUtility _fileUpload;

        public XmlImporterController(IXmlImporter importer, IFileUploadUtility fileUpload)
        {
            _importer = importer;
            _fileUpload = fileUpload;
        }
        #endregion

        #region Action Methods

        public ActionResult Import()
        {
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult ImportPreview(HttpPostedFileBase fileUpload)
        {
            try
            {
                if (fileUpload != null)
                {
                    // The temp file must outlive this request, because ImportResults finds it
                    // again by name.
                    var tempFile = _fileUpload.SaveTempFile(fileUpload);
                    var results = _importer.Import(tempFile.Path, false);

                    //Store FileName for Import operation
                    ViewBag.FileName = Path.GetFileName(tempFile.Path);

                    return View(results);
                }
                ModelState.AddModelError(string.Empty, "File is required.");
            }
            catch(Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult ImportResults(string fileName)
        {
            try
            {
                if(!string.IsNullOrEmpty(fileName))
                {
                    // Keeps only the file-name part of the posted value before it is combined with
                    // the system temp folder.
                    fileName = Path.GetFileName(fileName);
                    var results = _importer.Import($"{Path.Combine(Path.GetTempPath(), fileName)}", true);
                    // Deletion only happens after a successful import; if Import throws, the temp
                    // file is left in place.
                    _fileUpload.DeleteTempFile(fileName);

                    return View(results);
                }
                ModelState.AddModelError(string.Empty, "File name is required.");
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            return View();
        }
        #endregion
    }
}

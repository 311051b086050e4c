/*
 * Handles the file and link attachments of a certification. Each GET action shows a Create, Edit
 * or Delete view for one attachment, and the POST action with the same name applies the change
 * through the file or link sub-service of the injected certification service. After a successful
 * POST the user is redirected to the parent certification's Edit action. A failed POST records the
 * error in ModelState and calls the matching GET action again to redisplay the form. Uploaded
 * files are saved through the upload utility first, and the stored file it returns is attached to
 * the new record. UnauthorizedException is rethrown rather than shown as a form error.
 */
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Miroro.Common.Mvc.Utility;
using System;
using System.Web;
using System.Web.Mvc;

namespace Iris.Mvc.Controllers
{
    /// <summary>
    /// All actions of this controller require an authenticated user.
    /// </summary>
    [Authorize]
    public class CertificationController : Miroro.Common.Mvc.Controllers.ModelEntityController<Certification> 
    {
        private readonly ICertificationService _certService;
        private readonly IFileUploadUtility _fileUpload;

        /// <summary>
        /// The whole certification service is handed to the base class as its entity service and is
        /// also kept here for its File and Link sub-services.
        /// </summary>
        public CertificationController(ICertificationService certService, IFileUploadUtility fileUpload): base(certService)
        {
            _certService = certService;
            _fileUpload = fileUpload;
        }

        #region File

        /// <summary>
        /// Shows the Create view with a default file record for the given certification; the POST
        /// overload also calls this to redisplay the form after an error.
        /// </summary>
        public ViewResult AddFile(int parentId)
        {
            return View("Create", _certService.File.GetDefault(parentId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddFile(int parentId, HttpPostedFileBase fileUpload)
        {
            try
            {
                // A missing upload (a null posted file) counts as a failure: the throw below is
                // caught by this method's own handler, so the user sees "Upload failed" on the
                // form instead of an error page.
                if (ModelState.IsValid && fileUpload != null)
                {
                    // The posted file is saved through the upload utility before the record is
                    // added, because the new record references the stored file object this call
                    // returns.
                    var file = _fileUpload.SaveTempFile(fileUpload);
                    _certService.File.Add(new CertificationFile
                    {
                        ParentId = parentId,
                        File = file
                    });
                    return RedirectToAction("Edit", new { id = parentId });
                }
                else
                    throw new Exception("Upload failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                // Any other failure, from saving, adding or the missing upload, becomes a
                // model-level error message on the form.
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // Falls back to the GET action, so the Create view is built again with a default
            // record for the same certification and the errors collected above.
            return AddFile(parentId);
        }

        public FilePathResult GetFile(int parentId, int fileId)
        {
            var file = _certService.File.Get(parentId, fileId);
            // Sends the stored file from its path with the recorded MIME type name and offers the
            // stored name as the download file name.
            return File(file.File.Path, file.File.MimeType.Name, file.File.Name);
        }

        public ActionResult RemoveFile(int parentId, int fileId)
        {
            return View("Delete", _certService.File.Get(parentId, fileId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveFile(int parentId, int fileId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // Removal is keyed by the certification id and the file id, both taken from
                    // the request.
                    _certService.File.Remove(parentId, fileId);
                    return RedirectToAction("Edit", new { id = parentId });
                }
                else
                    ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // On failure the Delete confirmation view is shown again for the same file, along with
            // the collected errors.
            return RemoveFile(parentId, fileId);
        }
        #endregion

        #region Link
        public ViewResult AddLink(int parentId)
        {
            return View("Create", _certService.Link.GetDefault(parentId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddLink(CertificationLink model, FormCollection collection)
        {
            try
            {
                // Here the whole link record is model bound from the form, so ModelState
                // validation of its properties decides whether it is added.
                if (ModelState.IsValid)
                {
                    _certService.Link.Add(model);
                    return RedirectToAction("Edit", new { id = model.ParentId });
                }
                else
                    ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // Redisplays the Create view for the same parent certification with the errors
            // collected above.
            return AddLink(model.ParentId);
        }

        public ViewResult UpdateLink(CertificationLink model)
        {
            // The link shown is loaded from the service by the ParentId and LinkId bound from the
            // request.
            return View("Edit", _certService.Link.Get(model.ParentId, model.LinkId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateLink(CertificationLink model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _certService.Link.Update(model);
                    // After a successful update the user returns to the Edit page of the link's
                    // parent certification.
                    return RedirectToAction("Edit", new { id = model.ParentId });
                }
                else
                    ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // Calling the GET action reloads the stored link by the posted ids to rebuild the Edit
            // view.
            return UpdateLink(model);
        }

        public ViewResult RemoveLink(int parentId, int linkId)
        {
            return View("Delete", _certService.Link.Get(parentId, linkId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveLink(int parentId, int linkId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _certService.Link.Remove(parentId, linkId);
                    return RedirectToAction("Edit", new { id = parentId });
                }
                else
                    ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // On failure the Delete confirmation view is rebuilt for the same certification and
            // link ids.
            return RemoveLink(parentId, linkId);
        }
        #endregion
    }
}

/*
 * Serves the editing pages for the child records of a definition resource: core capabilities,
 * capabilities and their types, comments, references, notes, files and links, plus three JSON name
 * lists. Each child kind follows the same shape. A GET action loads a default or stored record
 * from the matching sub-service of _resourceService and renders the shared Create, Edit or Delete
 * view. A POST action applies the change through that sub-service and redirects to the owning
 * page. When a POST fails, the message goes into ModelState and the matching GET action is called
 * directly, so the form is rebuilt with its lists and shown again, while authorization failures
 * are rethrown rather than shown on the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Miroro.Common.Mvc.Utility;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Resource;
using Iris.Core.Infrastructure;
using Iris.Core.Model;

namespace Iris.Mvc.Areas.Definition.Controllers
{
    /// <summary>
    /// Every action here requires an authenticated user, the JSON ones included, and MVC turns
    /// anonymous requests away before any service call runs.
    /// </summary>
    [Authorize]
    public class ResourceController : DefinitionBaseController<DefinitionResource>
    {
        /// <summary>
        /// Kept under its full interface so the child sub-services (CoreCapability, Capability,
        /// Comment, Reference, Note, File, Link) and the lookup lists can be reached.
        /// </summary>
        private readonly IDefinitionResourceService _resourceService;

        /// <summary>
        /// Both dependencies are handed to the base controller, and the service is also stored here
        /// so this class can reach its resource-specific members.
        /// </summary>
        public ResourceController(IDefinitionResourceService resourceService, IFileUploadUtility fileUpload) : base(resourceService, fileUpload)
        {
            _resourceService = resourceService;
        }

        #region DefinitionResourceCoreCapability

        /// <summary>
        /// Builds the add form for a core capability of the resource with this id; the model is the
        /// service's default record preset for that resource.
        /// </summary>
        public ActionResult AddCoreCapability(int id)
        {
            DefinitionResource resource = _resourceService.Get(id);
            // Offers only catalogue entries not yet attached, using Except as a set difference: a
            // catalogue of {A, B, C} with B attached leaves {A, C}. Except also drops duplicates
            // and compares items with their own equality.
            ViewBag.CoreCapabilities = _resourceService.GetCoreCapabilities().Except(resource.CoreCapabilities.Select(m => m.CoreCapability));
            return View("Create", _resourceService.CoreCapability.GetDefault(id));
        }

        /// <summary>
        /// The antiforgery attribute makes MVC reject a post whose token does not match the one
        /// issued with the form, before the action body runs.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddCoreCapability(DefinitionResourceCoreCapability model, FormCollection collection)
        {
            // C# requires the UnauthorizedException clause to come before the general one. The
            // bare throw keeps the original stack and lets the exception leave the action instead
            // of becoming a form message.
            try
            {
                if (ModelState.IsValid)
                {
                    model = _resourceService.CoreCapability.Add(model);
                    // The redirect uses DefinitionId from the record the service returns, landing
                    // on the owning resource's Edit page, and it keeps a browser refresh from
                    // reposting the form.
                    return RedirectToAction("Edit", new { id = model.DefinitionId });
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            // Reached when validation fails or the service throws. Calling the GET overload
            // rebuilds ViewBag.CoreCapabilities and returns the Create view, and the errors and
            // posted values kept in ModelState are shown on it. An invalid post that threw nothing
            // gets no extra message here.
            return AddCoreCapability(model.DefinitionId);
        }

        public ActionResult RemoveCoreCapability(int definitionId, int coreCapabilityId)
        {
            // Confirmation page; the link row is looked up by its two-part key, resource id plus
            // core capability id.
            return View("Delete", _resourceService.CoreCapability.Get(definitionId, coreCapabilityId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveCoreCapability(int definitionId, int coreCapabilityId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The redirect target is the posted definitionId, not a value read back from
                    // the service.
                    _resourceService.CoreCapability.Remove(definitionId, coreCapabilityId);
                    return RedirectToAction("Edit", new { id = definitionId });
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            // On failure the confirmation page is rebuilt from the same two ids, carrying the
            // ModelState error.
            return RemoveCoreCapability(definitionId, coreCapabilityId);
        }

        #endregion

        #region DefinitionResourceCapability

        /// <summary>
        /// Same pattern as AddCoreCapability: the dropdown offers only catalogue capabilities the
        /// resource does not already have.
        /// </summary>
        public ActionResult AddCapability(int id)
        {
            DefinitionResource resource = _resourceService.Get(id);
            ViewBag.Capabilities = _resourceService.GetCapabilities().Except(resource.Capabilities.Select(m => m.Capability));
            return View("Create", _resourceService.Capability.GetDefault(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddCapability(DefinitionResourceCapability model, bool isUnified = false)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // isUnified picks between AddUnified and Add. It defaults to false when the
                    // form does not post it, so a missing field means the plain Add.
                    if (isUnified)
                        model = _resourceService.Capability.AddUnified(model);
                    else
                        model = _resourceService.Capability.Add(model);

                    // After an add, the user goes to the new capability's own edit page, using Id
                    // from the returned record, rather than back to the resource; its types are
                    // managed there through the CapabilityType actions.
                    return RedirectToAction("UpdateCapability", new { id = model.Id });
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            // Retry re-renders the add form for the posted DefinitionId, recomputing the
            // unassigned capabilities.
            return AddCapability(model.DefinitionId);
        }

        public ActionResult UpdateCapability(int id)
        {
            // Unlike the add form, this lists the whole catalogue, which includes the capability
            // already chosen.
            ViewBag.Capabilities = _resourceService.GetCapabilities();
            return View("Edit", _resourceService.Capability.Get(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateCapability(DefinitionResourceCapability model, bool isUnified = false)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // Same unified switch as in AddCapability, applied to UpdateUnified and
                    // Update.
                    if (isUnified)
                        model = _resourceService.Capability.UpdateUnified(model);
                    else
                        model = _resourceService.Capability.Update(model);

                    return RedirectToAction("Edit", new { id = model.DefinitionId });
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            // On failure the GET reloads the stored record by the posted Id, while ModelState
            // keeps the values the user entered.
            return UpdateCapability(model.Id);
        }

        public ActionResult RemoveCapability(int id)
        {
            return View("Delete", _resourceService.Capability.Get(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveCapability(int id, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // Remove returns the deleted record. Its DefinitionId supplies the resource
                    // page to return to, because only the capability id is posted.
                    var model = _resourceService.Capability.Remove(id);
                    return RedirectToAction("Edit", new { id = model.DefinitionId });
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            return RemoveCapability(id);
        }

        #endregion

        #region DefinitionResourceCapabilityType

        public ActionResult AddCapabilityType(int id)
        {
            // Here id is a capability id, not a resource id. Candidate types exclude those already
            // on this capability, by the same Except difference used for capabilities.
            DefinitionResourceCapability resource = _resourceService.Capability.Get(id);
            ViewBag.DefinitionTypes = _resourceService.GetTypes().Except(resource.Types.Select(m => m.Type));
            return View("Create", _resourceService.Capability.Type.GetDefault(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddCapabilityType(DefinitionResourceCapabilityType model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    model = _resourceService.Capability.Type.Add(model);
                    // Every successful type change returns to the parent capability's edit page
                    // through CapabilityId.
                    return RedirectToAction("UpdateCapability", new { id = model.CapabilityId });
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            return AddCapabilityType(model.CapabilityId);
        }

        public ActionResult UpdateCapabilityType(int id)
        {
            // The edit form lists all types, so the one already chosen stays selectable.
            ViewBag.DefinitionTypes = _resourceService.GetTypes();
            return View("Edit", _resourceService.Capability.Type.Get(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateCapabilityType(DefinitionResourceCapabilityType model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    model = _resourceService.Capability.Type.Update(model);
                    return RedirectToAction("UpdateCapability", new { id = model.CapabilityId });
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            // Retry reloads the stored type by the posted Id, with ModelState carrying the errors
            // and entered values.
            return UpdateCapabilityType(model.Id);
        }

        public ActionResult RemoveCapabilityType(int id)
        {
            return View("Delete", _resourceService.Capability.Type.Get(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveCapabilityType(int id, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // Only the type id is posted, so the parent capability for the redirect is
                    // read from the removed record the service returns.
                    var model = _resourceService.Capability.Type.Remove(id);
                    return RedirectToAction("UpdateCapability", new { id = model.CapabilityId });
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            return RemoveCapabilityType(id);
        }

        #endregion

        #region DefinitionResourceComment

        public ActionResult AddComment(int id)
        {
            // Comments need no lookup list, so the add form only needs the default record for the
            // resource id.
            return View("Create", _resourceService.Comment.GetDefault(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddComment(DefinitionResourceComment model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    model = _resourceService.Comment.Add(model);
                    return RedirectToAction("Edit", new { id = model.DefinitionId });
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            // Retry builds a fresh default record for the same resource, and the posted values are
            // redisplayed from ModelState.
            return AddComment(model.DefinitionId);
        }

        /// <summary>
        /// Comments are addressed by resource id plus their order value rather than by an id of
        /// their own.
        /// </summary>
        public ActionResult UpdateComment(int definitionId, int order)
        {
            return View("Edit", _resourceService.Comment.Get(definitionId, order));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateComment(DefinitionResourceComment model, int orderOrig, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // orderOrig is the order the comment was opened with, and it is passed with
                    // the resource id as the lookup key apart from the edited model. Example: a
                    // comment opened through UpdateComment(7, 2) posts orderOrig 2, so Update
                    // receives the model with keys 7 and 2.
                    model = _resourceService.Comment.Update(model, model.DefinitionId, orderOrig);
                    return RedirectToAction("Edit", new { id = model.DefinitionId });
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            // The form is reloaded by the original key, orderOrig, since that is what the failed
            // post was meant to change.
            return UpdateComment(model.DefinitionId, orderOrig);
        }

        public ActionResult RemoveComment(int definitionId, int order)
        {
            return View("Delete", _resourceService.Comment.Get(definitionId, order));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveComment(int definitionId, int order, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The redirect uses DefinitionId from the removed comment the service returns.
                    var model = _resourceService.Comment.Remove(definitionId, order);
                    return RedirectToAction("Edit", new { id = model.DefinitionId });
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            return RemoveComment(definitionId, order);
        }

        #endregion

        #region DefinitionResourceReference

        public ActionResult AddReference(int id)
        {
            // References use the same key scheme as comments: resource id plus order, starting
            // from a default record for the resource.
            return View("Create", _resourceService.Reference.GetDefault(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddReference(DefinitionResourceReference model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    model = _resourceService.Reference.Add(model);
                    return RedirectToAction("Edit", new { id = model.DefinitionId });
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            return AddReference(model.DefinitionId);
        }

        public ActionResult UpdateReference(int definitionId, int order)
        {
            return View("Edit", _resourceService.Reference.Get(definitionId, order));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateReference(DefinitionResourceReference model, int orderOrig, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // As with comments, orderOrig together with the posted DefinitionId tells the
                    // service which stored reference the edited values replace.
                    model = _resourceService.Reference.Update(model, model.DefinitionId, orderOrig);
                    return RedirectToAction("Edit", new { id = model.DefinitionId });
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            // Reload uses the original order key, so the form shows the reference that was being
            // edited.
            return UpdateReference(model.DefinitionId, orderOrig);
        }

        public ActionResult RemoveReference(int definitionId, int order)
        {
            return View("Delete", _resourceService.Reference.Get(definitionId, order));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveReference(int definitionId, int order, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The returned record's DefinitionId picks the resource page to go back to.
                    var model = _resourceService.Reference.Remove(definitionId, order);
                    return RedirectToAction("Edit", new { id = model.DefinitionId });
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            return RemoveReference(definitionId, order);
        }

        #endregion

        #region DefinitionResourceNote

        public ActionResult AddNote(int id)
        {
            // Notes follow the same pattern as comments and references: default record, then keys
            // of resource id plus order.
            return View("Create", _resourceService.Note.GetDefault(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddNote(DefinitionResourceNote model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    model = _resourceService.Note.Add(model);
                    return RedirectToAction("Edit", new { id = model.DefinitionId });
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            return AddNote(model.DefinitionId);
        }

        public ActionResult UpdateNote(int definitionId, int order)
        {
            return View("Edit", _resourceService.Note.Get(definitionId, order));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateNote(DefinitionResourceNote model, int orderOrig, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The note to overwrite is located by the posted DefinitionId and orderOrig,
                    // not by values inside the edited model.
                    model = _resourceService.Note.Update(model, model.DefinitionId, orderOrig);
                    return RedirectToAction("Edit", new { id = model.DefinitionId });
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            // Retry reopens the edit form at the original order.
            return UpdateNote(model.DefinitionId, orderOrig);
        }

        public ActionResult RemoveNote(int definitionId, int order)
        {
            return View("Delete", _resourceService.Note.Get(definitionId, order));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveNote(int definitionId, int order, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // Redirect target comes from the removed note's DefinitionId.
                    var model = _resourceService.Note.Remove(definitionId, order);
                    return RedirectToAction("Edit", new { id = model.DefinitionId });
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            return RemoveNote(definitionId, order);
        }

        #endregion

        #region DefinitionResourceFile

        public ViewResult AddFile(int parentId)
        {
            // File and link records call the owning resource parentId, so their routes and
            // redirects use that name instead of id or definitionId.
            return View("Create", _resourceService.File.GetDefault(parentId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddFile(int parentId, HttpPostedFileBase fileUpload)
        {
            try
            {
                // A missing upload and an invalid ModelState both fall through to the throw below.
                // The general catch turns that into an "Upload failed" message, so a failed upload
                // here always shows a message.
                if (ModelState.IsValid && (fileUpload != null))
                {
                    // The upload utility turns the posted file into the file object set on the new
                    // record. Only ParentId and File are set on that record here.
                    var file = _fileUpload.SaveTempFile(fileUpload);
                    _resourceService.File.Add(new DefinitionResourceFile {ParentId = parentId, File = file});
                    
                    return RedirectToAction("Edit", new {id = parentId});
                }

                throw new Exception("Upload failed");
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            // Retry shows the Create form again for the same parent; the uploaded file itself is
            // not redisplayed.
            return AddFile(parentId);
        }

        public FilePathResult GetFile(int parentId, int fileId)
        {
            var file = _resourceService.File.Get(parentId, fileId);
            // The string overload of File treats the first argument as a file path and returns a
            // FilePathResult. The content type comes from the stored MIME type name, and giving a
            // download name makes MVC send the file as an attachment with that name.
            return File(file.File.Path, file.File.MimeType.Name, file.File.Name);
        }

        public ActionResult RemoveFile(int parentId, int fileId)
        {
            // The confirmation page loads the file record by parent id plus file id.
            return View("Delete", _resourceService.File.Get(parentId, fileId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveFile(int parentId, int fileId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _resourceService.File.Remove(parentId, fileId);
                    return RedirectToAction("Edit", new {id = parentId});
                }

                // Reached only when ModelState is invalid and nothing threw, so the Delete view is
                // not shown again without a message.
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            return RemoveFile(parentId, fileId);
        }

        #endregion

        #region DefinitionResourceLink

        public ViewResult AddLink(int parentId)
        {
            // The add form starts from the service's default link for the parent resource.
            return View("Create", _resourceService.Link.GetDefault(parentId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddLink(DefinitionResourceLink model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _resourceService.Link.Add(model);
                    // The return value of Add is not kept; the redirect uses ParentId from the
                    // posted model.
                    return RedirectToAction("Edit", new {id = model.ParentId});
                }

                // Adds an explicit message for an invalid post, like the file and remove-link
                // actions, unlike the earlier regions.
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            return AddLink(model.ParentId);
        }

        public ViewResult UpdateLink(DefinitionResourceLink model)
        {
            // MVC binds ParentId and LinkId from the request into this model, and only those two
            // are used, as the key to reload the stored link. The POST retry passes its posted
            // model here, so only its keys matter.
            return View("Edit", _resourceService.Link.Get(model.ParentId, model.LinkId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateLink(DefinitionResourceLink model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _resourceService.Link.Update(model);
                    // The redirect goes to the owning resource named by the posted ParentId.
                    return RedirectToAction("Edit", new {id = model.ParentId});
                }

                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            return UpdateLink(model);
        }

        public ViewResult RemoveLink(int parentId, int linkId)
        {
            // The confirmation page loads the link by parent id plus link id.
            return View("Delete", _resourceService.Link.Get(parentId, linkId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveLink(int parentId, int linkId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // Both keys come from the post, and the redirect reuses parentId directly.
                    _resourceService.Link.Remove(parentId, linkId);
                    return RedirectToAction("Edit", new { id = parentId });
                }

                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            // Retry reloads the confirmation page with the validation or exception message.
            return RemoveLink(parentId, linkId);
        }

        #endregion

        #region Json

        public JsonResult GetJsonKinds()
        {
            // Projects each kind to its Name, so the client receives a JSON array of strings, not
            // whole records.
            var list = _resourceService.GetKinds()
                    .Select(d => d.Name);
                     
            // AllowGet is required because MVC's JsonResult refuses GET requests by default.
            return Json(list, JsonRequestBehavior.AllowGet);
        }

        public JsonResult GetJsonComponents()
        {
            // Same shape as GetJsonKinds: only the component names are sent.
            var list = _resourceService.GetComponents()
                    .Select(d => d.Name);

            return Json(list, JsonRequestBehavior.AllowGet);
        }

        public JsonResult GetJsonMetrics()
        {
            // Same shape again for metrics: a GET-accessible JSON array of names.
            var list = _resourceService.GetMetrics()
                    .Select(d => d.Name);

            return Json(list, JsonRequestBehavior.AllowGet);
        }

        #endregion
        
        protected override void InitEditorTemplateData(DefinitionResource model)
        {
            // Runs the base setup first, then adds the lists the resource editor needs.
            base.InitEditorTemplateData(model);

            ViewBag.Kinds = _resourceService.GetKinds();
            // This is the full capability catalogue. AddCapability fills the same ViewBag key with
            // only unassigned entries, and each view sees whatever the action that rendered it
            // set.
            ViewBag.Capabilities = _resourceService.GetCapabilities();
        }
    }
}

/*
 * Serves the pages for editing the child records of a position definition: core capabilities,
 * types, criteria categories and their types, orderings, references, notes, uploaded files and
 * links. Each kind has a GET action and a POST action. The GET action loads an existing child, or
 * a default one, and renders a shared "Create", "Edit" or "Delete" view. The POST action calls the
 * matching sub-service on the injected position service, then redirects to the owning definition's
 * Edit page, or to UpdateCategory for category-level records. If a POST fails, the exception
 * message is recorded in ModelState and the GET counterpart is called directly, so the same form
 * comes back with its errors. UnauthorizedException is always rethrown instead of being shown as a
 * form error.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Iris.Service;
using Miroro.Common.Core.Model;
using Miroro.Common.Mvc.Utility;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Position;

#endregion

namespace Iris.Mvc.Areas.Definition.Controllers
{
    /// <summary>
    /// The Authorize attribute covers every action in the class, so no service call here runs for
    /// an unauthenticated request.
    /// </summary>
    [Authorize]
    public class PositionController : DefinitionBaseController<DefinitionPosition>
    {
        /// <summary>
        /// This is the same service instance given to the base class, stored here under its
        /// position-specific interface so that the sub-services (CoreCapability, Type, Category,
        /// Ordering, Reference, Note, File, Link) can be reached.
        /// </summary>
        private readonly IDefinitionPositionService _positionService;

        public PositionController(IDefinitionPositionService positionService, IFileUploadUtility fileUpload)
            : base(positionService, fileUpload)
        {
            // Only the service is kept locally; the upload helper is used later through the
            // _fileUpload member that comes from the base class.
            _positionService = positionService;
        }

        //
        // GET: /Definition/Position/AddCoreCapability/5

        public ActionResult AddCoreCapability(int id)
        {
            // The whole definition is loaded so that the capabilities it already holds can be
            // removed from the pick-list.
            var model = _positionService.Get(id);

            // Except drops catalogue items that compare equal to an attached capability. For
            // example, catalogue {A, B, C} with A attached leaves {B, C} in ViewBag.
            ViewBag.CoreCapabilities = _positionService.GetCoreCapabilities()
                .Except(model.CoreCapabilities.Select(m => m.CoreCapability));

            // The form model is a new default child record tied to definition id, not the
            // definition itself.
            return View("Create", _positionService.CoreCapability.GetDefault(id));
        }

        //
        // POST: /Definition/Position/AddCoreCapability/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddCoreCapability(DefinitionPositionCoreCapability model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The entity returned by the service replaces the posted one, so the redirect
                    // uses the definition id the service stored.
                    model = _positionService.CoreCapability.Add(model);

                    return RedirectToAction("Edit", new {id = model.DefinitionId});
                }
            }
            catch (UnauthorizedException)
            {
                // This clause sits before the general catch. Without it, authorization failures
                // would be caught below and shown as an ordinary message on the form.
                throw;
            }
            catch (Exception e)
            {
                // string.Empty as the key makes this a model-level error rather than one tied to a
                // single field.
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // Control reaches here after invalid ModelState or a caught exception. Calling the GET
            // action in the same request rebuilds the pick-list and renders Create with the
            // ModelState errors still present; a redirect would lose them.
            return AddCoreCapability(model.DefinitionId);
        }

        //
        // GET: /Definition/Position/RemoveCoreCapability/5?definitionId={definitionId}&coreCapabilityId={coreCapabilityId}

        public ActionResult RemoveCoreCapability(int definitionId, int coreCapabilityId)
        {
            // A core capability link is identified by the pair of definition id and capability id,
            // and this confirmation view shows that pair's record.
            return View("Delete", _positionService.CoreCapability.Get(definitionId, coreCapabilityId));
        }

        //
        // POST: /Definition/Position/RemoveCoreCapability/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveCoreCapability(int definitionId, int coreCapabilityId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The value returned by Remove isn't used; the redirect target comes straight
                    // from the posted definitionId.
                    _positionService.CoreCapability.Remove(definitionId, coreCapabilityId);

                    return RedirectToAction("Edit", new {id = definitionId});
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // On failure the confirmation page is shown again for the same pair, carrying the
            // ModelState error.
            return RemoveCoreCapability(definitionId, coreCapabilityId);
        }

        //
        // GET: /Definition/Position/AddType/5

        public ActionResult AddType(int id)
        {
            // The definition is loaded to find which types are already attached to it.
            var model = _positionService.Get(id);

            // Types already attached to the definition are excluded, so the same type can't be
            // picked twice from this list.
            ViewBag.DefinitionTypes = _positionService.GetTypes()
                .Except(model.Types.Select(m => m.Type));

            // The default type record is bound to definition id and becomes the Create form model.
            return View("Create", _positionService.Type.GetDefault(id));
        }

        //
        // POST: /Definition/Position/AddType/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddType(DefinitionPositionType model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The redirect reads DefinitionId from the stored entity returned by Add.
                    model = _positionService.Type.Add(model);

                    return RedirectToAction("Edit", new {id = model.DefinitionId});
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // The GET action re-runs so that the filtered type list is rebuilt for the redisplayed
            // form.
            return AddType(model.DefinitionId);
        }

        //
        // GET: /Definition/Position/UpdateType/5?definitionId={definitionId}&typeId={typeId}

        public ActionResult UpdateType(int definitionId, int typeId)
        {
            // The full, unfiltered type list is offered here, so the record's current type stays
            // selectable.
            ViewBag.DefinitionTypes = _positionService.GetTypes();

            return View("Edit", _positionService.Type.Get(definitionId, typeId));
        }

        //
        // POST: /Definition/Position/UpdateType/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateType(DefinitionPositionType model, int typeIdOrig, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The type id from before the edit is posted separately as typeIdOrig, so the
                    // service gets the old key alongside the edited values. For example, changing
                    // type 3 on definition 5 calls Update(model, 5, 3).
                    model = _positionService.Type.Update(model, model.DefinitionId, typeIdOrig);

                    return RedirectToAction("Edit", new {id = model.DefinitionId});
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // The form is reloaded using the original type id, which still identifies the stored
            // record when the update failed.
            return UpdateType(model.DefinitionId, typeIdOrig);
        }

        //
        // GET: /Definition/Position/RemoveType/5?typeId={typeId}

        public ActionResult RemoveType(int definitionId, int typeId)
        {
            // The record is fetched by definition id and type id together, for the delete
            // confirmation.
            return View("Delete", _positionService.Type.Get(definitionId, typeId));
        }

        //
        // POST: /Definition/Position/RemoveType/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveType(int definitionId, int typeId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // Remove returns the removed entity, and its DefinitionId chooses where to
                    // redirect.
                    var entity = _positionService.Type.Remove(definitionId, typeId);

                    return RedirectToAction("Edit", new {id = entity.DefinitionId});
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // The confirmation page is shown again for the same key pair, with the error attached.
            return RemoveType(definitionId, typeId);
        }

        //
        // GET: /Definition/Position/AddCategory/5

        public ActionResult AddCategory(int id)
        {
            // The definition supplies the categories it already holds, for filtering.
            var model = _positionService.Get(id);

            // Criteria categories already used by the definition are left out of the choices.
            ViewBag.CriteriaCategories = _positionService.GetCriteriaCategories()
                .Except(model.Categories.Select(m => m.Category));

            return View("Create", _positionService.Category.GetDefault(id));
        }

        //
        // POST: /Definition/Position/AddCategory/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddCategory(DefinitionPositionCategory model, bool isUnified = false)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // When the form doesn't post isUnified, it stays false. When it is true,
                    // AddUnified is used instead of Add.
                    if (isUnified)
                    {
                        model = _positionService.Category.AddUnified(model);
                    }
                    else
                    {
                        model = _positionService.Category.Add(model);
                    }

                    // Unlike the other Add actions, this one redirects to the new category's own
                    // edit page, using the Id on the returned entity.
                    return RedirectToAction("UpdateCategory", new {id = model.Id});
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // If the add fails, the Create form is rebuilt for the same definition, with the
            // filtered category list.
            return AddCategory(model.DefinitionId);
        }

        //
        // GET: /Definition/Position/UpdateCategory/5

        public ActionResult UpdateCategory(int id)
        {
            // The full category list is offered, so the current choice stays valid on the Edit
            // view.
            ViewBag.CriteriaCategories = _positionService.GetCriteriaCategories();

            // A category is looked up by its own id alone, while types, orderings and similar
            // records use a definition id plus a second key.
            return View("Edit", _positionService.Category.Get(id));
        }

        //
        // POST: /Definition/Position/UpdateCategory/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateCategory(DefinitionPositionCategory model, bool isUnified = false)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // isUnified chooses between UpdateUnified and Update in the same way as in
                    // AddCategory.
                    if (isUnified)
                    {
                        model = _positionService.Category.UpdateUnified(model);
                    }
                    else
                    {
                        model = _positionService.Category.Update(model);
                    }

                    // After a successful update, control returns to the parent definition's Edit
                    // page.
                    return RedirectToAction("Edit", new {id = model.DefinitionId});
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // The form is reloaded by the category's own id.
            return UpdateCategory(model.Id);
        }

        //
        // GET: /Definition/Position/RemoveCategory/5

        public ActionResult RemoveCategory(int id)
        {
            // The delete confirmation is shown for one category, looked up by its id.
            return View("Delete", _positionService.Category.Get(id));
        }

        //
        // POST: /Definition/Position/RemoveCategory/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveCategory(int id, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The removed entity's DefinitionId is needed for the redirect, because only
                    // the category id was posted.
                    var entity = _positionService.Category.Remove(id);

                    return RedirectToAction("Edit", new {id = entity.DefinitionId});
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // On failure the confirmation is re-rendered for the same category.
            return RemoveCategory(id);
        }

        //
        // GET: /Definition/Position/AddCategoryType/5

        public ActionResult AddCategoryType(int id)
        {
            // The category is loaded here, not the definition, so the exclusion below compares
            // against types already on that category.
            var model = _positionService.Category.Get(id);

            // The type catalogue is filtered against the category's own types, not the
            // definition's.
            ViewBag.DefinitionTypes = _positionService.GetTypes()
                .Except(model.Types.Select(m => m.Type));

            // The default category-type record is bound to category id.
            return View("Create", _positionService.Category.Type.GetDefault(id));
        }

        //
        // POST: /Definition/Position/AddCategoryType/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddCategoryType(DefinitionPositionCategoryType model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // Add returns the stored record, whose CategoryId selects the page to return
                    // to.
                    model = _positionService.Category.Type.Add(model);

                    // Category-level records return to their parent category's edit page rather
                    // than to the definition.
                    return RedirectToAction("UpdateCategory", new {id = model.CategoryId});
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // On failure, the GET action re-runs with the category id the posted model carried.
            return AddCategoryType(model.CategoryId);
        }

        //
        // GET: /Definition/Position/UpdateCategoryType/5

        public ActionResult UpdateCategoryType(int id)
        {
            // The unfiltered type list is used here, so the record's existing type can still be
            // selected.
            ViewBag.DefinitionTypes = _positionService.GetTypes();

            // A category type is fetched by its own single id.
            return View("Edit", _positionService.Category.Type.Get(id));
        }

        //
        // POST: /Definition/Position/UpdateCategoryType/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateCategoryType(DefinitionPositionCategoryType model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // Update returns the saved record, whose CategoryId drives the redirect.
                    model = _positionService.Category.Type.Update(model);

                    return RedirectToAction("UpdateCategory", new {id = model.CategoryId});
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // The form is reloaded by the category type's id after a failure.
            return UpdateCategoryType(model.Id);
        }

        //
        // GET: /Definition/Position/RemoveCategoryType/5

        public ActionResult RemoveCategoryType(int id)
        {
            // The delete confirmation shows a single category type.
            return View("Delete", _positionService.Category.Type.Get(id));
        }

        //
        // POST: /Definition/Position/RemoveCategoryType/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveCategoryType(int id, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The removed entity supplies CategoryId, since only the category type's id
                    // was posted.
                    var entity = _positionService.Category.Type.Remove(id);

                    return RedirectToAction("UpdateCategory", new {id = entity.CategoryId});
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // On failure the confirmation is shown again, with the model error.
            return RemoveCategoryType(id);
        }

        //
        // GET: /Definition/Position/AddOrdering/5

        public ActionResult AddOrdering(int id)
        {
            // Orderings need no pick-list, so the default record bound to the definition is
            // rendered directly.
            return View("Create", _positionService.Ordering.GetDefault(id));
        }

        //
        // POST: /Definition/Position/AddOrdering/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddOrdering(DefinitionPositionOrdering model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The stored entity returned by Add provides the definition id for the
                    // redirect.
                    model = _positionService.Ordering.Add(model);

                    return RedirectToAction("Edit", new {id = model.DefinitionId});
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // The Create form is rebuilt for the same definition when the add fails.
            return AddOrdering(model.DefinitionId);
        }

        //
        // GET: /Definition/Position/UpdateOrdering/5

        public ActionResult UpdateOrdering(int definitionId, int order)
        {
            // An ordering is keyed by definition id plus its order value.
            return View("Edit", _positionService.Ordering.Get(definitionId, order));
        }

        //
        // POST: /Definition/Position/UpdateOrdering/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateOrdering(DefinitionPositionOrdering model, int orderOrig, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The order value is itself editable, so the position from before the edit
                    // arrives separately as orderOrig. For example, moving entry 2 of definition 5
                    // calls Update(model, 5, 2).
                    model = _positionService.Ordering.Update(model, model.DefinitionId, orderOrig);

                    return RedirectToAction("Edit", new {id = model.DefinitionId});
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // The form is reloaded by the original order value, which still names the stored entry
            // after a failed update.
            return UpdateOrdering(model.DefinitionId, orderOrig);
        }

        //
        // GET: /Definition/Position/RemoveOrdering/5?order={order}

        public ActionResult RemoveOrdering(int definitionId, int order)
        {
            // The confirmation is looked up by definition id and order together.
            return View("Delete", _positionService.Ordering.Get(definitionId, order));
        }

        //
        // POST: /Definition/Position/RemoveOrdering/5?order={order}

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveOrdering(int definitionId, int order, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The removed entry's DefinitionId decides where to redirect.
                    var entity = _positionService.Ordering.Remove(definitionId, order);

                    return RedirectToAction("Edit", new {id = entity.DefinitionId});
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // On failure the confirmation page is re-rendered for the same definition and order.
            return RemoveOrdering(definitionId, order);
        }

        //
        // GET: /Definition/Position/AddReference/5

        public ActionResult AddReference(int id)
        {
            // The default reference is bound to the definition and shown in the Create view.
            return View("Create", _positionService.Reference.GetDefault(id));
        }

        //
        // POST: /Definition/Position/AddReference/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddReference(DefinitionPositionReference model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The redirect uses the DefinitionId of the stored reference returned by Add.
                    model = _positionService.Reference.Add(model);

                    return RedirectToAction("Edit", new {id = model.DefinitionId});
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // When the add fails, the Create form is shown again for the same definition.
            return AddReference(model.DefinitionId);
        }

        //
        // GET: /Definition/Position/UpdateReference/5

        public ActionResult UpdateReference(int definitionId, int order)
        {
            // A reference is keyed by definition id and order, like an ordering.
            return View("Edit", _positionService.Reference.Get(definitionId, order));
        }

        //
        // POST: /Definition/Position/UpdateReference/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateReference(DefinitionPositionReference model, int orderOrig, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // orderOrig gives the service the key from before the edit, because the posted
                    // model may carry a new order value.
                    model = _positionService.Reference.Update(model, model.DefinitionId, orderOrig);

                    return RedirectToAction("Edit", new {id = model.DefinitionId});
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // The form is reloaded using the key from before the edit.
            return UpdateReference(model.DefinitionId, orderOrig);
        }

        //
        // GET: /Definition/Position/RemoveReference/5?order={order}

        public ActionResult RemoveReference(int definitionId, int order)
        {
            // The reference is fetched by definition id and order, for the delete confirmation.
            return View("Delete", _positionService.Reference.Get(definitionId, order));
        }

        //
        // POST: /Definition/Position/RemoveReference/5?order={order}

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveReference(int definitionId, int order, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The DefinitionId of the removed reference sets the redirect target.
                    var entity = _positionService.Reference.Remove(definitionId, order);

                    return RedirectToAction("Edit", new {id = entity.DefinitionId});
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // The confirmation is re-rendered with the error when removal fails.
            return RemoveReference(definitionId, order);
        }

        //
        // GET: /Definition/Position/AddNote/5

        public ActionResult AddNote(int id)
        {
            // The default note is tied to the definition and rendered as the Create form.
            return View("Create", _positionService.Note.GetDefault(id));
        }

        //
        // POST: /Definition/Position/AddNote/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddNote(DefinitionPositionNote model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The stored note returned by Add gives the definition id for the redirect.
                    model = _positionService.Note.Add(model);

                    return RedirectToAction("Edit", new {id = model.DefinitionId});
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // The Create form is shown again for the same definition after a failure.
            return AddNote(model.DefinitionId);
        }

        //
        // GET: /Definition/Position/UpdateNote/5

        public ActionResult UpdateNote(int definitionId, int order)
        {
            // Notes share the definition id plus order key used by orderings and references.
            return View("Edit", _positionService.Note.Get(definitionId, order));
        }

        //
        // POST: /Definition/Position/UpdateNote/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateNote(DefinitionPositionNote model, int orderOrig, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The note's position from before the edit travels in orderOrig, separate from
                    // the edited model.
                    model = _positionService.Note.Update(model, model.DefinitionId, orderOrig);

                    return RedirectToAction("Edit", new {id = model.DefinitionId});
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // The form is reloaded by the original order key after a failed update.
            return UpdateNote(model.DefinitionId, orderOrig);
        }

        //
        // GET: /Definition/Position/RemoveNote/5?order={order}

        public ActionResult RemoveNote(int definitionId, int order)
        {
            // The delete confirmation shows the note found by definition id and order.
            return View("Delete", _positionService.Note.Get(definitionId, order));
        }

        //
        // POST: /Definition/Position/RemoveNote/5?order={order}

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveNote(int definitionId, int order, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The removed note's DefinitionId is used for the redirect.
                    var entity = _positionService.Note.Remove(definitionId, order);

                    return RedirectToAction("Edit", new {id = entity.DefinitionId});
                }
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // On failure the same note's confirmation page is shown again.
            return RemoveNote(definitionId, order);
        }

        //
        // GET: /Definition/Position/AddFile/5

        public ViewResult AddFile(int parentId)
        {
            // The return type is ViewResult, and the POST action returns it as an ActionResult
            // after a failed upload.
            return View("Create", _positionService.File.GetDefault(parentId));
        }

        //
        // POST: /Definition/Position/AddFile/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddFile(int parentId, HttpPostedFileBase fileUpload)
        {
            try
            {
                // A request with no uploaded file is treated as a failure, just like invalid
                // ModelState.
                if (ModelState.IsValid && fileUpload != null)
                {
                    // The upload is saved through the helper from the base class first. The file
                    // object it returns is then attached to a new record under parentId.
                    var file = _fileUpload.SaveTempFile(fileUpload);

                    _positionService.File.Add(new DefinitionPositionFile
                    {
                        ParentId = parentId,
                        File = file
                    });

                    // The redirect uses parentId directly, because the result of Add isn't kept.
                    return RedirectToAction("Edit", new {id = parentId});
                }

                // Throwing here sends control to the general catch below, which turns "Upload
                // failed" into a form error and leads to the Create view being shown again.
                throw new Exception("Upload failed");
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // The default file record is rebuilt for the redisplayed upload form.
            return AddFile(parentId);
        }

        //
        // GET: /Definition/Position/GetFile/5?fileId={fileId}

        public FilePathResult GetFile(int parentId, int fileId)
        {
            // The file record is located by parent id and file id together.
            var file = _positionService.File.Get(parentId, fileId);

            // Sends the stored file from its server path, with the MIME type name as the content
            // type and the stored name as the download file name.
            return File(file.File.Path, file.File.MimeType.Name, file.File.Name);
        }

        //
        // GET: /Definition/Position/RemoveFile/5?fileId={fileId}

        public ActionResult RemoveFile(int parentId, int fileId)
        {
            // The file record is fetched by parent and file id for the delete confirmation.
            return View("Delete", _positionService.File.Get(parentId, fileId));
        }

        //
        // POST: /Definition/Position/RemoveFile/5?fileId={fileId}

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveFile(int parentId, int fileId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The result of Remove is ignored, and the redirect uses the posted parentId.
                    _positionService.File.Remove(parentId, fileId);

                    return RedirectToAction("Edit", new {id = parentId});
                }

                // When ModelState is invalid, an explicit "Validation failed" error is added
                // before the confirmation is shown again.
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // Control reaches here both after validation failure and after a caught exception.
            return RemoveFile(parentId, fileId);
        }

        //
        // GET: /Definition/Position/AddLink/5

        public ViewResult AddLink(int parentId)
        {
            // The default link is bound to parentId and shown as the Create form.
            return View("Create", _positionService.Link.GetDefault(parentId));
        }

        //
        // POST: /Definition/Position/AddLink/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddLink(DefinitionPositionLink model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The posted model already carries ParentId, which sets the redirect target,
                    // so the result of Add isn't needed.
                    _positionService.Link.Add(model);

                    return RedirectToAction("Edit", new {id = model.ParentId});
                }

                // An invalid model gets a general error message added alongside any field errors.
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // The Create form is rebuilt from the ParentId that was posted.
            return AddLink(model.ParentId);
        }

        //
        // GET: /Definition/Position/UpdateLink/5?linkId={linkId}

        public ViewResult UpdateLink(DefinitionPositionLink model)
        {
            // The model is filled by binding from the request values, and only its ParentId and
            // LinkId are used to load the stored link. The POST action passes its own model back
            // in here on failure, so the same two ids reload the record.
            return View("Edit", _positionService.Link.Get(model.ParentId, model.LinkId));
        }

        //
        // POST: /Definition/Position/UpdateLink/5?linkId={linkId}

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateLink(DefinitionPositionLink model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The link is updated from the posted model, and the redirect uses ParentId.
                    _positionService.Link.Update(model);

                    return RedirectToAction("Edit", new {id = model.ParentId});
                }

                // An invalid ModelState adds a general "Validation failed" error before the Edit
                // view is reloaded.
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // The posted model goes back to the GET action, which reloads the link by ParentId and
            // LinkId.
            return UpdateLink(model);
        }

        //
        // GET: /Definition/Position/RemoveLink/5?linkId={linkId}

        public ViewResult RemoveLink(int parentId, int linkId)
        {
            // The link is looked up by parent id and link id for confirmation.
            return View("Delete", _positionService.Link.Get(parentId, linkId));
        }

        //
        // POST: /Definition/Position/RemoveLink/5?linkId={linkId}

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveLink(int parentId, int linkId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The redirect depends only on the posted parentId, not on what Remove
                    // returns.
                    _positionService.Link.Remove(parentId, linkId);

                    return RedirectToAction("Edit", new {id = parentId});
                }

                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception e)
            {
                ModelState.AddModelError(string.Empty, e.Message);
            }

            // On failure the confirmation view is rendered again for the same pair.
            return RemoveLink(parentId, linkId);
        }

        //
        // GET: /Definition/Position/GetJsonCriteriaCategories

        public JsonResult GetJsonCriteriaCategories()
        {
            // Only the category names are projected, so the response is a flat JSON array of
            // strings.
            var result =
                _positionService.GetCriteriaCategories()
                    .Select(d => d.Name);

            // AllowGet is needed because MVC refuses to return JSON for GET requests unless this
            // is given.
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        protected override void InitEditorTemplateData(DefinitionPosition model)
        {
            // The base editor data is set up first, then the full criteria category list is added
            // to ViewBag for the definition editor.
            base.InitEditorTemplateData(model);

            ViewBag.CriteriaCategories = _positionService.GetCriteriaCategories();
        }
    }
}

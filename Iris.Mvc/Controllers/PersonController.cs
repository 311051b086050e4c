/*
 * Serves the MVC actions that edit the records attached to a person: contact phones, positions,
 * training and training files, contracts, text entries, custom attribute values, files and links.
 * It also overrides hooks the asset base controller calls to build editors, filter validation and
 * save uploads. Each GET action loads the stored record and fills ViewBag choice lists. Each POST
 * action checks ModelState, calls the matching sub-service of the injected person service and
 * redirects to the person's Edit page. On failure it records the error and returns its own GET
 * overload, so the form is rebuilt in the same request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Miroro.Common.Core.Model;
using Miroro.Common.Mvc.Utility;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Position;

namespace Iris.Mvc.Controllers
{
    /// <summary>
    /// Handles <see cref="Person" /> data, interfacing model <see cref="ModelEntity{TAsset}" />
    /// and view <see cref="ViewEntity{TAsset}" /> information.
    /// </summary>
    [Authorize]
    public class PersonController : AssetController<
        Person,
        DefinitionPosition,
        PersonQuery,
        InstancePersonHeader,
        PersonBulkUpdateTemplate>
    {
        /// <summary>
        /// Same instance that is passed to the base constructor, kept with its concrete interface
        /// type so the person-specific sub-services (Contact, PersonPosition, PersonTraining and
        /// the rest) can be reached without casting.
        /// </summary>
        private readonly IPersonService _personService;

        /// <summary>
        /// Both dependencies go to the base controller. This class reuses the file upload utility
        /// through the inherited _fileUpload member whenever a posted file has to be stored before
        /// it is attached to a record.
        /// </summary>
        public PersonController(IPersonService personService, IFileUploadUtility fileUpload) : base(personService, fileUpload)
        {
            _personService = personService;
        }

        public ViewResult AddPhone(int personId, int contactId)
        {
            // The contact is loaded only so that the phone types it already has can be removed
            // from the choice list below.
            var contact = _personService.Contact.Contact.Get(contactId);
            ViewBag.PersonId = personId;
            // Except returns the distinct phone types the contact does not use yet, so each type
            // can appear at most once per contact. For example, with types A, B and C and an
            // existing phone of type B, the list offers A and C.
            ViewBag.PhoneTypes = _personService.Contact.Contact.GetPhoneTypes().Except(contact.Phones.Select(m => m.Type));
            // The default phone is built for this contact so the Create form posts back with
            // ContactId already set.
            return View("Create", _personService.Contact.Contact.Phone.GetDefault(contactId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddPhone(int personId, ContactPhone contactPhone, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _personService.Contact.Contact.Phone.Add(contactPhone);
                    // Redirecting after a successful post returns the browser to the person's Edit
                    // page, so a refresh does not resubmit the form.
                    return RedirectToAction("Edit", new { id = personId });
                }
                // Reached only when binding or validation failed. The generic message sits next to
                // the field errors the binder already recorded.
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                // Any other exception is shown on the form as its message instead of an error
                // page. UnauthorizedException is rethrown first so it is not caught here.
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // Calling the GET overload rebuilds the phone type list and view for the same contact.
            // The model errors added above are still in ModelState and render on that view.
            return AddPhone(personId, contactPhone.ContactId);
        }

        public ViewResult UpdatePhone(int personId, int contactId, int typeId)
        {
            var contact = _personService.Contact.Contact.Get(contactId);
            ViewBag.PersonId = personId;
            // Only the types used by the contact's other phones are excluded. The phone being
            // edited keeps its own type in the list: with types A, B, C, phones of type A and B,
            // and typeId A, the list offers A and C.
            ViewBag.PhoneTypes = _personService.Contact.Contact.GetPhoneTypes().Except(contact.Phones.Where(m => m.TypeId != typeId).Select(m => m.Type));
            // A phone is identified by the pair of contact ID and phone type rather than by its
            // own ID.
            return View("Edit", _personService.Contact.Contact.Phone.Get(contactId, typeId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdatePhone(int personId, ContactPhone contactPhone, int origTypeId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // origTypeId locates the stored phone, because the posted contactPhone may
                    // carry a changed type. The record is then rewritten from the posted values.
                    _personService.Contact.Contact.Phone.Update(contactPhone, contactPhone.ContactId, origTypeId);
                    return RedirectToAction("Edit", new { id = personId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // The original type is passed back, so the reloaded form shows the stored phone and
            // its type stays selectable.
            return UpdatePhone(personId, contactPhone.ContactId, origTypeId);
        }

        public ViewResult RemovePhone(int personId, int contactId, int typeId)
        {
            ViewBag.PersonId = personId;
            // The GET only shows the stored phone on the Delete confirmation view. Nothing is
            // changed until the confirmation form posts.
            return View("Delete", _personService.Contact.Contact.Phone.Get(contactId, typeId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemovePhone(int personId, int contactId, int typeId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The phone is removed by its contact and type key. The bound FormCollection
                    // is not read and only fills the POST action's signature.
                    _personService.Contact.Contact.Phone.Remove(contactId, typeId);
                    return RedirectToAction("Edit", new { id = personId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // On failure the confirmation view is shown again for the same phone, with the error
            // in ModelState.
            return RemovePhone(personId, contactId, typeId);
        }

        public ViewResult AddPosition(int id)
        {
            var asset = _personService.Get(id);
            // The definition list leaves out definitions the person already holds through one of
            // their positions, so a person gets at most one position per definition through this
            // form.
            ViewBag.Definitions = _personService.Definition.GetAll().Except(asset.Positions.Select(m => m.Definition));
            ViewBag.DefinitionTypes = _personService.Definition.GetTypes();
            // The default position is created for person id. The Create form therefore posts back
            // with PersonId filled in.
            return View("Create", _personService.PersonPosition.GetDefault(id));
        }

        /// <summary>
        /// POST: /Person/AddPosition
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddPosition(PersonPosition model, HttpPostedFileBase fileUpload)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The upload is optional. When a file was posted it is stored first and the
                    // result is set on model.File, so the position is added together with its file
                    // in one Add call.
                    if (fileUpload != null)
                    {
                        model.File = _fileUpload.SaveTempFile(fileUpload);
                    }
                    // The model returned by Add replaces the posted one, and its PersonId picks
                    // the Edit page to redirect to.
                    model = _personService.PersonPosition.Add(model);
                    return RedirectToAction("Edit", new { id = model.PersonId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // Only the bound PersonId is needed to rebuild the Create form with its definition
            // lists.
            return AddPosition(model.PersonId);
        }

        public FilePathResult GetPositionFile(PersonPosition model)
        {
            // Only PersonId and DefinitionId of the bound model are used. The stored record is
            // reloaded, so the path, MIME type and name come from the saved file and not from
            // request values.
            model = _personService.PersonPosition.Get(model.PersonId, model.DefinitionId);
            // Returns the stored file from disk with its recorded MIME type and sets its name as
            // the download file name.
            return File(model.File.Path, model.File.MimeType.Name, model.File.Name);
        }

        public ViewResult RemovePositionFile(PersonPosition model)
        {
            // The stored position is loaded so the confirmation view shows its current file before
            // the file is detached.
            model = _personService.PersonPosition.Get(model.PersonId, model.DefinitionId);
            return View("Delete", model);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemovePositionFile(PersonPosition model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The stored record is reloaded instead of saving the bound model, so only the
                    // file link changes and the other position fields keep their stored values.
                    model = _personService.PersonPosition.Get(model.PersonId, model.DefinitionId);
                    model.FileId = null;
                    // Both the foreign key and the navigation property are cleared, so that
                    // neither one leaves the file attached when the record is updated.
                    model.File = null;
                    // The position keeps its person and definition, so the same pair serves as
                    // both the new values and the key of the record to update.
                    model = _personService.PersonPosition.Update(model, model.PersonId, model.DefinitionId);
                    return RedirectToAction("Edit", new { id = model.PersonId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // The model here may be the bound one or the reloaded one, depending on where the
            // failure happened. Either way the GET overload only reads its two key fields.
            return RemovePositionFile(model);
        }

        public ViewResult UpdatePosition(PersonPosition model)
        {
            var asset = _personService.Get(model.PersonId);
            // Exclude all other definitions the asset currently has, except the one it has right now (or any duplicates)
            ViewBag.Definitions = _personService.Definition.GetAll().Except(asset.Positions.Where(pp => pp.DefinitionId != model.DefinitionId).Select(pp => pp.Definition));
            // The definition types are supplied next to the definitions so the edit form can offer
            // both lists.
            ViewBag.DefinitionTypes = _personService.Definition.GetTypes();
            // The record being edited is reloaded from the service by person and definition, not
            // taken from the bound request values.
            return View("Edit", _personService.PersonPosition.Get(model.PersonId, model.DefinitionId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdatePosition(PersonPosition model, int origDefinitionId, HttpPostedFileBase fileUpload)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // When a new file is posted, FileId is cleared and File is set to the newly
                    // saved file, so the record points at the new upload. Without an upload the
                    // posted FileId and File are left as they are.
                    if (fileUpload != null)
                    {
                        model.FileId = null;
                        model.File = _fileUpload.SaveTempFile(fileUpload);
                    }
                    // origDefinitionId locates the stored position, because the posted model may
                    // carry a new DefinitionId.
                    model = _personService.PersonPosition.Update(model, model.PersonId, origDefinitionId);
                    return RedirectToAction("Edit", new { id = model.PersonId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // The definition is reset to the original before the GET overload is called. The form
            // then reloads the stored position, and the exclusion list keeps the stored definition
            // selectable.
            model.DefinitionId = origDefinitionId;
            return UpdatePosition(model);
        }

        public ViewResult RemovePosition(PersonPosition model)
        {
            // The stored position, looked up by person and definition, is shown for confirmation.
            return View("Delete", _personService.PersonPosition.Get(model.PersonId, model.DefinitionId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemovePosition(PersonPosition model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // Remove returns a position model, and its PersonId is used for the redirect
                    // below.
                    model = _personService.PersonPosition.Remove(model);
                    return RedirectToAction("Edit", new { id = model.PersonId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // On failure the confirmation view is rebuilt from the same bound person and
            // definition keys.
            return RemovePosition(model);
        }

        public ViewResult AddTraining(int id)
        {
            var asset = _personService.Get(id);
            // Training items already linked to the person are left out, so each training item can
            // be linked at most once through this form.
            ViewBag.Training = _personService.Training.GetAll().Except(asset.Training.Select(m => m.Training));
            // The default training link is created for person id, so the Create form posts back
            // with PersonId set.
            return View("Create", _personService.PersonTraining.GetDefault(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddTraining(PersonTraining model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    model = _personService.PersonTraining.Add(model);
                    return RedirectToAction("Edit", new { id = model.PersonId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // The bound PersonId rebuilds the Create form and its training list for the same
            // person.
            return AddTraining(model.PersonId);
        }

        public ViewResult UpdateTraining(int id)
        {
            // Unlike positions, a person's training entry is identified by its own ID.
            var model = _personService.PersonTraining.Get(id);
            // The person is taken from the entry's Parent instead of being loaded separately, so
            // the exclusion below reads that parent's Training list.
            var asset = model.Parent;
            // Training used by the person's other entries is excluded, and entries are compared by
            // their own Id. The entry being edited therefore keeps its current training in the
            // list.
            ViewBag.Training = _personService.Training.GetAll().Except(asset.Training.Where(m => m.Id != model.Id).Select(m => m.Training));
            return View("Edit", model);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateTraining(PersonTraining model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The service locates the record through the bound model itself, and the
                    // returned model supplies the PersonId for the redirect.
                    model = _personService.PersonTraining.Update(model);
                    return RedirectToAction("Edit", new { id = model.PersonId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // Reloads the edit form for the same training entry ID after a failure.
            return UpdateTraining(model.Id);
        }

        public ViewResult RemoveTraining(int id)
        {
            // The training entry with this ID is shown for confirmation before removal.
            return View("Delete", _personService.PersonTraining.Get(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveTraining(int id, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // Remove takes only the entry ID and returns the removed entry, whose PersonId
                    // decides the redirect.
                    var model = _personService.PersonTraining.Remove(id);
                    return RedirectToAction("Edit", new { id = model.PersonId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            return RemoveTraining(id);
        }

        public ViewResult AddTrainingFile(int parentId)
        {
            // parentId is the training entry's ID here, not the person's ID.
            return View("Create", _personService.PersonTraining.File.GetDefault(parentId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddTrainingFile(int parentId, HttpPostedFileBase fileUpload)
        {
            try
            {
                // A valid ModelState is not enough: a file must also have been posted, otherwise
                // nothing is added.
                if (ModelState.IsValid && fileUpload != null)
                {
                    // The upload is saved first, and the stored file is then attached to a new
                    // training file record under the given training entry.
                    var file = _fileUpload.SaveTempFile(fileUpload);
                    _personService.PersonTraining.File.Add(new PersonTrainingFile { ParentId = parentId, File = file });
                    // The redirect goes back to the training entry's edit page, not the person's,
                    // because parentId is a training entry ID.
                    return RedirectToAction("UpdateTraining", new { id = parentId });
                }
                // Thrown inside the try on purpose: the general catch below turns it into a model
                // error, and the upload form is shown again.
                throw new Exception("Upload failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            return AddTrainingFile(parentId);
        }

        public FilePathResult GetTrainingFile(int parentId, int fileId)
        {
            var model = _personService.PersonTraining.File.Get(parentId, fileId);
            // Serves the stored training file from its recorded path, with its recorded MIME type
            // and name.
            return File(model.File.Path, model.File.MimeType.Name, model.File.Name);
        }

        public ActionResult RemoveTrainingFile(int parentId, int fileId)
        {
            return View("Delete", _personService.PersonTraining.File.Get(parentId, fileId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveTrainingFile(int parentId, int fileId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _personService.PersonTraining.File.Remove(parentId, fileId);
                    // After removal the redirect returns to the edit page of the training entry
                    // that owned the file.
                    return RedirectToAction("UpdateTraining", new { id = parentId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            return RemoveTrainingFile(parentId, fileId);
        }

        public ViewResult AddContract(int id)
        {
            var asset = _personService.Get(id);
            // Contracts already linked to the person are left out of the choice list.
            ViewBag.Contracts = _personService.Contract.GetAll()
                .Except(asset.Contracts.Select(m => m.Contract));
            return View("Create", _personService.PersonContract.GetDefault(id));
        }

        /// <summary>
        /// POST: /Person/AddContract
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddContract(PersonContract model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    model = _personService.PersonContract.Add(model);
                    return RedirectToAction("Edit", new { id = model.PersonId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // Rebuilds the Create form for the same person after a failure.
            return AddContract(model.PersonId);
        }

        public ViewResult UpdateContract(int personId, int contractId)
        {
            var asset = _personService.Get(personId);
            // Only links whose JoinId differs from contractId are removed from the full contract
            // list, and the rest stays selectable.
            ViewBag.Contracts = _personService.Contract.GetAll()
                .Except(asset.Contracts.Where(m => m.JoinId != contractId)
                .Select(m => m.Contract));
            return View("Edit", _personService.PersonContract.Get(personId, contractId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateContract(PersonContract model, int origContractId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // origContractId locates the stored link, because the posted model may name a
                    // different contract.
                    model = _personService.PersonContract.Update(model, model.PersonId, origContractId);
                    return RedirectToAction("Edit", new { id = model.PersonId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // The original contract ID is passed back, so the reloaded form shows the stored link.
            return UpdateContract(model.PersonId, origContractId);
        }

        public ViewResult RemoveContract(PersonContract model)
        {
            // The link is loaded by the bound PersonId and ContractId and shown for confirmation.
            return View("Delete", _personService.PersonContract.Get(model.PersonId, model.ContractId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveContract(PersonContract model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The returned model supplies the PersonId for the redirect.
                    model = _personService.PersonContract.Remove(model);
                    return RedirectToAction("Edit", new { id = model.PersonId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            return RemoveContract(model);
        }

        public ViewResult AddText(int id)
        {
            var asset = _personService.Get(id);
            // The choices are every declared PersonTextType value minus the types the person
            // already has a text for. A person holds at most one text per type through this form.
            ViewBag.TextTypes = ((PersonTextType[])Enum.GetValues(typeof(PersonTextType)))
                .Except(asset.Text.Select(m => m.Type));
            return View("Create", _personService.PersonText.GetDefault(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddText(PersonText model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    model = _personService.PersonText.Add(model);
                    return RedirectToAction("Edit", new { id = model.PersonId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // Rebuilds the Create form with the same text type filtering after a failure.
            return AddText(model.PersonId);
        }

        public ViewResult UpdateText(int personId, PersonTextType type)
        {
            var asset = _personService.Get(personId);
            // Types used by the person's other texts are excluded, and the type being edited stays
            // available. With values X, Y, Z, texts of types X and Y, and type X being edited, the
            // list offers X and Z.
            ViewBag.TextTypes = ((PersonTextType[])Enum.GetValues(typeof(PersonTextType)))
                .Except(asset.Text.Where(m => m.Type != type).Select(m => m.Type));
            // Text entries are keyed by person and text type.
            return View("Edit", _personService.PersonText.Get(personId, type));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateText(PersonText model, PersonTextType origType, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // origType locates the stored text, because the posted model may have changed
                    // its type.
                    model = _personService.PersonText.Update(model, model.PersonId, origType);
                    return RedirectToAction("Edit", new { id = model.PersonId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // The type passed back comes from the posted model, which may differ from the stored
            // one.
            return UpdateText(model.PersonId, model.Type);
        }

        public ViewResult RemoveText(int personId, PersonTextType type)
        {
            // The stored text, looked up by person and type, is shown for confirmation.
            return View("Delete", _personService.PersonText.Get(personId, type));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveText(int personId, PersonTextType type, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The removed text is returned, and its PersonId is used for the redirect.
                    var model = _personService.PersonText.Remove(personId, type);
                    return RedirectToAction("Edit", new { id = model.PersonId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            return RemoveText(personId, type);
        }

        /// <summary>
        /// GET: /Person/AddCustomAttribute/{id}
        /// </summary>
        /// <param name="id">Person ID</param>
        public ViewResult AddCustomAttribute(int id)
        {
            // The attribute list is read once and used both for the view and for the empty check
            // below.
            var customAttributes = _personService.CustomAttribute.GetAll();
            ViewBag.CustomAttributes = customAttributes;
            // When no custom attributes exist, a form-level error is added so the view can show
            // why nothing can be picked. The view is still returned.
            if (!customAttributes.Any()) ModelState.AddModelError(string.Empty, "There are no custom attributes defined.");
            // A shared view path is used, and the model is the whole person rather than a single
            // value record.
            return View("Asset/AddCustomAttribute", _personService.Get(id));
        }

        public ViewResult AddCustomAttributeValue(int assetId, int customAttributeId)
        {
            var asset = _personService.Get(assetId);
            var customAttribute = _personService.CustomAttribute.Get(customAttributeId);
            var model = _personService.PersonCustomAttributeValue.GetDefault(assetId);
            // Both the parent key and the parent object are set on the default value, so the form
            // knows which attribute it belongs to without another lookup.
            model.CustomAttributeValue.ParentId = customAttribute.Id;
            model.CustomAttributeValue.Parent = customAttribute;
            // Only attributes with shared values offer existing values to pick from, minus the
            // ones already on this person. Otherwise the list is empty and only a new value can be
            // entered.
            ViewBag.CustomAttributeValues = customAttribute.ValuesShared
                ? _personService.CustomAttribute.Value.GetAll(customAttributeId)
                    .Except(asset.CustomAttributeValues.Select(m => m.CustomAttributeValue))
                : Enumerable.Empty<CustomAttributeValue>();
            return View("Create", model);
        }

        /// <summary>
        /// POST: /Person/AddCustomAttributeValue
        /// </summary>
        /// <param name="customAttributeId">Custom attribute ID</param>
        /// <param name="assetId">Person ID</param>
        /// <param name="existingValueId">Existing custom attribute value ID</param>
        /// <param name="newValueName">New Custom Attribute name</param>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddCustomAttributeValue(int assetId, int customAttributeId, int? existingValueId,
            string newValueName, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // At least one input must be supplied. The exception is caught below and shown
                    // as a model error on the same form.
                    if (!existingValueId.HasValue && string.IsNullOrEmpty(newValueName))
                    {
                        throw new Exception("You must specify an existing value or a new value.");
                    }

                    // A new value name wins when both inputs are given. For example,
                    // existingValueId 5 together with a non-empty name goes down the new-value
                    // path and 5 is ignored.
                    if (!string.IsNullOrEmpty(newValueName))
                    {
                        // The service gets the person, the attribute and the name, and creates the
                        // value and the link from them.
                        _personService.PersonCustomAttributeValue.Add(assetId, customAttributeId, newValueName);
                    }
                    else
                    {
                        // Otherwise existingValueId is known to have a value, because of the check
                        // above, so .Value cannot throw here.
                        _personService.PersonCustomAttributeValue.Add(
                            new PersonCustomAttributeValue()
                            {
                                PersonId = assetId,
                                CustomAttributeValueId = existingValueId.Value
                            });
                    }

                    return RedirectToAction("Edit", new { id = assetId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }

            // Rebuilds the form for the same person and attribute with the errors in ModelState.
            return AddCustomAttributeValue(assetId, customAttributeId);
        }

        public ViewResult UpdateCustomAttributeValue(int assetId, int customAttributeValueId)
        {
            var asset = _personService.Get(assetId);
            var model = _personService.PersonCustomAttributeValue.Get(assetId, customAttributeValueId);
            // As in the add form, existing values are offered only for shared attributes. Values
            // on the person's other links are excluded, and the value being edited stays
            // selectable.
            ViewBag.CustomAttributeValues = model.CustomAttribute.ValuesShared
                ? _personService.CustomAttribute.Value.GetAll(model.CustomAttributeId)
                    .Except(asset.CustomAttributeValues.Where(m => m.CustomAttributeValueId != customAttributeValueId)
                    .Select(m => m.CustomAttributeValue))
                : Enumerable.Empty<CustomAttributeValue>();
            return View("Edit", model);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateCustomAttributeValue(int assetId, int customAttributeId, int? existingValueId,
            string newValueName, int origCustomAttributeValueId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The same rule as when adding: an existing value or a new name must be given.
                    if (!existingValueId.HasValue && string.IsNullOrEmpty(newValueName))
                    {
                        throw new Exception("You must specify an existing value or a new value.");
                    }

                    // An update replaces the link: the new value is linked first, and the original
                    // link is removed below. If the Add throws, the Remove is skipped and the
                    // original link is kept.
                    if (!string.IsNullOrEmpty(newValueName))
                    {
                        _personService.PersonCustomAttributeValue.Add(assetId, customAttributeId, newValueName);
                    }
                    else if (existingValueId.Value != origCustomAttributeValueId)
                    {
                        _personService.PersonCustomAttributeValue.Add(
                            new PersonCustomAttributeValue()
                            {
                                PersonId = assetId,
                                CustomAttributeValueId = existingValueId.Value
                            });
                    }
                    else
                    {
                        // Picking the same existing value changes nothing, so the action redirects
                        // without calling the service. This also keeps the link from being removed
                        // by the step below.
                        return RedirectToAction("Edit", new { id = assetId });
                    }

                    // Reached only after one of the two Add branches succeeded, so the person ends
                    // up with the new value in place of the original.
                    _personService.PersonCustomAttributeValue.Remove(assetId, origCustomAttributeValueId);

                    return RedirectToAction("Edit", new { id = assetId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // The original value ID is passed back, so the form reloads the link as it is stored.
            return UpdateCustomAttributeValue(assetId, origCustomAttributeValueId);
        }

        public ViewResult RemoveCustomAttributeValue(int assetId, int customAttributeValueId)
        {
            // The stored link is shown for confirmation before removal.
            return View("Delete", _personService.PersonCustomAttributeValue.Get(assetId, customAttributeValueId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveCustomAttributeValue(int assetId, int customAttributeValueId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // Only the link between the person and this value is removed through this
                    // call.
                    _personService.PersonCustomAttributeValue.Remove(assetId, customAttributeValueId);
                    return RedirectToAction("Edit", new { id = assetId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            return RemoveCustomAttributeValue(assetId, customAttributeValueId);
        }

        public ViewResult AddFile(int parentId)
        {
            // parentId is the person's ID. The default file record is built under it.
            return View("Create", _personService.File.GetDefault(parentId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddFile(int parentId, HttpPostedFileBase fileUpload)
        {
            try
            {
                // As with training files, both a valid ModelState and a posted file are needed;
                // otherwise the exception below becomes a model error.
                if (ModelState.IsValid && fileUpload != null)
                {
                    var file = _fileUpload.SaveTempFile(fileUpload);
                    // The saved upload is wrapped in a person file record under the person, and
                    // the action then redirects to that person's Edit page.
                    _personService.File.Add(new PersonFile { ParentId = parentId, File = file });
                    return RedirectToAction("Edit", new { id = parentId });
                }
                throw new Exception("Upload failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            return AddFile(parentId);
        }

        public FilePathResult GetFile(int parentId, int fileId)
        {
            var model = _personService.File.Get(parentId, fileId);
            // Serves the stored file from its recorded path, MIME type and name.
            return File(model.File.Path, model.File.MimeType.Name, model.File.Name);
        }

        public ActionResult RemoveFile(int parentId, int fileId)
        {
            return View("Delete", _personService.File.Get(parentId, fileId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveFile(int parentId, int fileId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The file is removed by the person and file ID pair, and the redirect returns
                    // to that person.
                    _personService.File.Remove(parentId, fileId);
                    return RedirectToAction("Edit", new { id = parentId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            return RemoveFile(parentId, fileId);
        }

        public ViewResult AddLink(int parentId)
        {
            // The default link is created under the person ID given as parentId.
            return View("Create", _personService.Link.GetDefault(parentId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddLink(PersonLink model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _personService.Link.Add(model);
                    // The redirect uses the bound ParentId, because the return value of Add is not
                    // read.
                    return RedirectToAction("Edit", new { id = model.ParentId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            return AddLink(model.ParentId);
        }

        public ViewResult UpdateLink(PersonLink model)
        {
            // Only ParentId and LinkId of the bound model are used, and the stored link is loaded
            // for editing.
            return View("Edit", _personService.Link.Get(model.ParentId, model.LinkId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateLink(PersonLink model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // Unlike the other updates, Link.Update receives no separate original key, so
                    // the bound model alone identifies the link.
                    _personService.Link.Update(model);
                    return RedirectToAction("Edit", new { id = model.ParentId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // Rebuilds the edit view from the keys of the bound model, loading the stored link
            // again.
            return UpdateLink(model);
        }

        public ViewResult RemoveLink(int parentId, int linkId)
        {
            // The stored link, looked up by person and link ID, is shown for confirmation.
            return View("Delete", _personService.Link.Get(parentId, linkId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveLink(int parentId, int linkId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _personService.Link.Remove(parentId, linkId);
                    return RedirectToAction("Edit", new { id = parentId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            return RemoveLink(parentId, linkId);
        }

        /// <summary>
        /// Used to handle Ajax request for the remove training dialog.
        /// </summary>
        /// <param name="id">ID of training to retrieve.</param>
        /// <returns>Training as a copy.</returns>
        public JsonResult GetJsonTraining(int id)
        {
            // The training record is returned as the result of Copy(false, true), and AllowGet
            // lets the dialog fetch it with a GET request.
            return Json(_personService.Training.Get(id).Copy(false, true), JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Initializes model data and saves to <see cref="ViewDataDictionary" /> used by editor templates
        /// for Create, Update, and Delete views.
        /// </summary>
        /// <param name="model"><see cref="ModelEntity{TAsset}" /> instance to initialize model data for.</param>
        protected override void InitEditorTemplateData(Person model)
        {
            // The base data is filled first; the person-specific ViewBag entries are added to it
            // here.
            base.InitEditorTemplateData(model);

            // Contact choices are always supplied, whether or not JavaScript is enabled.
            ViewBag.Contacts = _personService.Contact.Contact.GetAll();
            // With JavaScript the editor gets the full phone type and training lists. Without it
            // only the person ID is supplied, and no phone type or training list is set here.
            if (IsJavaScriptEnabled)
            {
                ViewBag.PhoneTypes = _personService.Contact.Contact.GetPhoneTypes();
                ViewBag.Training = _personService.Training.GetAll();
            }
            else ViewBag.PersonId = model.Id;
        }

        protected override void InitBulkUpdateTemplateData()
        {
            base.InitBulkUpdateTemplateData();

            // The bulk update template gets the contact list in addition to the base data.
            ViewBag.Contacts = _personService.Contact.Contact.GetAll();
        }

        /// <summary>
        /// Allows the model to define what data is returned for the JSON request for a position definition.
        /// </summary>
        /// <returns>An anonymous object with the desired properties.</returns>
        protected override object GetJsonDefinition(DefinitionPosition def)
        {
            // Tier is sent as its string form, and the other properties keep the names and values
            // of the definition properties they come from.
            return new
            {
                Tier = def.Tier.ToString(),
                def.FemaId,
                def.CategoryName,
                def.CoreCapabilityPrimaryName,
                def.CoreCapabilitySecondaryName
            };
        }

        /// <summary>
        /// Pre-processes model validation error messages.
        /// </summary>
        /// <param name="model">The asset instance being processed.</param>
        /// <param name="isUnified">True if unified, otherwise false.</param>
        protected override void PreProcessValidation(Person model, bool isUnified)
        {
            // The base filtering runs first, and this override then clears person-specific keys.
            base.PreProcessValidation(model, isUnified);

            // Nothing is cleared when the model state is already valid.
            if (!ModelState.IsValid)
            {
                // Errors on the contact's name are dropped in both the unified and the non-unified
                // case.
                ClearValidationError("Contact.Name");
                // Only in the unified case are errors on IDs and nested collection fields cleared.
                if (isUnified)
                {
                    ClearValidationError("ContactId");
                    ClearValidationError("Contact.Id");
                    // The null-conditional check skips the loop when no contact or no phone list
                    // was posted.
                    if (model.Contact?.Phones != null)
                    {
                        // Keys are built by index, in the form the model binder uses for lists.
                        // With two phones the keys are Contact.Phones[0].Phone and
                        // Contact.Phones[1].Phone.
                        for (int i = 0; i < model.Contact.Phones.Count; i++)
                        {
                            ClearValidationError($"Contact.Phones[{i}].Phone");
                        }
                    }
                    ClearValidationError("SupervisorId");
                    ClearValidationError("Supervisor.Id");
                    if (model.Supervisor?.Phones != null)
                    {
                        for (int i = 0; i < model.Supervisor.Phones.Count; i++)
                        {
                            ClearValidationError($"Supervisor.Phones[{i}].Phone");
                        }
                    }
                    // Each collection is checked for null, because a list missing from the post is
                    // not bound and has no keys to clear.
                    if (model.Training != null)
                    {
                        for (int i = 0; i < model.Training.Count; i++)
                        {
                            ClearValidationError($"Training[{i}].Id");
                            ClearValidationError($"Training[{i}].TrainingId");
                        }
                    }
                    if (model.Contracts != null)
                    {
                        for (int i = 0; i < model.Contracts.Count; i++)
                        {
                            ClearValidationError($"Contracts[{i}].ContractId");
                        }
                    }
                    if (model.Text != null)
                    {
                        for (int i = 0; i < model.Text.Count; i++)
                        {
                            ClearValidationError($"Text[{i}].Text");
                        }
                    }
                    if (model.CustomAttributeValues != null)
                    {
                        for (int i = 0; i < model.CustomAttributeValues.Count; i++)
                        {
                            ClearValidationError($"CustomAttributeValues[{i}].CustomAttributeValueId");
                            ClearValidationError($"CustomAttributeValues[{i}].CustomAttributeValue.Id");
                        }
                    }
                    if (model.Links != null)
                    {
                        for (int i = 0; i < model.Links.Count; i++)
                        {
                            ClearValidationError($"Links[{i}].Link.Id");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves any supported files to collection of file uploads.
        /// </summary>
        /// <param name="model">Data model.</param>
        /// <param name="imageUpload">Image file upload, if any.</param>
        /// <param name="fileUploads">File uploads, if any.</param>
        protected override void AddFiles(Person model, HttpPostedFileBase imageUpload, ICollection<HttpPostedFileBase> fileUploads)
        {
            // The base handles the image and the general uploads first. The loop below handles the
            // upload fields that are nested inside position and training entries.
            base.AddFiles(model, imageUpload, fileUploads);

            // For our custom fields, we need to attempt to get any file uploads saved.
            foreach (string file in Request.Files)
            {
                // Look for upload file for position.
                Match match = Regex.Match(file, @"^Positions\[(\d+)\]\.FileUpload$");
                // A key like Positions[2].FileUpload matches, and group 1 holds 2, which selects
                // model.Positions[2].
                if (match.Success)
                {
                    var fuFile = Request.Files[file];
                    // File inputs left empty still post an entry with zero length, and those
                    // entries are skipped.
                    if (fuFile.ContentLength > 0)
                    {
                        var imageFile = _fileUpload.SaveTempFile(fuFile);
                        var n = int.Parse(match.Groups[1].Value);
                        model.Positions[n].File = imageFile;
                        // A key that matched the position pattern cannot match the training
                        // pattern, so the rest of the loop body is skipped.
                        continue;
                    }
                }

                // Look for upload file for training.
                match = Regex.Match(file, @"^Training\[(\d+)\]\.FileUploads\[\d+\]$");
                // A key like Training[0].FileUploads[3] matches. Only the first index is captured
                // and picks the training entry, and the inner index 3 is ignored.
                if (match.Success)
                {
                    var fuFile = Request.Files[file];
                    if (fuFile.ContentLength > 0)
                    {
                        var f1 = _fileUpload.SaveTempFile(Request.Files[file]);
                        var n = int.Parse(match.Groups[1].Value);
                        // The saved file is attached to the bound training entry through the
                        // person service, instead of being set on a model property as the position
                        // file is.
                        _personService.AddFile(model.Training[n], f1);
                    }
                }
            }
        }
    }
}

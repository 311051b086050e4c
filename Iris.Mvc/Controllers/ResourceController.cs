using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Miroro.Common.Core;
using Miroro.Common.Core.Model;
using Miroro.Common.Mvc;
using Miroro.Common.Mvc.Utility;
using Belrelin.Core.Model;
using Resource = Iris.Core.Model.Resource;
using Belrelin.Core.Model.Resource;

namespace Iris.Mvc.Controllers
{
    /// <summary>
    /// Controller for managing resource assets.
    /// </summary>
    [Authorize]
    public class ResourceController : AssetController<Resource, DefinitionResource, ResourceQuery, InstanceResourceHeader, ResourceBulkUpdateTemplate>
    {
        #region Private Data Members

        private readonly IResourceService _resourceService;

        #endregion

        #region Constructors

        /// <summary>
        /// Primary constructor.
        /// </summary>
        /// <param name="resourceService">The resource asset service this controller will use.</param>
        /// <param name="fileUpload">The file upload utility used by this controller to handle file uploads.</param>
        public ResourceController(IResourceService resourceService, IFileUploadUtility fileUpload) : base(resourceService, fileUpload)
        {
            // The same instance is handed to the base constructor. This typed field gives access
            // to the resource-specific members.
            _resourceService = resourceService;
        }

        #endregion

        #region Certification Management

        /// <summary>
        /// Adds a resource certification for a particular resource to the database.
        /// </summary>
        /// <param name="id">The resource ID.</param>
        /// <returns>Returns the add/edit resource certification screen.</returns>
        public ViewResult AddCertification(int id)
        {
            Resource parent = _resourceService.Get(id);
            // Certifications already attached to the resource are left out of the selectable list.
            ViewBag.Certifications = _resourceService.Certification.GetAll().Except(parent.Certifications.Select(m => m.Certification));
            return View("Create", _resourceService.ResourceCertification.GetDefault(id));
        }

        /// <summary>
        /// Adds a resource certification for a particular resource to the database.
        /// </summary>
        /// <returns>Returns the add resource certification screen.</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddCertification(ResourceCertification model, FormCollection collection)
        {
            // Pattern shared by the POST actions. UnauthorizedException is rethrown so
            // authorization failures leave the action instead of becoming a form message. Any
            // other exception becomes a model-level error and the GET action is called again.
            try
            {
                if (ModelState.IsValid)
                {
                    // Add returns the stored entity, and its ResourceId drives the redirect back
                    // to the resource's edit screen.
                    model = _resourceService.ResourceCertification.Add(model);
                    return RedirectToAction("Edit", new { id = model.ResourceId });
                }
                // Reached only when binding or validation failed; this adds a model-level message
                // next to any field errors.
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex) { ModelState.AddModelError(string.Empty, ex.Message); }
            // Calling the GET action rebuilds the ViewBag lists and the view. ModelState, holding
            // the errors and posted values, stays on the controller. MVC's HTML helpers prefer
            // ModelState values, so the user's input reappears over the fresh default model.
            return AddCertification(model.ResourceId);
        }

        /// <summary>
        /// Removes a resource certification for a particular resource from the database.
        /// </summary>
        /// <param name="id">The unique ID of the resource certification to remove.</param>
        /// <returns>Returns the remove resource certification screen.</returns>
        public ViewResult RemoveCertification(int id)
        {
            return View("Delete", _resourceService.ResourceCertification.Get(id));
        }

        /// <summary>
        /// Removes a resource certification for a particular resource from the database.
        /// </summary>
        /// <param name="id">The unique ID of the resource certification to remove.</param>
        /// <param name="collection">The form collection.</param>
        /// <returns>Returns the remove resource certification screen.</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveCertification(int id, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    ResourceCertification model = _resourceService.ResourceCertification.Remove(id);
                    // Remove returns the removed record; its ResourceId is the only source here
                    // for the parent to redirect to.
                    return RedirectToAction("Edit", new { id = model.ResourceId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex) { ModelState.AddModelError(string.Empty, ex.Message); }
            // On failure the confirmation screen is shown again by reloading the certification by
            // its ID.
            return RemoveCertification(id);
        }

        #endregion

        #region Contact Management

        /// <summary>
        /// Adds a resource contact for a particular resource to the database.
        /// </summary>
        /// <param name="id">The resource ID.</param>
        /// <returns>Returns the add resource contact screen.</returns>
        public ViewResult AddContact(int id)
        {
            Resource parent = _resourceService.Get(id);
            // Types already used by this resource's contacts are removed, so the list offers only
            // types still free on it.
            ViewBag.ContactTypes = _resourceService.Contact.GetTypes().Except(parent.Contacts.Select(m => m.Type));
            ViewBag.Contacts = _resourceService.Contact.Contact.GetAll();
            return View("Create", _resourceService.ResourceContact.GetDefault(id));
        }

        /// <summary>
        /// Adds a resource contact for a particular resource to the database.
        /// </summary>
        /// <returns>Returns the add resource contact screen.</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddContact(ResourceContact model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    model = _resourceService.ResourceContact.Add(model);
                    return RedirectToAction("Edit", new { id = model.ResourceId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex) { ModelState.AddModelError(string.Empty, ex.Message); }
            return AddContact(model.ResourceId);
        }

        /// <summary>
        /// Shows the update resource contact screen for a particular resource from the asset service.
        /// </summary>
        /// <param name="model">The model of the entity to update.</param>
        /// <returns>Returns the update resource contact screen.</returns>
        public ViewResult UpdateContact(ResourceContact model)
        {
            Resource parent = _resourceService.Get(model.ResourceId);
            // Types used by the resource's other contacts are excluded, but the type of the
            // contact being edited stays so the current selection still shows. Except also removes
            // duplicates and compares with the element type's default equality.
            ViewBag.ContactTypes = _resourceService.Contact.GetTypes().Except(parent.Contacts.Where(m => m.TypeId != model.TypeId).Select(m => m.Type));
            ViewBag.Contacts = _resourceService.Contact.Contact.GetAll();
            return View("Edit", _resourceService.ResourceContact.Get(model.ResourceId, model.TypeId));
        }

        /// <summary>
        /// Updates a resource contact for a particular resource from the asset service.
        /// </summary>
        /// <param name="model">The model of the entity to update.</param>
        /// <param name="origTypeId">The original contact type to use when identifying the resource contact for update.</param>
        /// <param name="collection">The form collection.</param>
        /// <returns>Returns the update resource contact screen.</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateContact(ResourceContact model, int origTypeId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The record is located by resource and origTypeId, which lets the posted
                    // TypeId differ from the stored one.
                    model = _resourceService.ResourceContact.Update(model, model.ResourceId, origTypeId);
                    return RedirectToAction("Edit", new { id = model.ResourceId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex) { ModelState.AddModelError(string.Empty, ex.Message); }
            // The posted TypeId may be the new, not yet stored type. Restoring the original key
            // lets the GET action reload the stored contact for redisplay.
            model.TypeId = origTypeId;
            return UpdateContact(model);
        }

        /// <summary>
        /// Removes a resource contact for a particular resource from the database.
        /// </summary>
        /// <param name="model">The model of the entity to remove.</param>
        /// <returns>Returns the remove resource contact screen.</returns>
        public ViewResult RemoveContact(ResourceContact model)
        {
            // A contact is identified by resource and type, so only those two posted fields matter
            // here.
            return View("Delete", _resourceService.ResourceContact.Get(model.ResourceId, model.TypeId));
        }

        /// <summary>
        /// Removes a resource contact for a particular resource from the database.
        /// </summary>
        /// <param name="model">The model of the entity to remove.</param>
        /// <param name="collection">The form collection.</param>
        /// <returns>Returns the remove resource contact screen.</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveContact(ResourceContact model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The returned model replaces the posted one, and its ResourceId is used for
                    // the redirect.
                    model = _resourceService.ResourceContact.Remove(model);
                    return RedirectToAction("Edit", new { id = model.ResourceId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex) { ModelState.AddModelError(string.Empty, ex.Message); }
            return RemoveContact(model);
        }

        /// <summary>
        /// Adds a resource contact group for a particular resource to the database.
        /// </summary>
        /// <param name="id">The resource ID.</param>
        /// <returns>Returns the add resource contact group screen.</returns>
        public ViewResult AddContactGroup(int id)
        {
            Resource parent = _resourceService.Get(id);
            // Types already held by this resource's contact groups are removed; when every type is
            // used the list is empty.
            ViewBag.ContactTypes = _resourceService.Contact.GetTypes().Except(parent.ContactGroups.Select(m => m.Type));
            ViewBag.ContactGroups = _resourceService.Contact.Group.GetAll();
            return View("Create", _resourceService.ResourceContactGroup.GetDefault(id));
        }

        /// <summary>
        /// Adds a resource contact group for a particular resource to the database.
        /// </summary>
        /// <returns>Returns the add resource contact group screen.</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddContactGroup(ResourceContactGroup model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    model = _resourceService.ResourceContactGroup.Add(model);
                    return RedirectToAction("Edit", new { id = model.ResourceId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex) { ModelState.AddModelError(string.Empty, ex.Message); }
            return AddContactGroup(model.ResourceId);
        }

        /// <summary>
        /// Shows the update resource contact group screen for a particular resource from the asset service.
        /// </summary>
        /// <param name="model">The model of the entity to update.</param>
        /// <returns>Returns the update resource contact group screen.</returns>
        public ViewResult UpdateContactGroup(ResourceContactGroup model)
        {
            Resource parent = _resourceService.Get(model.ResourceId);
            // Types taken by other groups are excluded, while the type of the group being edited
            // stays selectable.
            ViewBag.ContactTypes = _resourceService.Contact.GetTypes().Except(parent.ContactGroups.Where(m => m.TypeId != model.TypeId).Select(m => m.Type));
            ViewBag.ContactGroups = _resourceService.Contact.Group.GetAll();
            return View("Edit", _resourceService.ResourceContactGroup.Get(model.ResourceId, model.TypeId));
        }

        /// <summary>
        /// Updates a resource contact group for a particular resource from the asset service.
        /// </summary>
        /// <param name="model">The model of the entity to update.</param>
        /// <param name="origTypeId">The original contact type to use when identifying the resource contact group for update.</param>
        /// <param name="collection">The form collection.</param>
        /// <returns>Returns the update resource contact group screen.</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateContactGroup(ResourceContactGroup model, int origTypeId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The group is located by resource and origTypeId, so the posted TypeId may
                    // name a different type.
                    model = _resourceService.ResourceContactGroup.Update(model, model.ResourceId, origTypeId);
                    return RedirectToAction("Edit", new { id = model.ResourceId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex) { ModelState.AddModelError(string.Empty, ex.Message); }
            // As for contacts, the original type is restored so the GET action finds the group
            // record that still exists under that key.
            model.TypeId = origTypeId;
            return UpdateContactGroup(model);
        }

        /// <summary>
        /// Removes a resource contact group for a particular resource from the database.
        /// </summary>
        /// <param name="model">The model of the entity to remove.</param>
        /// <returns>Returns the remove resource contact group screen.</returns>
        public ViewResult RemoveContactGroup(ResourceContactGroup model)
        {
            return View("Delete", _resourceService.ResourceContactGroup.Get(model.ResourceId, model.TypeId));
        }

        /// <summary>
        /// Removes a resource contact group for a particular resource from the database.
        /// </summary>
        /// <param name="model">The model of the entity to remove.</param>
        /// <param name="collection">The form collection.</param>
        /// <returns>Returns the remove resource contact group screen.</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveContactGroup(ResourceContactGroup model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    model = _resourceService.ResourceContactGroup.Remove(model);
                    return RedirectToAction("Edit", new { id = model.ResourceId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex) { ModelState.AddModelError(string.Empty, ex.Message); }
            return RemoveContactGroup(model);
        }

        #endregion

        #region Contract Management

        /// <summary>
        /// Adds a resource contract for a particular resource to the database.
        /// </summary>
        /// <param name="id">The resource ID.</param>
        /// <returns>Returns the add resource contract screen.</returns>
        public ViewResult AddContract(int id)
        {
            // Contracts already attached to the resource are removed, so the same contract cannot
            // be offered twice.
            Resource parent = _resourceService.Get(id);
            ViewBag.Contracts = _resourceService.Contract.GetAll().Except(parent.Contracts.Select(m => m.Contract));
            return View("Create", _resourceService.ResourceContract.GetDefault(id));
        }

        /// <summary>
        /// Adds a resource contract for a particular resource to the database.
        /// </summary>
        /// <returns>Returns the add resource contract screen.</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddContract(ResourceContract model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    model = _resourceService.ResourceContract.Add(model);
                    return RedirectToAction("Edit", new { id = model.ResourceId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex) { ModelState.AddModelError(string.Empty, ex.Message); }
            return AddContract(model.ResourceId);
        }

        /// <summary>
        /// Removes a resource contract for a particular resource from the database.
        /// </summary>
        /// <param name="model">The model of the entity to remove.</param>
        /// <returns>Returns the remove resource contract screen.</returns>
        public ViewResult RemoveContract(ResourceContract model)
        {
            // A contract link is identified by resource and contract IDs.
            return View("Delete", _resourceService.ResourceContract.Get(model.ResourceId, model.ContractId));
        }

        /// <summary>
        /// Removes a resource contract for a particular resource from the database.
        /// </summary>
        /// <param name="model">The model of the entity to remove.</param>
        /// <param name="collection">The form collection.</param>
        /// <returns>Returns the remove resource contract screen.</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveContract(ResourceContract model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    model = _resourceService.ResourceContract.Remove(model);
                    return RedirectToAction("Edit", new { id = model.ResourceId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex) { ModelState.AddModelError(string.Empty, ex.Message); }
            return RemoveContract(model);
        }

        #endregion

        #region Text Management

        /// <summary>
        /// Adds resource text for a particular resource to the database.
        /// </summary>
        /// <param name="id">The resource ID.</param>
        /// <returns>Returns the add resource text screen.</returns>
        public ViewResult AddText(int id)
        {
            Resource parent = _resourceService.Get(id);
            // Enum.GetValues lists every declared ResourceTextType. Types already present on the
            // resource are removed, leaving those still free, and an empty list once all are used.
            ViewBag.TextTypes = ((ResourceTextType[])Enum.GetValues(typeof(ResourceTextType))).Except(parent.Text.Select(m => m.Type));
            return View("Create", _resourceService.ResourceText.GetDefault(id));
        }

        /// <summary>
        /// Adds resource text for a particular resource to the database.
        /// </summary>
        /// <returns>Returns the add resource text screen.</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddText(ResourceText model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    model = _resourceService.ResourceText.Add(model);
                    return RedirectToAction("Edit", new { id = model.ResourceId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex) { ModelState.AddModelError(string.Empty, ex.Message); }
            return AddText(model.ResourceId);
        }

        /// <summary>
        /// Shows the update resource text screen for a particular resource from the asset service.
        /// </summary>
        /// <param name="resourceId">The resource ID.</param>
        /// <param name="type">The text type.</param>
        /// <returns>Returns the update resource text screen.</returns>
        public ViewResult UpdateText(int resourceId, ResourceTextType type)
        {
            Resource parent = _resourceService.Get(resourceId);
            // Enum values compare by value, so only the types of the resource's other texts are
            // dropped and the edited text's own type remains.
            ViewBag.TextTypes = ((ResourceTextType[])Enum.GetValues(typeof(ResourceTextType))).Except(parent.Text.Where(m => m.Type != type).Select(m => m.Type));
            return View("Edit", _resourceService.ResourceText.Get(resourceId, type));
        }

        /// <summary>
        /// Updates resource text for a particular resource from the asset service.
        /// </summary>
        /// <param name="model">The model of the entity to update.</param>
        /// <param name="origType">The original text type to use when identifying the resource text for update.</param>
        /// <param name="collection">The form collection.</param>
        /// <returns>Returns the update resource text screen.</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateText(ResourceText model, ResourceTextType origType, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The text is located by resource and origType, so the posted Type may differ
                    // from the stored one.
                    model = _resourceService.ResourceText.Update(model, model.ResourceId, origType);
                    return RedirectToAction("Edit", new { id = model.ResourceId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex) { ModelState.AddModelError(string.Empty, ex.Message); }
            return UpdateText(model.ResourceId, model.Type);
        }

        /// <summary>
        /// Removes resource text for a particular resource from the database.
        /// </summary>
        /// <param name="resourceId">The resource ID.</param>
        /// <param name="type">The text type.</param>
        /// <returns>Returns the remove resource text screen.</returns>
        public ViewResult RemoveText(int resourceId, ResourceTextType type)
        {
            return View("Delete", _resourceService.ResourceText.Get(resourceId, type));
        }

        /// <summary>
        /// Removes resource text for a particular resource from the database.
        /// </summary>
        /// <param name="resourceId">The resource ID.</param>
        /// <param name="type">The text type.</param>
        /// <param name="collection">The form collection.</param>
        /// <returns>Returns the remove resource text screen.</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveText(int resourceId, ResourceTextType type, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The removed text is returned so its ResourceId can drive the redirect.
                    ResourceText model = _resourceService.ResourceText.Remove(resourceId, type);
                    return RedirectToAction("Edit", new { id = model.ResourceId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex) { ModelState.AddModelError(string.Empty, ex.Message); }
            return RemoveText(resourceId, type);
        }

        #endregion

        #region Custom Attribute Management

        /// <summary>
        /// Begins adding a custom attribute value for a particular resource to the database.
        /// </summary>
        /// <param name="resourceId">The resource ID.</param>
        /// <returns>Returns the add resource custom attribute screen.</returns>
        public ViewResult AddCustomAttribute(int resourceId)
        {
            IEnumerable<CustomAttribute> attributes = _resourceService.CustomAttribute.GetAll();
            ViewBag.CustomAttributes = attributes;
            // With no attributes defined, an error is added but the screen is still rendered, with
            // an empty list.
            if (!attributes.Any())
                ModelState.AddModelError(string.Empty, "There are no custom attributes defined.");
            return View("Asset/AddCustomAttribute", _resourceService.Get(resourceId));
        }

        /// <summary>
        /// Shows the add resource custom attribute value for a particular resource to the database.
        /// </summary>
        /// <param name="resourceId">The resource ID.</param>
        /// <param name="customAttributeId">The resource custom attribute ID.</param>
        /// <returns>Returns the add resource custom attribute value screen.</returns>
        public ViewResult AddCustomAttributeValue(int resourceId, int customAttributeId)
        {
            Resource parent = _resourceService.Get(resourceId);
            CustomAttribute customAttribute = _resourceService.CustomAttribute.Get(customAttributeId);
            ResourceCustomAttributeValue model = _resourceService.ResourceCustomAttributeValue.GetDefault(resourceId);
            // The default model is pointed at the chosen attribute, both by ID and by object, so
            // the create screen knows which attribute the value belongs to.
            model.CustomAttributeValue.ParentId = customAttribute.Id;
            model.CustomAttributeValue.Parent = customAttribute;
            // Existing values are offered only when the attribute shares values across resources.
            // Otherwise the list is empty and a new name must be entered. Values already on the
            // resource are left out.
            ViewBag.CustomAttributeValues = customAttribute.ValuesShared ? _resourceService.CustomAttribute.Value.GetAll(customAttributeId).Except(parent.CustomAttributeValues.Select(m => m.CustomAttributeValue)) : Enumerable.Empty<CustomAttributeValue>();
            return View("Create", model);
        }

        /// <summary>
        /// Adds resource custom attribute value for a particular resource to the database.
        /// </summary>
        /// <param name="resourceId">The resource ID.</param>
        /// <param name="customAttributeId">The resource custom attribute ID.</param>
        /// <param name="existingValueId">Optional; the resource custom attribute value ID.</param>
        /// <param name="newValueName">Optional; the name of the resource custom attribute value.</param>
        /// <param name="collection">The form collection.</param>
        /// <returns>Returns the add resource custom attribute value screen.</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddCustomAttributeValue(int resourceId, int customAttributeId, int? existingValueId, string newValueName, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // Same rule as on update: with no existing ID and an empty name, the thrown
                    // Exception turns into a model-level error and the create screen is shown
                    // again.
                    if (!existingValueId.HasValue && String.IsNullOrEmpty(newValueName))
                        throw new Exception("You must specify an existing value or a new value.");

                    // A non-empty new name takes precedence; existingValueId is read only when no
                    // name was posted, so .Value below cannot be reached with a null.
                    if (!String.IsNullOrEmpty(newValueName))
                    {
                        _resourceService.ResourceCustomAttributeValue.Add(resourceId, customAttributeId, newValueName);
                    }
                    else
                    {
                        _resourceService.ResourceCustomAttributeValue.Add(new ResourceCustomAttributeValue()
                        {
                            ResourceId = resourceId,
                            CustomAttributeValueId = existingValueId.Value
                        });
                    }
                    return RedirectToAction("Edit", new { id = resourceId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex) { ModelState.AddModelError(string.Empty, ex.Message); }
            return AddCustomAttributeValue(resourceId, customAttributeId);
        }

        /// <summary>
        /// Shows the update resource custom attribute value screen for a particular resource from the asset service.
        /// </summary>
        /// <param name="resourceId">The resource ID.</param>
        /// <param name="customAttributeValueId">The resource custom attribute value ID.</param>
        /// <returns>Returns the update resource custom attribute value screen.</returns>
        public ViewResult UpdateCustomAttributeValue(int resourceId, int customAttributeValueId)
        {
            Resource parent = _resourceService.Get(resourceId);
            ResourceCustomAttributeValue model = _resourceService.ResourceCustomAttributeValue.Get(resourceId, customAttributeValueId);
            // As on create, but the value being edited is kept in the list so the current
            // selection is still present.
            ViewBag.CustomAttributeValues = model.CustomAttribute.ValuesShared ? _resourceService.CustomAttribute.Value.GetAll(model.CustomAttributeId).Except(parent.CustomAttributeValues.Where(m => m.CustomAttributeValueId != customAttributeValueId).Select(m => m.CustomAttributeValue)) : Enumerable.Empty<CustomAttributeValue>();
            return View("Edit", model);
        }

        /// <summary>
        /// Updates resource custom attribute value for a particular resource from the asset service.
        /// </summary>
        /// <param name="resourceId">The resource ID.</param>
        /// <param name="customAttributeId">The resource custom attribute ID.</param>
        /// <param name="existingValueId">Optional; the resource custom attribute value ID.</param>
        /// <param name="newValueName">Optional; the name of the resource custom attribute value.</param>
        /// <param name="origCustomAttributeValueId">The original resource custom attribute value ID.</param>
        /// <param name="collection">The form collection.</param>
        /// <returns>Returns the update resource custom attribute value screen.</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateCustomAttributeValue(int resourceId, int customAttributeId, int? existingValueId, string newValueName, int origCustomAttributeValueId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // Either an existing value ID or a new name is required. The plain Exception
                    // thrown here is caught below and shown as a model-level error, like any other
                    // failure.
                    if (!existingValueId.HasValue && String.IsNullOrEmpty(newValueName))
                        throw new Exception("You must specify an existing value or a new value.");

                    // add new value
                    if (!String.IsNullOrEmpty(newValueName))
                    {
                        // A non-empty new name wins over existingValueId even when both are
                        // posted. The value is created under customAttributeId and linked to the
                        // resource in one call.
                        _resourceService.ResourceCustomAttributeValue.Add(resourceId, customAttributeId, newValueName);
                    }
                    else if (existingValueId.Value != origCustomAttributeValueId)
                    {
                        // The new link is added before the old one is removed. If the add throws,
                        // the original value is still attached and the error is shown on the edit
                        // screen.
                        _resourceService.ResourceCustomAttributeValue.Add(new ResourceCustomAttributeValue()
                        {
                            ResourceId = resourceId,
                            CustomAttributeValueId = existingValueId.Value
                        });
                    }
                    else
                    {
                        // Re-selecting the current value changes nothing, so the method returns
                        // before the removal step. Falling through would delete the very link the
                        // user kept.
                        return RedirectToAction("Edit", new { id = resourceId });
                    }

                    // remove old value
                    _resourceService.ResourceCustomAttributeValue.Remove(resourceId, origCustomAttributeValueId);
                    return RedirectToAction("Edit", new { id = resourceId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex) { ModelState.AddModelError(string.Empty, ex.Message); }
            // The edit screen is rebuilt from the original value ID, because the record under the
            // newly chosen ID may not be linked when the update failed.
            return UpdateCustomAttributeValue(resourceId, origCustomAttributeValueId);
        }

        /// <summary>
        /// Removes a resource custom attribute value for a particular resource from the asset service.
        /// </summary>
        /// <param name="resourceId">The resource ID.</param>
        /// <param name="customAttributeValueId">The resource custom attribute value ID.</param>
        /// <returns>Returns the remove resource custom attribute value screen.</returns>
        public ViewResult RemoveCustomAttributeValue(int resourceId, int customAttributeValueId)
        {
            return View("Delete", _resourceService.ResourceCustomAttributeValue.Get(resourceId, customAttributeValueId));
        }

        /// <summary>
        /// Removes a resource custom attribute value for a particular resource from the asset service.
        /// </summary>
        /// <param name="resourceId">The resource ID.</param>
        /// <param name="customAttributeValueId">The resource custom attribute value ID.</param>
        /// <param name="collection">The form collection.</param>
        /// <returns>Returns the remove resource custom attribute value screen.</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveCustomAttributeValue(int resourceId, int customAttributeValueId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _resourceService.ResourceCustomAttributeValue.Remove(resourceId, customAttributeValueId);
                    return RedirectToAction("Edit", new { id = resourceId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex) { ModelState.AddModelError(string.Empty, ex.Message); }
            return RemoveCustomAttributeValue(resourceId, customAttributeValueId);
        }

        #endregion

        #region File Management

        /// <summary>
        /// Adds a resource file for a particular resource to the database.
        /// </summary>
        /// <param name="parentId">The resource ID.</param>
        /// <returns>Returns the add resource file screen.</returns>
        public ViewResult AddFile(int parentId)
        {
            return View("Create", _resourceService.File.GetDefault(parentId));
        }

        /// <summary>
        /// Adds a resource file for a particular resource to the database.
        /// </summary>
        /// <param name="parentId">The resource ID.</param>
        /// <param name="fileUpload">The HTTP posted file of the file to upload.</param>
        /// <returns>Returns the add resource file screen.</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddFile(int parentId, HttpPostedFileBase fileUpload)
        {
            try
            {
                // A missing upload and an invalid model state both end in the same "Upload failed"
                // message through the throw below.
                if (ModelState.IsValid && fileUpload != null)
                {
                    // The upload is first written as a temp file; the returned File entity is what
                    // gets attached to the resource.
                    File file = _fileUpload.SaveTempFile(fileUpload);
                    _resourceService.File.Add(new ResourceFile { ParentId = parentId, File = file });
                    return RedirectToAction("Edit", new { id = parentId });
                }
                throw new Exception("Upload failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex) { ModelState.AddModelError(string.Empty, ex.Message); }
            // The create screen is rebuilt for the same parent so the user can retry the upload.
            return AddFile(parentId);
        }

        /// <summary>
        /// Gets the file.
        /// </summary>
        /// <param name="parentId">The resource ID.</param>
        /// <param name="fileId">The file ID.</param>
        /// <returns>Returns the original uploaded file.</returns>
        public FilePathResult GetFile(int parentId, int fileId)
        {
            ResourceFile model = _resourceService.File.Get(parentId, fileId);
            // A FilePathResult with a download name makes MVC send the file as an attachment named
            // model.File.Name, with the stored MIME type.
            return File(model.File.Path, model.File.MimeType.Name, model.File.Name);
        }

        /// <summary>
        /// Removes a resource file for a particular resource from the database.
        /// </summary>
        /// <param name="parentId">The resource ID.</param>
        /// <param name="fileId">The resource file ID.</param>
        /// <returns>Returns the remove resource file screen.</returns>
        public ActionResult RemoveFile(int parentId, int fileId)
        {
            return View("Delete", _resourceService.File.Get(parentId, fileId));
        }

        /// <summary>
        /// Removes a resource file for a particular resource from the database.
        /// </summary>
        /// <param name="parentId">The resource ID.</param>
        /// <param name="fileId">The resource file ID.</param>
        /// <param name="collection">The form collection.</param>
        /// <returns>Returns the remove resource file screen.</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveFile(int parentId, int fileId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _resourceService.File.Remove(parentId, fileId);
                    return RedirectToAction("Edit", new { id = parentId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex) { ModelState.AddModelError(string.Empty, ex.Message); }
            return RemoveFile(parentId, fileId);
        }

        #endregion

        #region Link Management

        /// <summary>
        /// Adds a resource link for a particular resource to the database.
        /// </summary>
        /// <param name="parentId">The resource ID.</param>
        /// <returns>Returns the add resource link screen.</returns>
        public ViewResult AddLink(int parentId)
        {
            return View("Create", _resourceService.Link.GetDefault(parentId));
        }

        /// <summary>
        /// Adds a resource link for a particular resource to the database.
        /// </summary>
        /// <returns>Returns the add resource link screen.</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddLink(ResourceLink model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _resourceService.Link.Add(model);
                    return RedirectToAction("Edit", new { id = model.ParentId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex) { ModelState.AddModelError(string.Empty, ex.Message); }
            return AddLink(model.ParentId);
        }

        /// <summary>
        /// Shows the update resource link screen for a particular resource from the asset service.
        /// </summary>
        /// <param name="model">The model of the entity to update.</param>
        /// <returns>Returns the update resource link screen.</returns>
        public ViewResult UpdateLink(ResourceLink model)
        {
            // Only ParentId and LinkId are read. The same action redisplays the screen after a
            // failed update, with posted values coming back through ModelState.
            return View("Edit", _resourceService.Link.Get(model.ParentId, model.LinkId));
        }

        /// <summary>
        /// Updates a resource link for a particular resource from the asset service.
        /// </summary>
        /// <returns>Returns the update resource link screen.</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateLink(ResourceLink model, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _resourceService.Link.Update(model);
                    return RedirectToAction("Edit", new { id = model.ParentId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex) { ModelState.AddModelError(string.Empty, ex.Message); }
            // The link is reloaded by its key. Posted fields show again only through ModelState,
            // not through the reloaded model.
            return UpdateLink(model);
        }

        /// <summary>
        /// Removes a resource link for a particular resource from the database.
        /// </summary>
        /// <param name="parentId">The resource ID.</param>
        /// <param name="linkId">The resource link ID.</param>
        /// <returns>Returns the remove resource link screen.</returns>
        public ViewResult RemoveLink(int parentId, int linkId)
        {
            return View("Delete", _resourceService.Link.Get(parentId, linkId));
        }

        /// <summary>
        /// Removes a resource link for a particular resource from the database.
        /// </summary>
        /// <param name="parentId">The resource ID.</param>
        /// <param name="linkId">The resource link ID.</param>
        /// <param name="collection">The form collection.</param>
        /// <returns>Returns the remove resource link screen.</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveLink(int parentId, int linkId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _resourceService.Link.Remove(parentId, linkId);
                    return RedirectToAction("Edit", new { id = parentId });
                }
                ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex) { ModelState.AddModelError(string.Empty, ex.Message); }
            return RemoveLink(parentId, linkId);
        }

        #endregion

        #region JSON Functions

        /// <summary>
        /// Gets the specified asset contact group by its ID with the option to expand on foreign keys.
        /// </summary>
        /// <param name="id">The contact group ID.</param>
        /// <returns>Returns a JSON to get the specified asset contact group by its ID with the option to expand on foreign keys.</returns>
        public JsonResult GetJsonContactGroup(int id)
        {
            // JsonRequestBehavior.AllowGet is required because MVC's Json result rejects GET
            // requests by default, and these actions carry no HttpPost attribute.
            return Json(_assetService.Contact.Group.Get(id).Copy(false, true), JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Gets the specified resource owner by its ID with the option to expand on foreign keys.
        /// </summary>
        /// <param name="id">The owner ID.</param>
        /// <returns>Returns a JSON to get the specified resource owner by its ID with the option to expand on foreign keys.</returns>
        public JsonResult GetJsonOwner(int id)
        {
            return Json(_resourceService.Owner.Get(id).Copy(false, true), JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Gets the specified resource manufacturer by its ID with the option to expand on foreign keys.
        /// </summary>
        /// <param name="id">The manufacturer ID.</param>
        /// <returns>Returns a JSON to get the specified resource manufacturer by its ID with the option to expand on foreign keys.</returns>
        public JsonResult GetJsonManufacturer(int id)
        {
            return Json(_resourceService.Manufacturer.Get(id).Copy(false, true), JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Gets all of the specified resource manufacturer's models by manufacturer Id with the option to expand on foreign keys.
        /// </summary>
        /// <param name="id">The ID of the parent manufacturer.</param>
        /// <returns>Returns all of the specified resource manufacturer's models by manufacturer Id with the option to expand on foreign keys.</returns>
        public JsonResult GetJsonManufacturerModels(int id)
        {
            return Json(GetModelCopies<ManufacturerModel, Manufacturer>(_resourceService.Manufacturer.Model.GetAll(id)), JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Gets the specified resource manufacturer model by its ID with the option to expand on foreign keys.
        /// </summary>
        /// <param name="id">The model ID.</param>
        /// <returns>Returns a JSON to get the specified resource manufacturer model by its ID with the option to expand on foreign keys.</returns>
        public JsonResult GetJsonManufacturerModel(int id)
        {
            return Json(_resourceService.Manufacturer.Model.Get(id).Copy(false, true), JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Gets the specified resource certification by its ID with the option to expand on foreign keys.
        /// </summary>
        /// <param name="id">The certification ID.</param>
        /// <returns>Returns a JSON to get the specified resource certification by its ID with the option to expand on foreign keys.</returns>
        public JsonResult GetJsonCertification(int id)
        {
            return Json(_resourceService.Certification.Get(id).Copy(false, true), JsonRequestBehavior.AllowGet);
        }

        #endregion

        #region UI Processing Functions

        /// <summary>
        /// Initializes and sets instance-less template data for editor templates.
        /// </summary>
        /// <param name="model">The model for which the editor is being displayed.</param>
        protected override void InitEditorTemplateData(Resource model)
        {
            base.InitEditorTemplateData(model);

            ViewBag.Owners = _resourceService.Owner.GetAll();
            ViewBag.Manufacturers = _resourceService.Manufacturer.GetAll();
            // With JavaScript available, dependent lists are narrowed to the current selection:
            // the chosen definition's types and the chosen manufacturer's models. Each is empty
            // when nothing is selected. Contact groups and certifications are loaded only in this
            // branch.
            if (IsJavaScriptEnabled)
            {
                ViewBag.ContactGroups = _resourceService.Contact.Group.GetAll();
                ViewBag.Certifications = _resourceService.Certification.GetAll();
                // Without a definition there are no types to offer, so an empty sequence keeps the
                // view from receiving null.
                ViewBag.DefinitionTypes = model.DefinitionId.HasValue ? _resourceService.Definition.GetTypes(model.DefinitionId.Value) : Enumerable.Empty<DefinitionType>();
                ViewBag.ManufacturerModels = model.ManufacturerId.HasValue ? _resourceService.Manufacturer.Model.GetAll(model.ManufacturerId.Value) : Enumerable.Empty<ManufacturerModel>();
            }
            else
            {
                // Without JavaScript every manufacturer model is supplied, since no
                // selection-based filtering happens on this path.
                ViewBag.ManufacturerModels = _resourceService.Manufacturer.Model.GetAll();
            }
        }

        /// <summary>
        /// Sets extended serch template data for advanced searches based on the provided model, if needed.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="instanceOrgIds">A collection of selected instance and org ID pairs, formed as "{instanceId}|{orgId}" or "local|current".</param>
        /// <param name="pageOffsets">A list of page offsets to request when querying external instances.</param>
        /// <param name="currentQueryHash">The current query identifier.</param>
        /// <param name="isOnlyLocalInstance">Indicates if the instance assets being searched are only for the local instances.</param>
        /// <param name="isOnlyCurrentOrg">Indicates if the instance assets being searched are only for the currently specified org.</param>
        /// <param name="results">Optional existing results to merge with.</param>
        protected override void InitAdvancedSearchTemplateData(ResourceQuery query, IEnumerable<string> instanceOrgIds, IList<string> pageOffsets, int currentQueryHash, bool isOnlyLocalInstance, bool isOnlyCurrentOrg, InstanceAssetQueryResults results)
        {
            base.InitAdvancedSearchTemplateData(query, instanceOrgIds, pageOffsets, currentQueryHash, isOnlyLocalInstance, isOnlyCurrentOrg, results);

            // Kinds are added on top of whatever the base search data already set.
            ViewBag.Kinds = _resourceService.DefinitionResource.GetKinds();
        }

        /// <summary>
        /// Sets extended serch template data for bulk update templates, if needed.
        /// </summary>
        protected override void InitBulkUpdateTemplateData()
        {
            base.InitBulkUpdateTemplateData();

            // Bulk update lists are loaded unfiltered, because no single resource's definition or
            // manufacturer applies.
            ViewBag.Definitions = _assetService.Definition.GetAll(true);
            ViewBag.DefinitionTypes = _assetService.Definition.GetTypes();
            ViewBag.Owners = _resourceService.Owner.GetAll();
            ViewBag.Manufacturers = _resourceService.Manufacturer.GetAll();
            ViewBag.ManufacturerModels = _resourceService.Manufacturer.Model.GetAll();
        }

        /// <summary>
        /// Gets the JSON copy of the provided asset definition to set the inputs.
        /// </summary>
        /// <param name="def">The asset definition to get the JSON copy of.</param>
        /// <returns>Returns the JSON copy of the provided asset definition.</returns>
        protected override dynamic GetJsonDefinition(DefinitionResource def)
        {
            // Tier is turned into a string so the JSON carries the enum name; MVC's default
            // serializer would write its numeric value. The other members keep their property
            // names in the anonymous object.
            return new { Tier = def.Tier.ToString(), def.FemaId, def.Description, def.CategoryName, def.KindName, def.CoreCapabilityPrimaryName, def.CoreCapabilitySecondaryName };
        }

        /// <summary>
        /// Pre-processing of model validation to allow for overriden behavior.
        /// </summary>
        /// <param name="model">The model containing the asset identifier.</param>
        protected override void PreProcessValidation(Resource model, bool isUnified)
        {
            // The base step runs first, so the clearing below works on ModelState as the base left
            // it.
            base.PreProcessValidation(model, isUnified);

            // clear corresponding comm layer validation issues
            if (!ModelState.IsValid && isUnified)
            {
                ClearValidationError("Model.ManufacturerId");

                // contacts and groups
                if (model.Contacts != null)
                {
                    // Indices run from 0 to Count - 1 to match the binder's zero-based collection
                    // names. A resource with 2 contacts clears "Contacts[0].Contact.Id" and
                    // "Contacts[1].Contact.Id".
                    for (int i = 0; i < model.Contacts.Count; i++)
                    {
                        ClearValidationError("Contacts[" + i + "].Contact.Id");
                        // Phones are walked only when both the contact and its phone list are
                        // present. A null at either level skips the inner loop rather than
                        // throwing.
                        if (model.Contacts[i].Contact != null && model.Contacts[i].Contact.Phones != null)
                        {
                            for (int j = 0; j < model.Contacts[i].Contact.Phones.Count; j++)
                            {
                                ClearValidationError("Contacts[" + i + "].Contact.Phones[" + j + "].Phone");
                            }
                        }
                    }
                }
                // Each collection is checked for null before its loop, so a model posted without
                // that collection clears nothing for it.
                if (model.ContactGroups != null)
                    for (int i = 0; i < model.ContactGroups.Count; i++)
                        ClearValidationError("ContactGroups[" + i + "].Group.Id");

                // relational composit keys
                if (model.Certifications != null)
                    for (int i = 0; i < model.Certifications.Count; i++)
                        ClearValidationError("Certifications[" + i + "].CertificationId");
                if (model.Contracts != null)
                    for (int i = 0; i < model.Contracts.Count; i++)
                        ClearValidationError("Contracts[" + i + "].ContractId");
                if (model.Text != null)
                    for (int i = 0; i < model.Text.Count; i++)
                        ClearValidationError("Text[" + i + "].Text");
                if (model.CustomAttributeValues != null)
                {
                    for (int i = 0; i < model.CustomAttributeValues.Count; i++)
                    {
                        // Both key forms are cleared for each entry: the link's
                        // CustomAttributeValueId and the nested value's Id.
                        ClearValidationError("CustomAttributeValues[" + i + "].CustomAttributeValueId");
                        ClearValidationError("CustomAttributeValues[" + i + "].CustomAttributeValue.Id");
                    }
                }

                // links
                if (model.Links != null)
                    for (int i = 0; i < model.Links.Count; i++)
                        ClearValidationError("Links[" + i + "].Link.Id");
            }
        }

        #endregion
    }
}

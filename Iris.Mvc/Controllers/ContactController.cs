/*
 * Manages the phone numbers of a contact, each keyed by contact id and phone type id, alongside
 * the actions inherited from the base controller. The Add and Update GET actions load the contact
 * and fill ViewBag.PhoneTypes so that the type list leaves out types already used by the contact's
 * other phones. The POST actions apply the change through the contact service's Phone sub-service,
 * then either redirect to the contact's Edit page or record the error and re-render through the
 * GET action. The contact service is disposed with the controller.
 */
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using System;
using System.Linq;
using System.Web.Mvc;

namespace Iris.Mvc.Controllers
{
    [Authorize]
    public class ContactController : Miroro.Common.Mvc.Controllers.ModelEntityController<Contact> 
    {
        private readonly IContactService _contactService;

        /// <summary>
        /// Only the Contact sub-service is given to the base class; the whole service is kept for
        /// the phone actions and for disposal.
        /// </summary>
        public ContactController(IContactService contactService): base(contactService.Contact)
        {
            _contactService = contactService;
        }

        #region Phone
        public ViewResult AddPhone(int id)
        {
            // Build typelist for this contact
            var contact = _contactService.Contact.Get(id);
            // Offers only phone types the contact has no phone for yet; for example, with types
            // Home, Work and Mobile and an existing Work phone, the list is Home and Mobile.
            ViewBag.PhoneTypes = _contactService.Contact.GetPhoneTypes().Except(contact.Phones.Select(m => m.Type));
            return View("Create", _contactService.Contact.Phone.GetDefault(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddPhone(ContactPhone contactPhone, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _contactService.Contact.Phone.Add(contactPhone);
                    return RedirectToAction("Edit", new { id = contactPhone.ContactId });
                }
                else
                    ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // Reloads the contact and its free phone types so the Create view can be shown again
            // with the errors.
            return AddPhone(contactPhone.ContactId);
        }

        public ViewResult UpdatePhone(int contactId, int typeId)
        {
            var contact = _contactService.Contact.Get(contactId);
            // Leaves out types used by the contact's other phones but keeps the edited phone's own
            // type: with Home and Work phones, editing Home offers Home plus any unused types,
            // never Work.
            ViewBag.PhoneTypes = _contactService.Contact.GetPhoneTypes().Except(
                contact.Phones.Where(m => m.TypeId != typeId).Select(m => m.Type));
            return View("Edit", _contactService.Contact.Phone.Get(contactId, typeId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdatePhone(Iris.Core.Model.ContactPhone contactPhone, int origTypeId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // The type id is part of the phone's key and the form can change it, so the
                    // original key (contact id, origTypeId) is passed to locate the row; changing
                    // a phone from type 1 to type 3 looks up {contactId, 1}.
                    _contactService.Contact.Phone.Update(contactPhone, new object[] { contactPhone.ContactId, origTypeId });
                    return RedirectToAction("Edit", new { id = contactPhone.ContactId });
                }
                else
                    ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // Redisplay uses origTypeId, the key under which the phone was loaded, rather than the
            // posted type.
            return UpdatePhone(contactPhone.ContactId, origTypeId);
        }

        public ViewResult RemovePhone(int contactId, int typeId)
        {
            return View("Delete", _contactService.Contact.Phone.Get(contactId, typeId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemovePhone(int contactId, int typeId, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // Removal is by the composite key of contact id and type id.
                    _contactService.Contact.Phone.Remove(contactId, typeId);
                    return RedirectToAction("Edit", new { id = contactId });
                }
                else
                    ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            return RemovePhone(contactId, typeId);
        }
        #endregion
        #region Cleanup
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // When disposing is true, the contact service is released before the base
                // controller disposes its own resources.
                _contactService.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}

/*
 * Manages which contacts belong to a contact group, each membership keyed by group id and contact
 * id, alongside the actions inherited from the base controller. The GET actions load a membership
 * record or, for adding, a list of contacts that are not yet in the group. The POST actions add or
 * remove a membership through the group's Contact sub-service and redirect to the group's Edit
 * page. On failure they record the error in ModelState and redisplay the form through the matching
 * GET action.
 */
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using System;
using System.Linq;
using System.Web.Mvc;

namespace Iris.Mvc.Controllers
{
    [Authorize]
    public class ContactGroupController : Miroro.Common.Mvc.Controllers.ModelEntityController<ContactGroup> 
    {
        private readonly IContactService _contactService;

        /// <summary>
        /// The Group sub-service backs the base class, while the full service also supplies the
        /// contact list and is disposed with this controller.
        /// </summary>
        public ContactGroupController(IContactService contactService) : base(contactService.Group)
        {
            _contactService = contactService;
        }

        public ViewResult ViewContact(ContactGroupContact groupContact)
        {
            // The membership record is bound from the request only for its GroupId and ContactId,
            // which select the entry to show.
            return View("View", _contactService.Group.Contact.Get(groupContact.GroupId, groupContact.ContactId));
        }

        public ViewResult AddContact(int id)
        {
            // Build contact list that is not already a reference to this group
            var group = _contactService.Group.Get(id);
            // Removes the group's current members from all contacts so the Create view only offers
            // contacts that can still be added.
            ViewBag.Contacts = _contactService.Contact.GetAll().Except(group.Contacts.Select(m => m.Contact));
            return View("Create", _contactService.Group.Contact.GetDefault(id));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult AddContact(ContactGroupContact groupContact, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    _contactService.Group.Contact.Add(groupContact);
                    return RedirectToAction("Edit", new { id = groupContact.GroupId });
                }
                else
                    ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            // Redisplays the Create view with the candidate list rebuilt for the same group.
            return AddContact(groupContact.GroupId);
        }

        public ViewResult RemoveContact(ContactGroupContact groupContact)
        {
            return View("Delete", _contactService.Group.Contact.Get(groupContact.GroupId, groupContact.ContactId));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveContact(ContactGroupContact groupContact, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // Removal passes the whole bound record to the service rather than separate
                    // ids.
                    _contactService.Group.Contact.Remove(groupContact);
                    return RedirectToAction("Edit", new { id = groupContact.GroupId });
                }
                else
                    ModelState.AddModelError(string.Empty, "Validation failed");
            }
            catch (UnauthorizedException) { throw; }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            return RemoveContact(groupContact);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the shared contact service when disposing is true, then lets the base
                // class clean up.
                _contactService.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

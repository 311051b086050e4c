/*
 * A contact that belongs to an organization, with length and format limits on its text fields and
 * a list of phone entries. The parameterless-source Copy creates a blank Contact and fills it
 * through the overload that takes a source. That overload lets the base class copy the shared
 * fields, then copies title, affiliation, email and notes, and on a deep copy rebuilds the phone
 * list.
 */
using Miroro.Common.Core;
using Miroro.Common.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ModelPhoneType = Iris.Core.Model.PhoneType;

namespace Iris.Core.Model
{
    public class Contact : ModelOrgEntity
    {
        [ViewOptions(Tooltip = "Enter the Name of the Point-of-Contact.  The Name can be for an individual, business, or entity.  (Examples:  John Smith, ACME Tool Rental, etc.)")]
        [System.ComponentModel.DataAnnotations.StringLength(100)]
        public override string Name { get; set; }

        [ViewOptions(Tooltip = "Enter the Title for this Point-of-Contact.")]
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string Title { get; set; }

        [ViewOptions(Tooltip = "Enter the Agency Affliation for this Point-of-Contact.")]
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        [System.ComponentModel.DataAnnotations.Display(Name = "Agency Affiliation")]
        public string Affiliation { get; set; }

        [ViewOptions(Tooltip = "Enter the E-Mail Address for this Point-of-Contact.")]
        [System.ComponentModel.DataAnnotations.EmailAddress]
        [System.ComponentModel.DataAnnotations.StringLength(255)]
        public string Email { get; set; }

        [ViewOptions(Tooltip = "Enter any additional information that may aid users for this Point-of-Contact.")]
        [System.ComponentModel.DataAnnotations.StringLength(500)]
        public string Notes { get; set; }

        /// <summary>
        /// IgnoreDataMember keeps the phone list out of data-contract serialization, so phones
        /// travel through their own ContactPhone rows.
        /// </summary>
        [IgnoreDataMember]
        [ViewOptions(Tooltip = "Enter the Phone Numbers for this Point-of-Contact.")]
        public virtual IList<ContactPhone> Phones { get; set; }
        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var copy = new Contact();
            copy.Copy(this, deep, keepIds);
            return copy;
        }
        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            // The check runs before any field is touched, so a null or non-Contact source leaves
            // this instance unchanged.
            if (sourceModel == null || !(sourceModel is Contact)) throw new InvalidCastException("Model was expected to be non-null and of type: " + (typeof(Contact).Name));
            var model = (Contact)sourceModel;
            base.Copy(model, deep, keepIds);
            Title = model.Title;
            Affiliation = model.Affiliation;
            Email = model.Email;
            Notes = model.Notes;
            // Phones is replaced only when deep is set and the source has at least one phone;
            // otherwise this instance keeps whatever list it already had.
            if (deep && model.Phones != null && model.Phones.Count > 0)
            {
                Phones = new List<ContactPhone>(model.Phones.Count);
                foreach (var modelPhone in model.Phones)
                {
                    // Each copy keeps the type id and number but not the loaded navigation
                    // objects; with keepIds false the contact id becomes 0, so the new rows are
                    // not tied to the source contact.
                    Phones.Add(new ContactPhone()
                    {
                        ParentId = keepIds ? modelPhone.ParentId : 0,
                        JoinId = modelPhone.JoinId,
                        Phone = modelPhone.Phone,
                    });
                }
            }
        }
    }
}

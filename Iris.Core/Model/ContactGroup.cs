/*
 * A contact group that belongs to an organization, holding a description and a list of member
 * links to contacts. Copy creates a new group and hands off to the source-taking overload. That
 * overload copies the base fields and the description, and on a deep copy rebuilds the member
 * list.
 */
using Newtonsoft.Json;
using Miroro.Common.Core;
using Miroro.Common.Core.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;

namespace Iris.Core.Model
{
    [Description("Contact Group")]
    public class ContactGroup : ModelOrgEntity
    {
        [System.ComponentModel.DataAnnotations.StringLength(500)]
        [DataType(DataType.MultilineText)]
        [ViewOptions(Tooltip = "Enter a Description for the Contact Group.")]
        public string Description { get; set; }

        /// <summary>
        /// IgnoreDataMember keeps member links out of data-contract serialization.
        /// </summary>
        [IgnoreDataMember]
        public virtual IList<ContactGroupContact> Contacts { get; set; }

        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var copy = new ContactGroup();
            copy.Copy(this, deep, keepIds);
            return copy;
        }

        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            // The guard throws before base.Copy, so a null or wrongly typed source changes nothing
            // on this instance.
            if (sourceModel == null || !(sourceModel is ContactGroup)) throw new InvalidCastException("Model was expected to be non-null and of type: " + (typeof(ContactGroup).Name));
            var model = (ContactGroup)sourceModel;
            base.Copy(model, deep, keepIds);
            Description = model.Description;
            // The member list is replaced only when deep is set and the source has members;
            // otherwise the existing list stays.
            if (deep && model.Contacts != null && model.Contacts.Count > 0)
            {
                Contacts = new List<ContactGroupContact>(model.Contacts.Count);
                foreach (var modelContact in model.Contacts)
                {
                    // Each link keeps its contact id. With keepIds false the group id becomes 0,
                    // so the copied links are not attached to the source group.
                    Contacts.Add(new ContactGroupContact()
                    {
                        ParentId = keepIds ? modelContact.ParentId : 0,
                        JoinId = modelContact.JoinId
                    });
                }
            }
        }
    }
}

/*
 * Turns a ContactGroup model into a DTO with its description and a full ContactDto for each
 * contact entry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Iris.Core.Model;

namespace Iris.Core.Api.V2
{ 
    [DataContract(Name = "ContactGroup", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
    public class ContactGroupDto : ModelOrgEntityDto
    {
        #region Properties
        
        [DataMember(Order = 4)]
        public string Description { get; set; }

        [DataMember(Order = 5)]
        public List<ContactDto> Contacts { get; set; }

        #endregion

        #region Constructors

        public ContactGroupDto() : base() { }

        public ContactGroupDto(ContactGroup model) : base(model)
        {
            if (model == null) return;

            Description = model.Description;

            Contacts = new List<ContactDto>();
            // Each entry's Contact is expanded to a complete ContactDto, so the group also carries
            // every contact's phone list.
            if (model.Contacts != null)
                Contacts.AddRange(model.Contacts.Select(m => new ContactDto(m.Contact)));
        }

        #endregion
    }
}

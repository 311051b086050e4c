using Iris.Core.Model;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Iris.Core.Api.V1
{
    /// <summary>Organization entity details data transfer object.</summary>
    [DataContract(Name = "ContactGroup", Namespace = Namespaces.Api)]
    public class ContactGroupDto : ModelOrgEntityDto
    {
        /// <summary>Gets or sets the description.</summary>
        /// <value>The description.</value>
        [DataMember(Order = 4)]
        public string Description { get; set; }

        /// <summary>Gets or sets the contacts.</summary>
        /// <value>The contacts.</value>
        [DataMember(Order = 5)]
        public List<ContactDto> Contacts { get; set; }

        /// <summary>Initializes a new instance of the <see cref="ContactGroupDto"/> class.</summary>
        public ContactGroupDto()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="ContactGroupDto"/> class.</summary>
        /// <param name="model">The model.</param>
        public ContactGroupDto(ContactGroup model)
            : base(model)
        {
            // With a null model, Description and Contacts stay unset. Otherwise Contacts is never
            // null.
            if (model == null)
            {
                return;
            }

            Description = model.Description;
            Contacts = new List<ContactDto>();
            if (model.Contacts != null)
            {
                // Each member is mapped from its nested Contact, so phones come along with it.
                Contacts.AddRange(model.Contacts.Select(m => new ContactDto(m.Contact)));
            }
        }
    }
}

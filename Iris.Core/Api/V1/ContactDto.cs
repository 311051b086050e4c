using Iris.Core.Model;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;

namespace Iris.Core.Api.V1
{
    /// <summary>Organization entity details data transfer object.</summary>
    [DataContract(Name = "Contact", Namespace = Namespaces.Api)]
    public class ContactDto : ModelOrgEntityDto
    {
        /// <summary>Gets or sets the title.</summary>
        /// <value>The title.</value>
        [DataMember(Order = 4)]
        public string Title { get; set; }

        /// <summary>Gets or sets the affiliation.</summary>
        /// <value>The affiliation.</value>
        [DataMember(Order = 5)]
        public string Affiliation { get; set; }

        /// <summary>Gets or sets the email.</summary>
        /// <value>The email.</value>
        [DataMember(Order = 6)]
        [EmailAddress]
        public string Email { get; set; }

        /// <summary>Gets or sets the notes.</summary>
        /// <value>The notes.</value>
        [DataMember(Order = 7)]
        public string Notes { get; set; }

        /// <summary>Gets or sets the phones.</summary>
        /// <value>The phones.</value>
        [DataMember(Order = 8)]
        public List<ContactPhoneDto> Phones { get; set; }

        /// <summary>Initializes a new instance of the <see cref="ContactDto"/> class.</summary>
        public ContactDto()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="ContactDto"/> class.</summary>
        /// <param name="model">The model.</param>
        public ContactDto(Contact model)
            : base(model)
        {
            // With a null model, every field here stays unset. Otherwise Phones is never null, and
            // it is empty when the model has no phones.
            if (model == null)
            {
                return;
            }

            Title = model.Title;
            Affiliation = model.Affiliation;
            // Copied as stored. EmailAddress applies only when the DTO is validated.
            Email = model.Email;
            Notes = model.Notes;
            Phones = new List<ContactPhoneDto>();
            if (model.Phones != null)
            {
                // Each phone keeps only its type name and number.
                Phones.AddRange(model.Phones.Select(m => new ContactPhoneDto(m)));
            }
        }
    }
}

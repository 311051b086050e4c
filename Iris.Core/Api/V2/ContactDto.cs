/*
 * Copies a Contact model's title, affiliation, email, notes and phones into a serializable DTO,
 * converting each phone to a ContactPhoneDto.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Iris.Core.Model;

namespace Iris.Core.Api.V2
{ 
    [DataContract(Name = "Contact", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
    public class ContactDto : ModelOrgEntityDto
    {
        #region Properties

        [DataMember(Order = 4)]
        public string Title { get; set; }

        [DataMember(Order = 5)]
        public string Affiliation { get; set; }

        /// <summary>
        /// EmailAddress matters only when DataAnnotations validation runs; the constructor copies
        /// model.Email without checking it.
        /// </summary>
        [DataMember(Order = 6)]
        [EmailAddress]
        public string Email { get; set; }

        [DataMember(Order = 7)]
        public string Notes { get; set; }

        [DataMember(Order = 8)]
        public List<ContactPhoneDto> Phones { get; set; }

        #endregion

        #region Constructors

        public ContactDto() : base() { }

        public ContactDto(Contact model) : base(model)
        {
            // A null model still reaches the base constructor first; after that, every field here
            // stays unset, including Phones.
            if (model == null) return;

            Title = model.Title;
            Affiliation = model.Affiliation;
            Email = model.Email;
            Notes = model.Notes;

            // For a non-null model, Phones is an empty list rather than null, even with no phones.
            Phones = new List<ContactPhoneDto>();
            if (model.Phones != null)
                Phones.AddRange(model.Phones.Select(m => new ContactPhoneDto(m)));
        }

        #endregion
    }
}

/*
 * Links a contact to a resource under a named contact type, copying the type's name and wrapping
 * the contact for the API.
 */
namespace Iris.Core.Api.V1
{
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using Iris.Core.Model;

    [DataContract(Name = "ResourceContact", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V1")]
    public class ResourceContactDto : ModelBaseDto
    {
        [DataMember(Order = 0)]
        public string Type { get; set; }

        /// <summary>
        /// TypeName has no DataMember attribute, so the serializer skips it; it only re-exposes
        /// Type under a display label.
        /// </summary>
        [Display(Name = "Type")]
        public string TypeName => this.Type;
        
        [DataMember(Order = 1)]
        public ContactDto Contact { get; set; }

        /// <summary>
        /// Constructes a <see cref="ResourceContactDto"/> object
        /// </summary>
        public ResourceContactDto()
        {

        }

        /// <summary>
        /// Constructes a <see cref="ResourceContact"/> object
        /// </summary>
        public ResourceContactDto(ResourceContact model)
        {
            if (model == null) return;

            this.Type = model.TypeName;
            // Contact is always wrapped, with no null check on model.Contact.
            this.Contact = new ContactDto(model.Contact);
        }
    }
}

using Iris.Core.Model;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Iris.Core.Api.V1
{
    /// <summary>Model base entity details data transfer object.</summary>
    [DataContract(Name = "ContactPhone", Namespace = Namespaces.Api)]
    public class ContactPhoneDto : ModelBaseDto
    {
        /// <summary>Gets or sets the type.</summary>
        /// <value>The type.</value>
        [DataMember(Order = 0)]
        public string Type { get; set; }

        /// <summary>Gets the type.</summary>
        /// <value>The type.</value>
        [Display(Name = "Type")]
        public string TypeName { get { return Type; } }

        /// <summary>Gets or sets the phone.</summary>
        /// <value>The phone.</value>
        [DataMember(Order = 1)]
        public string Phone { get; set; }

        /// <summary>Initializes a new instance of the <see cref="ContactPhoneDto"/> class.</summary>
        public ContactPhoneDto()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="ContactPhoneDto"/> class.</summary>
        /// <param name="model">The model.</param>
        public ContactPhoneDto(ContactPhone model)
        {
            // This class has no base constructor taking the model, so a null model leaves Type and
            // Phone null.
            if (model == null)
            {
                return;
            }

            // Type carries the phone type's name, not its id.
            Type = model.TypeName;
            Phone = model.Phone;
        }
    }
}

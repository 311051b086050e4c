/*
 * Carries one phone number and its type name for a contact.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Iris.Core.Model;

namespace Iris.Core.Api.V2
{ 
    [DataContract(Name = "ContactPhone", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
    public class ContactPhoneDto : ModelBaseDto
    {
        #region Properties

        [DataMember(Order = 0)]
        public string Type { get; set; }
        /// <summary>
        /// TypeName only mirrors Type for display under the label Type. It has no DataMember, so
        /// DataContract serialization leaves it out.
        /// </summary>
        [Display(Name = "Type")]
        public string TypeName { get { return Type; } }

        [DataMember(Order = 1)]
        public string Phone { get; set; }

        #endregion

        #region Constructors

        public ContactPhoneDto() : base() { }

        /// <summary>
        /// There is no base(model) chain, so the parameterless base constructor runs implicitly;
        /// Type takes the model's TypeName.
        /// </summary>
        public ContactPhoneDto(ContactPhone model)
        {
            if (model == null) return;

            Type = model.TypeName;
            Phone = model.Phone;
        }

        #endregion
    }
}

/*
 * Holds one typed text entry of a person, copying the model's type name and text.
 */
using Iris.Core.Model;
using System.Runtime.Serialization;

namespace Iris.Core.Api.V2
{ 
    /// <summary>
    /// The contract name Text, not the class name, is what appears in serialized output.
    /// </summary>
    [DataContract(Name = "Text", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
    public class PersonTextDto : ModelBaseDto
    {
        #region Properties

        [DataMember(Order = 0)]
        public string Type { get; set; }

        [DataMember(Order = 1)]
        public string Text { get; set; }
        
        #endregion

        #region Constructors

        public PersonTextDto() : base() { }

        public PersonTextDto(PersonText model)
        {
            if (model == null) return;

            Type = model.TypeName;
            Text = model.Text;
        }

        #endregion
    }
}

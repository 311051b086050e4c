/*
 * Describes one position a person holds: the position's definition, wrapped as a
 * PersonDefinitionDto, plus the position's type name.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Iris.Core.Model;

namespace Iris.Core.Api.V2
{ 
    [DataContract(Name = "PersonPosition", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
    public class PersonPositionDto : ModelBaseDto
    {
        #region Properties

        [DataMember(Order = 0)]
        public PersonDefinitionDto Definition { get; set; }

        [DataMember(Order = 1)]
        public string Type { get; set; }
        [Display(Name = "Type")]
        public string TypeName { get { return Type; } }
       

        #endregion

        #region Constructors

        public PersonPositionDto() : base() { }

        public PersonPositionDto(PersonPosition model)
        {
            if (model == null) return;

            // Built from PersonId and the definition, the same pair GetAssetDefinition passes to
            // PersonDefinitionDto, so both paths give the same shape.
            Definition = new PersonDefinitionDto(model.PersonId, model.Definition);
            Type = model.TypeName;
        }

        #endregion
    }
}

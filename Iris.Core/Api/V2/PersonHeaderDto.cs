/*
 * Header for a person; it adds nothing to the base asset header.
 */
using System.Runtime.Serialization;

using Iris.Core.Model;

namespace Iris.Core.Api.V2
{
    [DataContract(Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2", Name = "PersonHeader")]
    public class PersonHeaderDto : AssetHeaderDto
    {
        public PersonHeaderDto()
        {
        }

        public PersonHeaderDto(Person model) : base(model)
        {
        }
    }
}

/*
 * Copies a resource reference's order and reference text into a V1 data contract, serialized Order
 * then Reference. A null model yields Order 0 and Reference null.
 */
using Belrelin.Core.Model.Resource;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V1
{
    [DataContract(Name = "ResourceReference", Namespace = "http://www.solvilin.org/Belrelin.Core.Api.V1")]
    public class DefinitionResourceReferenceDto
    {
        [DataMember(Order = 0)]
        public int Order
        {
            get;
            set;
        }

        [DataMember(Order = 1)]
        public string Reference { get; set; }

        public DefinitionResourceReferenceDto() { }

        public DefinitionResourceReferenceDto(DefinitionResourceReference model)
        {
            if (model == null)
                return;

            // The values are copied as stored, and the parent keeps the model's enumeration order
            // instead of sorting by Order.
            Order = model.Order;
            Reference = model.Reference;
        }
    }
}

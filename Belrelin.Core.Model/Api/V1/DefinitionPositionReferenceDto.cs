/*
 * Copies a position reference's order and reference text into a V1 data contract, serialized Order
 * then Reference. A null model yields an instance with Order 0 and Reference null.
 */
using Belrelin.Core.Model.Position;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V1
{
    [DataContract(Name = "PositionReference", Namespace = "http://www.solvilin.org/Belrelin.Core.Api.V1")]
    public class DefinitionPositionReferenceDto
    {
        [DataMember(Order = 0)]
        public int Order
        {
            get;
            set;
        }

        [DataMember(Order = 1)]
        public string Reference { get; set; }

        public DefinitionPositionReferenceDto() { }

        public DefinitionPositionReferenceDto(DefinitionPositionReference model)
        {
            if (model == null)
                return;

            // The value is carried over unchanged, so gaps or duplicate orders in the model reach
            // the client as they are.
            Order = model.Order;
            Reference = model.Reference;
        }
    }
}

/*
 * Copies a position ordering entry's order and specification text into a V1 data contract,
 * serialized Order then Specification. A null model yields Order 0 and a null Specification.
 */
using Belrelin.Core.Model.Position;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V1
{
    [DataContract(Name = "PositionOrdering", Namespace = "http://www.solvilin.org/Belrelin.Core.Api.V1")]
    public class DefinitionPositionOrderingDto
    {
        [DataMember(Order = 0)]
        public int Order
        {
            get;
            set;
        }

        [DataMember(Order = 1)]
        public string Specification { get; set; }

        public DefinitionPositionOrderingDto() { }

        public DefinitionPositionOrderingDto(DefinitionPositionOrdering model)
        {
            if (model == null)
                return;

            // Order is copied as stored and the list is not re-sorted here, so consumers that need
            // sequence must sort by it.
            Order = model.Order;
            Specification = model.Specification;
        }
    }
}

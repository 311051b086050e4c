/*
 * Flattens a position-type link into a V2 data contract with the linked type's order and name plus
 * the link's description. A null model yields Order 0 and null strings.
 */
using Belrelin.Core.Model.Position;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V2
{
    [DataContract(Name = "PositionType", Namespace = Namespaces.Api)]
    public class DefinitionPositionTypeDto
    {
        [DataMember(Order = 0)]
        public int Order
        {
            get;
            set;
        }

        [DataMember(Order = 1)]
        public string Type { get; set; }

        [DataMember(Order = 2)]
        public string Description { get; set; }

        public DefinitionPositionTypeDto() { }

        public DefinitionPositionTypeDto(DefinitionPositionType model)
        {
            if (model == null)
                return;

            // Order and Type come from model.Type, which must be non-null; Description is the
            // link's own text.
            Order = model.Type.Order;
            Type = model.Type.Name;
            Description = model.Description;
        }
    }
}

/*
 * Flattens a capability-type link into a V1 data contract with the type's order and name and the
 * link's attribute text. A null model yields Order 0 and null strings.
 */
using Belrelin.Core.Model.Resource;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V1
{
    [DataContract(Name = "ResourceCapabilityType", Namespace = "http://www.solvilin.org/Belrelin.Core.Api.V1")]
    public class DefinitionResourceCapabilityTypeDto
    {
        [DataMember(Order = 0)]
        public int Order { get; set; }

        [DataMember(Order = 1)]
        public string Type { get; set; }

        [DataMember(Order = 2)]
        public string Attribute { get; set; }

        public DefinitionResourceCapabilityTypeDto() { }

        public DefinitionResourceCapabilityTypeDto(DefinitionResourceCapabilityType model)
        {
            if (model == null)
                return;

            // Order and Type both come from model.Type, which must be non-null; Attribute is the
            // link's own value.
            Order = model.Type.Order;
            Type = model.Type.Name;
            Attribute = model.Attribute;
        }
    }
}

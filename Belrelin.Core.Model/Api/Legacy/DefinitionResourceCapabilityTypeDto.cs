/*
 * Flattens one capability type entry into the legacy API contract ResourceCapabilityType. The name
 * and order come from the linked type, and the attribute comes from the entry itself.
 */
using System.Runtime.Serialization;
using Belrelin.Core.Model.Resource;

namespace Belrelin.Core.Api.Legacy
{
    [DataContract(Name = "ResourceCapabilityType", Namespace = Namespaces.ApiResource)]
    public class DefinitionResourceCapabilityTypeDto
    {
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public int Order { get; set; }
        [DataMember]
        public string Attribute { get; set; }

        public DefinitionResourceCapabilityTypeDto() { }
        public DefinitionResourceCapabilityTypeDto(DefinitionResourceCapabilityType model)
        {
            if (model == null) return;

            Type = model.Type.Name;
            // Order is the linked type's own order, not a value stored on this entry.
            Order = model.Type.Order;
            Attribute = model.Attribute;
        }
    }
}

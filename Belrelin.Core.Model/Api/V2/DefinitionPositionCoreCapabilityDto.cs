/*
 * Reduces a position's link to a supporting core capability to the capability's name in a V2 data
 * contract. A null model leaves Name null.
 */
using Belrelin.Core.Model.Position;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V2
{
    [DataContract(Name = "PositionSupportingCoreCapability", Namespace = Namespaces.Api)]
    public class DefinitionPositionCoreCapabilityDto
    {
        [DataMember(Order = 0)]
        public string Name { get; set; }

        public DefinitionPositionCoreCapabilityDto() { }

        public DefinitionPositionCoreCapabilityDto(DefinitionPositionCoreCapability model)
        {
            if (model == null)
                return;

            // model.CoreCapability must be non-null, or this throws.
            Name = model.CoreCapability.Name;
        }
    }
}

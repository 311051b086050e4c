using Belrelin.Core.Model.Position;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V2
{
    [DataContract(Name = "PositionSupportingCoreCapability", Namespace = "http://www.solvilin.org/Belrelin.Core.Api.V2")]
    public class DefinitionPositionCoreCapabilityDto
    {
        [DataMember(Order = 0)]
        public string Name { get; set; }

        public DefinitionPositionCoreCapabilityDto() { }

        public DefinitionPositionCoreCapabilityDto(DefinitionPositionCoreCapability model)
        {
            if (model == null)
                return;

            Name = model.CoreCapability.Name;
        }
    }
}

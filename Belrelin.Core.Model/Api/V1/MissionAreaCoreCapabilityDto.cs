/*
 * Reduces a mission area's link to a core capability to the capability's name in a V1 data
 * contract. A null model leaves Name null.
 */
using Belrelin.Core.Model;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V1
{
    [DataContract(Name = "MissionAreaCoreCapability", Namespace = "http://www.solvilin.org/Belrelin.Core.Api.V1")]
    public class MissionAreaCoreCapabilityDto
    {
        [DataMember(Order = 0)]
        public string Name { get; set; }

        public MissionAreaCoreCapabilityDto() { }

        public MissionAreaCoreCapabilityDto(MissionAreaCoreCapability model)
        {
            if (model == null)
                return;

            // model.CoreCapability has to be non-null for a non-null model, or this throws.
            Name = model.CoreCapability.Name;
        }
    }
}

/*
 * Reduces a mission area's link to a core capability to the capability's name in a V2 data
 * contract. A null model leaves Name null.
 */
using Belrelin.Core.Model;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V2
{
    [DataContract(Name = "MissionAreaCoreCapability", Namespace = Namespaces.Api)]
    public class MissionAreaCoreCapabilityDto
    {
        [DataMember(Order = 0)]
        public string Name { get; set; }

        public MissionAreaCoreCapabilityDto() { }

        public MissionAreaCoreCapabilityDto(MissionAreaCoreCapability model)
        {
            if (model == null)
                return;

            // model.CoreCapability must be non-null for a non-null model.
            Name = model.CoreCapability.Name;
        }
    }
}

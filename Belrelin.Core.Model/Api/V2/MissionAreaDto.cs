/*
 * Maps a mission area into a V2 contract with its name and a list of core capability names, each
 * entry built by the link DTO's constructor. Unknown incoming elements round-trip through
 * ExtensionData.
 */
using Belrelin.Core.Model;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V2
{
    [DataContract(Name = "MissionArea", Namespace = Namespaces.Api)]
    public class MissionAreaDto : IExtensibleDataObject
    {
        [DataMember(Order = 0)]
        public string Name { get; set; }

        [DataMember(Order = 1)]
        public List<MissionAreaCoreCapabilityDto> CoreCapabilities { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public MissionAreaDto() { }

        public MissionAreaDto(MissionArea model)
        {
            // With a null model, CoreCapabilities stays null rather than empty.
            if (model == null)
                return;

            Name = model.Name;

            // The capabilities keep the model's enumeration order; no sorting is applied.
            CoreCapabilities = new List<MissionAreaCoreCapabilityDto>();
            foreach (MissionAreaCoreCapability r in model.CoreCapabilities)
                CoreCapabilities.Add(new MissionAreaCoreCapabilityDto(r));
        }
    }
}

/*
 * Flattens a resource capability model into the legacy API contract ResourceCapability. It copies
 * order and notes, replaces the linked capability's component and metric with their names, and
 * converts each entry of model.Types into a DefinitionResourceCapabilityTypeDto.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Belrelin.Core.Model.Resource;

namespace Belrelin.Core.Api.Legacy
{
    [DataContract(Name = "ResourceCapability", Namespace = Namespaces.ApiResource)]
    public class DefinitionResourceCapabilityDto
    {
        [DataMember]
        public int Order { get; set; }

        [DataMember]
        public string Component { get; set; }

        [DataMember]
        public string Metric { get; set; }

        [DataMember]
        public string Ability { get; set; }

        [DataMember]
        public string Notes { get; set; }

        [DataMember]
        public List<DefinitionResourceCapabilityTypeDto> Types { get; set; }

        public DefinitionResourceCapabilityDto() { }
        public DefinitionResourceCapabilityDto(DefinitionResourceCapability model)
        {
            // A null model leaves every property at its default, so Types stays null instead of
            // becoming an empty list.
            if (model == null) return;

            Order = model.Order;
            // Reads through model.Capability and its Component and Metric, and throws if any of
            // them is null.
            Component = model.Capability.Component.Name;
            Metric = model.Capability.Metric.Name;
            Ability = model.Capability.Ability;
            Notes = model.Notes;
            Types = new List<DefinitionResourceCapabilityTypeDto>();
            foreach (var type in model.Types)
                Types.Add(new DefinitionResourceCapabilityTypeDto(type));
        }
    }
}

/*
 * Maps one resource capability into a V1 data contract: its order, the names of the linked
 * component and metric, the ability text, notes, and a nested list of capability-type entries. The
 * nested list is built by running each model type through its own DTO constructor, so the whole
 * subtree is converted eagerly.
 */
using Belrelin.Core.Model.Resource;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V1
{
    [DataContract(Name = "ResourceCapability", Namespace = "http://www.solvilin.org/Belrelin.Core.Api.V1")]
    public class DefinitionResourceCapabilityDto
    {
        [DataMember(Order = 0)]
        public int Order { get; set; }

        [DataMember(Order = 1)]
        public string Component { get; set; }

        [DataMember(Order = 2)]
        public string Metric { get; set; }

        [DataMember(Order = 3)]
        public string Ability { get; set; }

        [DataMember(Order = 4)]
        public string Notes { get; set; }

        [DataMember(Order = 5)]
        public List<DefinitionResourceCapabilityTypeDto> Types { get; set; }

        public DefinitionResourceCapabilityDto() { }

        public DefinitionResourceCapabilityDto(DefinitionResourceCapability model)
        {
            // With a null model, Types stays null rather than becoming an empty list.
            if (model == null)
                return;

            Order = model.Order;
            // Component and Metric are reduced to their names, so model.Capability and both linked
            // objects must be non-null or this throws.
            Component = model.Capability.Component.Name;
            Metric = model.Capability.Metric.Name;
            Ability = model.Capability.Ability;

            Notes = model.Notes;

            // A fresh list is always built. The types keep the model's enumeration order, since no
            // sort is applied, unlike the capabilities in the resource DTO.
            Types = new List<DefinitionResourceCapabilityTypeDto>();
            foreach (DefinitionResourceCapabilityType r in model.Types)
                Types.Add(new DefinitionResourceCapabilityTypeDto(r));
        }
    }
}

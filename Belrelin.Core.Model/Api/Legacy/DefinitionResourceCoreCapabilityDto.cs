/*
 * Reduces a resource core capability link to the name of the linked core capability, for the
 * legacy contract ResourceCoreCapability.
 */
using System.Runtime.Serialization;
using Belrelin.Core.Model.Resource;

namespace Belrelin.Core.Api.Legacy
{
    [DataContract(Name = "ResourceCoreCapability", Namespace = Namespaces.ApiResource)]
    public class DefinitionResourceCoreCapabilityDto
    {
        [DataMember]
        public string Name { get; set; }

        public DefinitionResourceCoreCapabilityDto() { }
        public DefinitionResourceCoreCapabilityDto(DefinitionResourceCoreCapability model)
        {
            if (model == null) return;

            // Throws if model.CoreCapability is null, because only a null model is skipped.
            Name = model.CoreCapability.Name;
        }
    }
}

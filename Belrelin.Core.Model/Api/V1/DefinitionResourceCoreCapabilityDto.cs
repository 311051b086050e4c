/*
 * Reduces a resource's link to a supporting core capability to just the capability's name in a V1
 * data contract. A null model leaves Name null.
 */
using Belrelin.Core.Model.Resource;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V1
{
    [DataContract(Name = "ResourceSupportingCoreCapability", Namespace = "http://www.solvilin.org/Belrelin.Core.Api.V1")]
    public class DefinitionResourceCoreCapabilityDto
    {
        [DataMember(Order = 0)]
        public string Name { get; set; }

        public DefinitionResourceCoreCapabilityDto() { }

        public DefinitionResourceCoreCapabilityDto(DefinitionResourceCoreCapability model)
        {
            if (model == null)
                return;

            // model.CoreCapability must be non-null, or this line throws a NullReferenceException.
            Name = model.CoreCapability.Name;
        }
    }
}

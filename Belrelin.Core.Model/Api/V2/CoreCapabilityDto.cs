/*
 * Exposes a CoreCapability model's name as a V2 data contract. Unrecognized incoming elements are
 * held in ExtensionData, so re-serializing keeps them.
 */
using Belrelin.Core.Model;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V2
{
    [DataContract(Name = "CoreCapability", Namespace = Namespaces.Api)]
    public class CoreCapabilityDto : IExtensibleDataObject
    {
        [DataMember(Order = 0)]
        public string Name { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public CoreCapabilityDto() { }

        public CoreCapabilityDto(CoreCapability model)
        {
            // A null model yields an instance with a null Name instead of throwing.
            if (model == null)
                return;

            Name = model.Name;
        }
    }
}

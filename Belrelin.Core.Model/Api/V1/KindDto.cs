/*
 * Exposes a resource Kind's name as a V1 data contract. ExtensionData lets the
 * DataContractSerializer keep unrecognized elements so they survive a round trip.
 */
using Belrelin.Core.Model.Resource;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V1
{
    [DataContract(Name = "Kind", Namespace = "http://www.solvilin.org/Belrelin.Core.Api.V1")]
    public class KindDto : IExtensibleDataObject
    {
        [DataMember(Order = 0)]
        public string Name { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public KindDto() { }

        public KindDto(Kind model)
        {
            // A null model leaves Name null instead of throwing.
            if (model == null)
                return;

            Name = model.Name;
        }
    }
}

/*
 * Resource header that adds the alias to the status carried by the base asset header.
 */
using System.Runtime.Serialization;

using Iris.Core.Model;

namespace Iris.Core.Api.V2
{
    [DataContract(Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2", Name = "ResourceHeader")]
    public class ResourceHeaderDto : AssetHeaderDto
    {
        [DataMember(Order = 5)]
        public string Alias { get; set; }

        public ResourceHeaderDto()
        {
        }

        public ResourceHeaderDto(Resource model) : base(model)
        {
            // A null model leaves Alias null.
            if (model == null) { return; }

            Alias = model.Alias;
        }
    }
}

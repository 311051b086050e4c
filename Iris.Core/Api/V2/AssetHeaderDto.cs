/*
 * Short asset DTO that carries only the status name on top of the base entity fields.
 */
using System.Runtime.Serialization;

using Iris.Core.Model;

namespace Iris.Core.Api.V2
{
    [DataContract(Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2", Name = "AssetHeader")]
    public abstract class AssetHeaderDto : ModelOrgEntityDto
    {
        [DataMember(Order = 4)]
        public string Status { get; set; }

        public AssetHeaderDto()
        {
        }

        public AssetHeaderDto(Asset model) : base(model)
        {
            // Status stays null when the model or its Status object is missing.
            if (model == null || model.Status == null) { return; }

            Status = model.Status.Name;
        }
    }
}

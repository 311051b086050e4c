/*
 * Resource definition DTO that adds the owning asset id and the definition's own id to the base
 * resource definition.
 */
using System.Runtime.Serialization;

using Belrelin.Core.Model.Resource;

namespace Iris.Core.Api.V2
{
    [DataContract(Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2", Name = "ResourceDefinition")]
    public class ResourceDefinitionDto : Belrelin.Core.Api.V2.DefinitionResourceDto, IAssetDefinitionDto
    {
        [DataMember(Order = 20)]
        public int AssetId { get; set; }
        [DataMember(Order = 21)]
        public int DefinitionId { get; set; }

        public ResourceDefinitionDto()
        {
        }

        public ResourceDefinitionDto(int resourceId, DefinitionResource model) : base(model)
        {
            // With a null model, AssetId and DefinitionId stay 0 and resourceId is ignored.
            if (model == null) { return; }

            AssetId = resourceId;
            DefinitionId = model.Id;
        }
    }
}

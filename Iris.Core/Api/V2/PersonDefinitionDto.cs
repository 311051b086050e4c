/*
 * Person definition DTO that adds the owning asset id and the definition's own id to the base
 * position definition.
 */
using System.Runtime.Serialization;

using Belrelin.Core.Model.Position;

namespace Iris.Core.Api.V2
{
    [DataContract(Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2", Name = "PersonDefinition")]
    public class PersonDefinitionDto : Belrelin.Core.Api.V2.DefinitionPositionDto, IAssetDefinitionDto
    {
        [DataMember(Order = 22)]
        public int AssetId { get; set; }
        [DataMember(Order = 23)]
        public int DefinitionId { get; set; }

        public PersonDefinitionDto()
        {
        }

        public PersonDefinitionDto(int personId, DefinitionPosition model) : base(model)
        {
            // With a null model, AssetId and DefinitionId stay 0 and personId is ignored.
            if (model == null) { return; }

            AssetId = personId;
            DefinitionId = model.Id;
        }
    }
}

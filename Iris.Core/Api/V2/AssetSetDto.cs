/*
 * Abstract paged result that holds full asset DTOs. Subclasses pass an offset or page to the base
 * and then call SetAssets, which chooses ResourceDto or PersonDto from the asset type argument.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Iris.Core.Model;
using Miroro.Common.Core.Utility;

namespace Iris.Core.Api.V2
{
    [DataContract(Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2", Name = "{0}Set")]
    public abstract class AssetSetDto<TAssetDto> : PagedResultDto where TAssetDto : AssetDto
    {
        [DataMember(Order = 6)]
        public List<TAssetDto> Assets { get; set; }

        public AssetSetDto()
        {
            Assets = new List<TAssetDto>();
        }

        /// <summary>
        /// In this constructor and the next, Assets stays null until SetAssets runs.
        /// </summary>
        public AssetSetDto(OrderedOffset orderedOffset) : base(orderedOffset)
        {

        }

        public AssetSetDto(OrderedPage orderedPage) : base(orderedPage)
        {
        }

        public void SetAssets<TAsset>(IEnumerable<TAsset> pagedModels) where TAsset : Asset
        {
            // The branch follows TAsset exactly, so a Person subclass or a plain Asset type
            // argument gives an empty list.
            if (typeof(TAsset) == typeof(Resource))
            {
                Assets = pagedModels.Select(m => new ResourceDto(m as Resource) as TAssetDto).ToList();
            }
            else if (typeof(TAsset) == typeof(Person))
            {
                // Each element becomes null when TAssetDto is not PersonDto or one of its bases.
                Assets = pagedModels.Select(m => new PersonDto(m as Person) as TAssetDto).ToList();
            }
            else
            {
                Assets = new List<TAssetDto>();
            }
        }
    }
}

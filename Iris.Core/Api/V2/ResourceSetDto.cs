/*
 * Paged set of full resource DTOs. Both constructors pass an offset or page to the base and fill
 * Assets from the resources.
 */
using Miroro.Common.Core.Utility;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Iris.Core.Model;

namespace Iris.Core.Api.V2
{
    [DataContract(Namespace = Namespaces.Api)]
    public class ResourceSetDto : AssetSetDto<ResourceDto>
    {
        public ResourceSetDto()
        {

        }

        public ResourceSetDto(IEnumerable<Resource> pagedModels, OrderedOffset orderedOffset) : base(orderedOffset)
        {
            // Inference makes TAsset Resource here, which selects the ResourceDto branch of
            // SetAssets.
            SetAssets(pagedModels);
        }

        public ResourceSetDto(IEnumerable<Resource> pagedModels, OrderedPage orderedPage) : base(orderedPage)
        {
            SetAssets(pagedModels);
        }
    }
}

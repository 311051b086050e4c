using Miroro.Common.Core.Utility;
using System.Collections.Generic;
using Iris.Core.Model;

namespace Iris.Core.Api.V2
{
    public class ResourceSetDto : AssetSetDto<ResourceDto>
    {
        public ResourceSetDto()
        {

        }

        public ResourceSetDto(IEnumerable<Resource> pagedModels, OrderedOffset orderedOffset) : base(orderedOffset)
        {
            SetAssets(pagedModels);
        }

        public ResourceSetDto(IEnumerable<Resource> pagedModels, OrderedPage orderedPage) : base(orderedPage)
        {
            SetAssets(pagedModels);
        }
    }
}

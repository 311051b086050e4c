/*
 * Paged set of resource headers. Both constructors pass an offset or page to the base and then
 * fill Headers from the resources.
 */
using Miroro.Common.Core.Utility;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Iris.Core.Model;

namespace Iris.Core.Api.V2
{
    [DataContract(Namespace = Namespaces.Api)]
    public class ResourceHeaderSetDto : AssetHeaderSetDto<ResourceHeaderDto>
    {
        public ResourceHeaderSetDto()
        {

        }

        public ResourceHeaderSetDto(IEnumerable<Resource> pagedModels, OrderedOffset orderedOffset) : base(orderedOffset)
        {
            // TAsset is inferred as Resource from the argument type, so the Resource branch of
            // SetHeaders is taken.
            SetHeaders(pagedModels);
        }

        public ResourceHeaderSetDto(IEnumerable<Resource> pagedModels, OrderedPage orderedPage) : base(orderedPage)
        {
            SetHeaders(pagedModels);
        }
    }
}

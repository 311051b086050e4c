/*
 * Abstract paged result that holds a list of asset header DTOs. Subclasses pass an offset or page
 * to the base and then call SetHeaders, which picks the header type from the compile-time asset
 * type.
 */
using Miroro.Common.Core.Utility;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Iris.Core.Model;

namespace Iris.Core.Api.V2
{
    [DataContract(Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2", Name = "{0}Set")]
    public abstract class AssetHeaderSetDto<THeader> : PagedResultDto where THeader : AssetHeaderDto
    {
        [DataMember(Order = 6)]
        public List<THeader> Headers { get; set; }

        public AssetHeaderSetDto()
        {
            Headers = new List<THeader>();
        }

        /// <summary>
        /// In this constructor and the next, Headers stays null until SetHeaders runs.
        /// </summary>
        public AssetHeaderSetDto(OrderedOffset orderedOffset) : base(orderedOffset)
        {

        }

        public AssetHeaderSetDto(OrderedPage orderedPage) : base(orderedPage)
        {
        }

        public void SetHeaders<TAsset>(IEnumerable<TAsset> pagedModels) where TAsset : Asset
        {
            // The branch follows the type argument, not the runtime type of each element;
            // SetHeaders<Asset> gives an empty list even when every element is a Resource.
            if (typeof(TAsset) == typeof(Resource))
            {
                // THeader must be ResourceHeaderDto or one of its bases; otherwise the as cast
                // puts a null in each slot.
                Headers = pagedModels.Select(m => new ResourceHeaderDto(m as Resource) as THeader).ToList();
            }
            else if (typeof(TAsset) == typeof(Person))
            {
                Headers = pagedModels.Select(m => new PersonHeaderDto(m as Person) as THeader).ToList();
            }
            else
            {
                Headers = new List<THeader>();
            }
        }
    }
}

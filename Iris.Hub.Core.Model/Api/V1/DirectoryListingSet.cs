/*
 * Wraps a batch of Instance models as directory listings. The PagedResultDto base takes the paging
 * details from either an offset request or a page request.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Utility;

namespace Iris.Hub.Core.Api.V1
{
    [DataContract(Namespace = "http://www.datacontracts.example/Iris.Hub.Core.Api.V1")]
    public class DirectoryListingSet : PagedResultDto
    {
        [DataMember(Order = 6)]
        public List<DirectoryListingDto> Listings { get; set; }

        public DirectoryListingSet()
        {
            // Starting with an empty list means a set built this way never exposes a null
            // Listings.
            Listings = new List<DirectoryListingDto>();
        }

        public DirectoryListingSet(IEnumerable<Instance> models, OrderedOffset orderedOffset) : base(orderedOffset)
        {
            ConvertToListingDtos(models);
        }

        public DirectoryListingSet(IEnumerable<Instance> models, OrderedPage orderedPage) : base(orderedPage)
        {
            ConvertToListingDtos(models);
        }

        private void ConvertToListingDtos(IEnumerable<Instance> models)
        {
            // Produces one listing per model, in source order. A null element becomes a listing
            // whose fields are all null.
            Listings = models.Select(m => new DirectoryListingDto(m)).ToList();
        }
    }
}

/*
 * Returns one page of full resource DTOs with paging counters, mirroring the header set but
 * building a complete ResourceDto for each model. The base constructor fills the counters first,
 * then Convert builds the list in input order.
 */
namespace Iris.Core.Api.V1
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using Iris.Core.Model;
    using Miroro.Common.Core.Utility;

    [DataContract(Name = "ResourceSet", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V1")]
    public class ResourceSetDto : PagedResultDto
    {
        [DataMember(Order = 6)]
        public List<ResourceDto> Resources { get; set; }

        /// <summary>
        /// Constructes a <see cref="ResourceSetDto"/> object
        /// </summary>
        public ResourceSetDto()
        {
            // The serializer uses this constructor, so the list starts empty before any
            // deserialized data arrives; the paging constructors replace it.
            this.Resources = new List<ResourceDto>();
        }

        /// <summary>
        /// Constructes a <see cref="ResourceSetDto"/> object
        /// </summary>
        public ResourceSetDto(IEnumerable<Resource> pagedModels, OrderedOffset orderedOffset) : base(orderedOffset)
        {
            this.Convert(pagedModels);
        }

        /// <summary>
        /// Constructes a <see cref="ResourceSetDto"/> object
        /// </summary>
        public ResourceSetDto(IEnumerable<Resource> pagedModels, OrderedPage orderedPage) : base(orderedPage)
        {
            this.Convert(pagedModels);
        }

        private void Convert(IEnumerable<Resource> pagedModels)
        {
            // A null pagedModels makes Select throw ArgumentNullException; each element becomes a
            // full ResourceDto, nested collections included, so a large page produces a
            // correspondingly large response.
            this.Resources = pagedModels.Select(m => new ResourceDto(m)).ToList();
        }
    }
}

/*
 * Returns one page of resource headers together with the paging counters from PagedResultDto. The
 * paging constructors let the base fill the counters, then convert each model to a
 * ResourceHeaderDto in input order.
 */
namespace Iris.Core.Api.V1
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using Iris.Core.Model;
    using Miroro.Common.Core.Utility;

    [DataContract(Name = "ResourceHeaderSet", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V1")]
    public class ResourceHeaderSetDto : PagedResultDto
    {
        [DataMember(Order = 6)]
        public List<ResourceHeaderDto> Headers { get; set; }

        /// <summary>
        /// Constructes a <see cref="ResourceHeaderSetDto"/> object
        /// </summary>
        public ResourceHeaderSetDto()
        {
            // Only this constructor needs to start with an empty list; the paging constructors
            // replace Headers in Convert.
            this.Headers = new List<ResourceHeaderDto>();
        }

        /// <summary>
        /// Constructes a <see cref="ResourceHeaderSetDto"/> object
        /// </summary>
        public ResourceHeaderSetDto(IEnumerable<Resource> pagedModels, OrderedOffset orderedOffset) : base(orderedOffset)
        {
            // The base has already run by this point, so a null orderedOffset still leaves the
            // counters at 0 while the headers are converted.
            this.Convert(pagedModels);
        }

        /// <summary>
        /// Constructes a <see cref="ResourceHeaderSetDto"/> object
        /// </summary>
        public ResourceHeaderSetDto(IEnumerable<Resource> pagedModels, OrderedPage orderedPage) : base(orderedPage)
        {
            this.Convert(pagedModels);
        }

        private void Convert(IEnumerable<Resource> pagedModels)
        {
            // pagedModels must not be null, because Select throws ArgumentNullException; an empty
            // sequence gives an empty list, and a null element still becomes a header whose
            // members are left unset.
            this.Headers = pagedModels.Select(m => new ResourceHeaderDto(m)).ToList();
        }
    }
}

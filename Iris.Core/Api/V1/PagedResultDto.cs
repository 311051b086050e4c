/*
 * Base for paged API responses: it records where a page sits within the full result and how many
 * items and pages exist. Derived set DTOs pass an OrderedOffset or OrderedPage to a base
 * constructor and then fill their own item list. It implements IExtensibleDataObject itself
 * because it does not derive from ModelBaseDto.
 */
namespace Iris.Core.Api.V1
{
    using System.Runtime.Serialization;
    using Miroro.Common.Core.Utility;

    [DataContract(Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V1")]
    public abstract class PagedResultDto : IExtensibleDataObject
    {
        [DataMember(Order = 1)]
        public int Offset { get; set; }
        
        [DataMember(Order = 2)]
        public int Page { get; set; }

        [DataMember(Order = 3)]
        public int ItemCount { get; set; }

        [DataMember(Order = 4)]
        public int PageCount { get; set; }

        [DataMember(Order = 5)]
        public int PageItemCount { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Constructes a <see cref="PagedResultDto"/> object
        /// </summary>
        public PagedResultDto()
        {

        }

        /// <summary>
        /// Constructes a <see cref="OrderedOffset"/> object
        /// </summary>
        public PagedResultDto(OrderedOffset orderedOffset)
        {
            // A null paging source leaves every counter at 0.
            if (orderedOffset == null) return;

            this.Offset = orderedOffset.Offset;
            // The .Value reads require ItemCount, PageCount and PageItemCount to hold values; an
            // empty nullable throws InvalidOperationException here.
            this.ItemCount = orderedOffset.ItemCount.Value;
            this.PageCount = orderedOffset.PageCount.Value;
            this.PageItemCount = orderedOffset.PageItemCount.Value;
        }

        /// <summary>
        /// Constructes a <see cref="OrderedPage"/> object
        /// </summary>
        public PagedResultDto(OrderedPage orderedPage) : this(orderedPage as OrderedOffset)
        {
            // The chained constructor has already filled the offset counters from the cast
            // argument, so this step only adds Page.
            if (orderedPage == null) return;

            this.Page = orderedPage.Page;
        }
    }
}

/*
 * Carries paging metadata for API results, copied from OrderedOffset or OrderedPage objects. The
 * page constructor casts to OrderedOffset, chains to the offset constructor for the shared fields,
 * and then adds Page. A null argument leaves every field at zero, as the parameterless constructor
 * does.
 */
using System.Runtime.Serialization;
using Miroro.Common.Core.Utility;

namespace Iris.Hub.Core.Api.V1
{
    [DataContract(Namespace = Namespaces.Api)]
    public class PagedResultDto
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

        public PagedResultDto() { }

        public PagedResultDto(OrderedOffset orderedOffset)
        {
            if (orderedOffset == null)
                return;

            Offset = orderedOffset.Offset;
            ItemCount = orderedOffset.ItemCount.Value;
            PageCount = orderedOffset.PageCount.Value;
            PageItemCount = orderedOffset.PageItemCount.Value;
        }

        public PagedResultDto(OrderedPage orderedPage) : this((OrderedOffset)orderedPage)
        {
            // Repeated because the chained constructor's null return does not stop this body.
            if (orderedPage == null)
                return;

            Page = orderedPage.Page;
        }
    }
}

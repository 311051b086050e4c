/*
 * Paged set of person headers. Both constructors pass an offset or page to the base and fill
 * Headers through the Person branch of SetHeaders.
 */
using Miroro.Common.Core.Utility;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Iris.Core.Model;

namespace Iris.Core.Api.V2
{
    [DataContract(Namespace = Namespaces.Api)]
    public class PersonHeaderSetDto : AssetHeaderSetDto<PersonHeaderDto>
    {
        /// <summary>
        /// Through the implicit base() call, Headers begins as an empty list rather than null.
        /// </summary>
        public PersonHeaderSetDto()
        {

        }

        public PersonHeaderSetDto(IEnumerable<Person> pagedModels, OrderedOffset orderedOffset) : base(orderedOffset)
        {
            SetHeaders<Person>(pagedModels);
        }

        public PersonHeaderSetDto(IEnumerable<Person> pagedModels, OrderedPage orderedPage) : base(orderedPage)
        {
            SetHeaders<Person>(pagedModels);
        }
    }
}

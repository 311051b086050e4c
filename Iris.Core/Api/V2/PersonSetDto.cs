/*
 * Paged set of full person DTOs. Both constructors pass an offset or page to the base and fill
 * Assets through the Person branch.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Iris.Core.Model;
using Miroro.Common.Core.Utility;

namespace Iris.Core.Api.V2
{
    [DataContract(Namespace = Namespaces.Api)]
    public class PersonSetDto : AssetSetDto<PersonDto>
    {
        /// <summary>
        /// Through the implicit base() call, Assets begins as an empty list.
        /// </summary>
        public PersonSetDto()
        {

        }

        public PersonSetDto(IEnumerable<Person> pagedModels, OrderedOffset orderedOffset) : base(orderedOffset)
        {
            SetAssets<Person>(pagedModels);
        }

        public PersonSetDto(IEnumerable<Person> pagedModels, OrderedPage orderedPage) : base(orderedPage)
        {
            SetAssets<Person>(pagedModels);
        }
    }
}

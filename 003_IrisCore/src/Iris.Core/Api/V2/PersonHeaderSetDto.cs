using Miroro.Common.Core.Utility;
using System.Collections.Generic;
using Iris.Core.Model;

namespace Iris.Core.Api.V2
{
    public class PersonHeaderSetDto : AssetHeaderSetDto<PersonHeaderDto>
    {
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

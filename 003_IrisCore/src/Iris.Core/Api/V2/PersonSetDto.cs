using System.Collections.Generic;
using Iris.Core.Model;
using Miroro.Common.Core.Utility;

namespace Iris.Core.Api.V2
{
    public class PersonSetDto : AssetSetDto<PersonDto>
    {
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

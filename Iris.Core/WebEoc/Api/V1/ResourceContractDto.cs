/*
 * Serializes a resource contract as a join child row carrying its daily cost. CostPerDay is copied
 * only from a ResourceContract model, and otherwise the nullable field stays null.
 */
using Iris.Core.Model;
using System.Runtime.Serialization;

namespace Iris.Core.WebEoc.Api.V1
{
    [DataContract(Name = "data")]
    public class ResourceContractDto : ModelChildJoinDto
    {
        #region DataMembers

        [DataMember(Order = 1)]
        public decimal? ResourceContract_CostPerDay { get; set; }

        #endregion
        #region Constructors

        public ResourceContractDto() : base() { }

        public ResourceContractDto(ModelChildJoinDtoArgs args)
            : base(args)
        {
            if (args != null && args.Model != null && args.Model is ResourceContract)
            {
                var model = (ResourceContract)args.Model;

                ResourceContract_CostPerDay = model.CostPerDay;
            }
        }

        #endregion
    }
}

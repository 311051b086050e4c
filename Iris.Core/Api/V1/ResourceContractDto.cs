/*
 * Attaches a contract to a resource together with its optional daily cost, wrapping the contract
 * for the API.
 */
namespace Iris.Core.Api.V1
{
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using Iris.Core.Model;

    [DataContract(Name = "ResourceContract", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V1")]
    public class ResourceContractDto : ModelBaseDto
    {
        [DataMember(Order = 0)]
        public ContractDto Contract { get; set; }

        /// <summary>
        /// The n2 format adds group separators and two decimals, for example 1234.5 shows as
        /// 1,234.50 in an English culture; null shows nothing.
        /// </summary>
        [DataMember(Order = 1)]
        [Display(Name = "Cost Per Day")]
        [DisplayFormat(DataFormatString = "{0:n2}")]
        public decimal? CostPerDay { get; set; }

        /// <summary>
        /// Constructes a <see cref="ResourceContractDto"/> object
        /// </summary>
        public ResourceContractDto()
        {

        }

        /// <summary>
        /// Constructes a <see cref="ResourceContract"/> object
        /// </summary>
        public ResourceContractDto(ResourceContract model)
        {
            if (model == null) return;

            // Contract is always wrapped, with no null check on model.Contract; CostPerDay is
            // copied as is, null included.
            this.Contract = new ContractDto(model.Contract);
            this.CostPerDay = model.CostPerDay;
        }
    }
}

/*
 * Extends the entity DTO with the owning organization's id and name, copied from a ModelOrgEntity
 * after the base has copied Id and Name. Derived DTOs continue numbering their members from Order
 * 4.
 */
namespace Iris.Core.Api.V1
{
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using Iris.Core.Model;
    using Miroro.Common.Core.Model;

    [DataContract(Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V1")]
    public abstract class ModelOrgEntityDto : ModelEntityDto
    {
        [DataMember(Order = 2)]
        public int OrgId { get; set; }

        [DataMember(Order = 3)]
        [Display(Name = "Organization")]
        public string OrgName { get; set; }

        /// <summary>
        /// Constructes a <see cref="ModelOrgEntityDto"/> object
        /// </summary>
        public ModelOrgEntityDto()
        {

        }

        /// <summary>
        /// Constructes a <see cref="ModelOrgEntity"/> object
        /// </summary>
        public ModelOrgEntityDto(ModelOrgEntity model) : base(model)
        {
            // The base constructor has already handled Id and Name, so a null model here simply
            // leaves OrgId and OrgName at 0 and null.
            if (model == null) return;

            this.OrgId = model.OrgId;
            this.OrgName = model.OrgName;
        }
    }
}

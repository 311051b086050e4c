/*
 * Publishes a manufacturer as an organization-scoped entity plus a free-text Description, reusing
 * the inherited Id, Name, OrgId and OrgName members.
 */
namespace Iris.Core.Api.V1
{
    using System.Runtime.Serialization;
    using Iris.Core.Model;

    [DataContract(Name = "Manufacturer", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V1")]
    public class ManufacturerDto : ModelOrgEntityDto
    {
        [DataMember(Order = 4)]
        public string Description { get; set; }

        /// <summary>
        /// Constructes a <see cref="ManufacturerDto"/> object
        /// </summary>
        public ManufacturerDto()
        {

        }

        /// <summary>
        /// Constructes a <see cref="Manufacturer"/> object
        /// </summary>
        public ManufacturerDto(Manufacturer model) : base(model)
        {
            // After the base copy, only Description is left to fill; a null model leaves it null.
            if (model == null) return;

            this.Description = model.Description;
        }
    }
}

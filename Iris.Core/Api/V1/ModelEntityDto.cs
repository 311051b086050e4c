/*
 * Adds the numeric Id and Name members shared by every entity DTO, copied from any IModelEntity.
 * Derived DTOs chain to the model constructor, so these two values are set before their own
 * fields.
 */
namespace Iris.Core.Api.V1
{
    using System.Runtime.Serialization;
    using Miroro.Common.Core.Model;

    [DataContract(Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V1")]
    public abstract class ModelEntityDto : ModelBaseDto
    {
        /// <summary>
        /// Order 0 and 1 make Id and Name the first members written for every derived contract.
        /// </summary>
        [DataMember(Order = 0)]
        public int Id { get; set; }

        [DataMember(Order = 1)]
        public string Name { get; set; }

        /// <summary>
        /// Constructes a <see cref="ModelEntityDto"/> object
        /// </summary>
        public ModelEntityDto()
        {

        }

        /// <summary>
        /// Constructes a <see cref="IModelEntity"/> object
        /// </summary>
        public ModelEntityDto(IModelEntity model)
        {
            if (model == null) return;

            this.Id = model.Id;
            this.Name = model.Name;
        }
    }
}

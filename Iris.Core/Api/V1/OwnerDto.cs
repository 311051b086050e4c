namespace Iris.Core.Api.V1
{
    using System.Runtime.Serialization;
    using Iris.Core.Model;

    /// <summary>
    /// Owner record scoped to an org. Description sits at Order 4, after the inherited members.
    /// </summary>
    [DataContract(Name = "Owner", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V1")]
    public class OwnerDto : ModelOrgEntityDto
    {
        [DataMember(Order = 4)]
        public string Description { get; set; }

        /// <summary>
        /// Constructes a <see cref="OwnerDto"/> object
        /// </summary>
        public OwnerDto()
        {

        }

        /// <summary>
        /// Constructes a <see cref="Owner"/> object
        /// </summary>
        public OwnerDto(Owner model) : base(model)
        {
            // A null model leaves Description null and OrgId 0.
            if (model == null) return;

            this.Description = model.Description;
        }

    }
}

/*
 * Gives a compact summary of a resource for list views: the inherited Id, Name, OrgId and OrgName
 * plus Alias and the status name.
 */
namespace Iris.Core.Api.V1
{
    using System.Runtime.Serialization;
    using Iris.Core.Model;

    [DataContract(Name = "ResourceHeader", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V1")]
    public class ResourceHeaderDto : ModelOrgEntityDto
    {
        [DataMember(Order = 4)]
        public string Alias { get; set; }

        [DataMember(Order = 5)]
        public string Status { get; set; }

        /// <summary>
        /// Constructes a <see cref="ResourceHeaderDto"/> object
        /// </summary>
        public ResourceHeaderDto()
        {

        }

        /// <summary>
        /// Constructes a <see cref="Resource"/> object
        /// </summary>
        public ResourceHeaderDto(Resource model) : base(model)
        {
            // The status is read through model.Status, so the early return guards that
            // dereference; when Status is null, Alias is left unset as well, even though the base
            // members are already filled.
            if (model == null || model.Status == null) return;

            this.Alias = model.Alias;
            this.Status = model.Status.Name;
        }
    }
}

namespace Iris.Core.Api.V1
{
    using System.Runtime.Serialization;
    using Iris.Core.Model;
    using Miroro.Common.Core.Model;

    /// <summary>
    /// Carries only the inherited Id and Name. The model constructor adds nothing beyond the base
    /// mapping.
    /// </summary>
    [DataContract(Name = "Org", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V1")]
    public class OrgDto : ModelEntityDto
    {
        /// <summary>
        /// Constructes a <see cref="OrgDto" /> object
        /// </summary>
        public OrgDto()
        {

        }

        /// <summary>
        /// Constructs a <see cref="Org" /> object
        /// </summary>
        public OrgDto(Org model) : base(model)
        {

        }
    }
}

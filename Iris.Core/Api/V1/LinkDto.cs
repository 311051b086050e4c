namespace Iris.Core.Api.V1
{
    using System.Runtime.Serialization;
    using Miroro.Common.Core.Model;

    /// <summary>
    /// Id and Name come from ModelEntityDto at Orders 0 and 1, so Address continues at 2.
    /// </summary>
    [DataContract(Name = "Link", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V1")]
    public class LinkDto : ModelEntityDto
    {
        [DataMember(Order = 2)]
        public string Address { get; set; }

        /// <summary>
        /// Constructs a <see cref="LinkDto" /> object
        /// </summary>
        public LinkDto()
        {

        }

        /// <summary>
        /// Constructs a <see cref="Link" /> object
        /// </summary>
        public LinkDto(Link model) : base(model)
        {
            // The base constructor has already run on the null model, leaving Id 0 and Name null.
            if (model == null) return;

            this.Address = model.Address;
        }
    }
}

using Iris.Core.Model;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Iris.Core.Api.V1
{
    /// <summary>Organization entity details data transfer object.</summary>
    [DataContract(Name = "Contract", Namespace = Namespaces.Api)]
    public class ContractDto : ModelOrgEntityDto
    {
        /// <summary>Gets or sets the description.</summary>
        /// <value>The description.</value>
        [DataMember(Order = 4)]
        public string Description { get; set; }

        /// <summary>Gets or sets the links.</summary>
        /// <value>The links.</value>
        [DataMember(Order = 5)]
        public List<LinkDto> Links { get; set; }

        /// <summary>Initializes a new instance of the <see cref="ContractDto"/> class.</summary>
        public ContractDto()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="ContractDto"/> class.</summary>
        /// <param name="model">The model.</param>
        public ContractDto(Contract model)
            : base(model)
        {
            // With a null model, Description and Links stay unset. Otherwise Links is never null,
            // and it is empty when the model has no links.
            if (model == null)
            {
                return;
            }

            Description = model.Description;
            Links = new List<LinkDto>();
            if (model.Links != null)
            {
                // Each link row is mapped from its nested Link.
                Links.AddRange(model.Links.Select(m => new LinkDto(m.Link)));
            }
        }
    }
}

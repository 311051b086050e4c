/*
 * Copies a resource reference's order and text into the legacy API contract ResourceReference,
 * under the Resource schema namespace.
 */
using System.Runtime.Serialization;
using Belrelin.Core.Model.Resource;

namespace Belrelin.Core.Api.Legacy
{
    [DataContract(Name = "ResourceReference", Namespace = Namespaces.ApiResource)]
    public class DefinitionResourceReferenceDto
    {
        [DataMember]
        public int Order { get; set; }
        [DataMember]
        public string Reference { get; set; }

        public DefinitionResourceReferenceDto() { }
        public DefinitionResourceReferenceDto(DefinitionResourceReference model)
        {
            // A null model leaves Order at 0 and Reference null.
            if (model == null) return;

            Order = model.Order;
            Reference = model.Reference;
        }
    }
}

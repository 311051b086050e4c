/*
 * Copies a resource comment's order and text into the legacy API contract ResourceComment, under
 * the Resource schema namespace.
 */
using System.Runtime.Serialization;
using Belrelin.Core.Model.Resource;

namespace Belrelin.Core.Api.Legacy
{
    [DataContract(Name = "ResourceComment", Namespace = Namespaces.ApiResource)]
    public class DefinitionResourceCommentDto
    {
        [DataMember]
        public int Order { get; set; }
        [DataMember]
        public string Comment { get; set; }

        public DefinitionResourceCommentDto() { }
        public DefinitionResourceCommentDto(DefinitionResourceComment model)
        {
            // A null model yields Order 0 and a null Comment.
            if (model == null) return;

            Order = model.Order;
            Comment = model.Comment;
        }
    }
}

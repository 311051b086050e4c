/*
 * Copies a resource comment's order and text into a V1 data contract, serialized Order then
 * Comment. A null model yields Order 0 and a null Comment.
 */
using Belrelin.Core.Model.Resource;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V1
{
    [DataContract(Name = "ResourceComment", Namespace = "http://www.solvilin.org/Belrelin.Core.Api.V1")]
    public class DefinitionResourceCommentDto
    {
        [DataMember(Order = 0)]
        public int Order
        {
            get;
            set;
        }

        [DataMember(Order = 1)]
        public string Comment { get; set; }

        public DefinitionResourceCommentDto() { }

        public DefinitionResourceCommentDto(DefinitionResourceComment model)
        {
            if (model == null)
                return;

            // No ordering is applied here; the parent DTO adds comments in the model's enumeration
            // order.
            Order = model.Order;
            Comment = model.Comment;
        }
    }
}

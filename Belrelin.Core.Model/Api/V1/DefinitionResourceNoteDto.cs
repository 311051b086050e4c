/*
 * Copies a resource note's order and text into a V1 data contract, serialized Order then Note. A
 * null model yields Order 0 and Note null.
 */
using Belrelin.Core.Model.Resource;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V1
{
    [DataContract(Name = "ResourceNote", Namespace = "http://www.solvilin.org/Belrelin.Core.Api.V1")]
    public class DefinitionResourceNoteDto
    {
        [DataMember(Order = 0)]
        public int Order
        {
            get;
            set;
        }

        [DataMember(Order = 1)]
        public string Note { get; set; }

        public DefinitionResourceNoteDto() { }

        public DefinitionResourceNoteDto(DefinitionResourceNote model)
        {
            if (model == null)
                return;

            // Notes are not re-sorted by the parent, so Order is what a client uses to sequence
            // them.
            Order = model.Order;
            Note = model.Note;
        }
    }
}

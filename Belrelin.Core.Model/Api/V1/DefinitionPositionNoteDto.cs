/*
 * Copies a position note's order and text into a V1 data contract, serialized Order first, then
 * Note. A null model gives an instance with Order 0 and a null Note.
 */
using Belrelin.Core.Model.Position;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V1
{
    [DataContract(Name = "PositionNote", Namespace = "http://www.solvilin.org/Belrelin.Core.Api.V1")]
    public class DefinitionPositionNoteDto
    {
        [DataMember(Order = 0)]
        public int Order
        {
            get;
            set;
        }

        [DataMember(Order = 1)]
        public string Note { get; set; }

        public DefinitionPositionNoteDto() { }

        public DefinitionPositionNoteDto(DefinitionPositionNote model)
        {
            // This guard makes the mapping tolerate a missing note rather than throw.
            if (model == null)
                return;

            Order = model.Order;
            Note = model.Note;
        }
    }
}

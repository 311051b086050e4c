/*
 * Copies a resource note's order and text into the legacy API contract ResourceNote, under the
 * Resource schema namespace.
 */
using System.Runtime.Serialization;
using Belrelin.Core.Model.Resource;

namespace Belrelin.Core.Api.Legacy
{
    [DataContract(Name = "ResourceNote", Namespace = Namespaces.ApiResource)]
    public class DefinitionResourceNoteDto
    {
        [DataMember]
        public int Order { get; set; }
        [DataMember]
        public string Note { get; set; }

        public DefinitionResourceNoteDto() { }
        public DefinitionResourceNoteDto(DefinitionResourceNote model)
        {
            // A null model leaves Order at 0 and Note null.
            if (model == null) return;

            Order = model.Order;
            Note = model.Note;
        }
    }
}

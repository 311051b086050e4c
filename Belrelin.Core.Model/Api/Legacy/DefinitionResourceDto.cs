/*
 * Maps a DefinitionResource model into its legacy data contract, adding resource fields on top of
 * the shared ones the DefinitionDto constructor copies first. Referenced Category and Kind
 * entities are reduced to their names, and each child collection becomes a fresh list of child
 * DTOs. Capabilities are sorted by their Order, while the other lists follow the model's
 * enumeration order.
 */
namespace Belrelin.Core.Api.Legacy
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// This contract sits under a different XML namespace than the base Definition contract, and
    /// the serializer writes the inherited members first.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Belrelin.Core.Model.Resource", Name = "ResourceDefinition")]
    public class DefinitionResourceDto : DefinitionDto
    {
        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Category { get; set; }

        [DataMember]
        public string Kind { get; set; }

        [DataMember]
        public string OverallFunction { get; set; }

        [DataMember]
        public string CompositionOrdering { get; set; }

        [DataMember]
        public List<DefinitionResourceCoreCapabilityDto> CoreCapabilities { get; set; }

        [DataMember]
        public List<DefinitionResourceCapabilityDto> Capabilities { get; set; }

        [DataMember]
        public List<DefinitionResourceCommentDto> Comments { get; set; }

        [DataMember]
        public List<DefinitionResourceReferenceDto> References { get; set; }

        [DataMember]
        public List<DefinitionResourceNoteDto> Notes { get; set; }

        public DefinitionResourceDto()
        {
            // entity serializer
        }

        /// <summary>
        /// A null model leaves all lists here null. Category, Kind and every collection on the
        /// model must be non-null, because they are dereferenced or enumerated without checks.
        /// </summary>
        public DefinitionResourceDto(Core.Model.Resource.DefinitionResource model)
            : base(model)
        {
            if (model is null) { return; }

            Description = model.Description;
            Category = model.Category.Name;
            Kind = model.Kind.Name;
            OverallFunction = model.OverallFunction;
            CompositionOrdering = model.CompositionOrdering;
            CoreCapabilities = new List<DefinitionResourceCoreCapabilityDto>();
            foreach (var cc in model.CoreCapabilities)
            {
                CoreCapabilities.Add(new DefinitionResourceCoreCapabilityDto(cc));
            }

            Capabilities = new List<DefinitionResourceCapabilityDto>();
            // OrderBy is stable, so capabilities that share an Order keep their source sequence;
            // for example, orders 3, 1, 3 from X, Y, Z come out as Y, X, Z.
            foreach (var capability in model.Capabilities.OrderBy(m => m.Order))
            {
                Capabilities.Add(new DefinitionResourceCapabilityDto(capability));
            }

            Comments = new List<DefinitionResourceCommentDto>();
            foreach (var comment in model.Comments)
            {
                Comments.Add(new DefinitionResourceCommentDto(comment));
            }

            References = new List<DefinitionResourceReferenceDto>();
            foreach (var reference in model.References)
            {
                References.Add(new DefinitionResourceReferenceDto(reference));
            }

            Notes = new List<DefinitionResourceNoteDto>();
            foreach (var note in model.Notes)
            {
                Notes.Add(new DefinitionResourceNoteDto(note));
            }
        }
    }
}

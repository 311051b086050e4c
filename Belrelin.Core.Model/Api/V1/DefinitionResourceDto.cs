/*
 * Builds the V1 resource definition contract. The base DefinitionDto constructor runs first with
 * the same model, then this type adds its scalar fields and converts each child collection by
 * running every element through its own DTO constructor. Its DataMember orders start at 11, so
 * these members follow the base members in the serialized output. Only the capabilities are
 * re-sorted; every other list keeps the model's order.
 */
using Belrelin.Core.Model.Resource;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V1
{
    [DataContract(Name = "ResourceDefinition", Namespace = "http://www.solvilin.org/Belrelin.Core.Api.V1")]
    public class DefinitionResourceDto : DefinitionDto
    {
        [DataMember(Order = 11)]
        public List<DefinitionResourceCoreCapabilityDto> SupportingCoreCapabilities { get; set; }

        [DataMember(Order = 12)]
        public string Description { get; set; }

        [DataMember(Order = 13)]
        public string Category { get; set; }

        [DataMember(Order = 14)]
        public string Kind { get; set; }

        [DataMember(Order = 15)]
        public string OverallFunction { get; set; }

        [DataMember(Order = 16)]
        public string CompositionOrdering { get; set; }

        [DataMember(Order = 17)]
        public List<DefinitionResourceCapabilityDto> Capabilities { get; set; }

        [DataMember(Order = 18)]
        public List<DefinitionResourceCommentDto> Comments { get; set; }

        [DataMember(Order = 19)]
        public List<DefinitionResourceReferenceDto> References { get; set; }

        [DataMember(Order = 20)]
        public List<DefinitionResourceNoteDto> Notes { get; set; }

        public DefinitionResourceDto() { }

        /// <summary>
        /// The base constructor runs before this body, even for a null model.
        /// </summary>
        public DefinitionResourceDto(DefinitionResource model) : base(model)
        {
            // On a null model the body exits, leaving every list null, not empty. Clients should
            // be ready for missing collections.
            if (model == null)
                return;

            Description = model.Description;
            // Category and Kind are flattened to their names, so both must be non-null on a
            // non-null model.
            Category = model.Category.Name;
            Kind = model.Kind.Name;
            OverallFunction = model.OverallFunction;
            CompositionOrdering = model.CompositionOrdering;

            // Each list is created fresh before filling, so an empty model collection serializes
            // as an empty list.
            SupportingCoreCapabilities = new List<DefinitionResourceCoreCapabilityDto>();
            foreach (DefinitionResourceCoreCapability r in model.CoreCapabilities)
                SupportingCoreCapabilities.Add(new DefinitionResourceCoreCapabilityDto(r));

            Capabilities = new List<DefinitionResourceCapabilityDto>();
            // OrderBy is a stable sort. Capabilities with orders 3, 1, 1 come out as 1, 1, 3, and
            // the two entries with order 1 keep their original relative order.
            foreach (DefinitionResourceCapability T in model.Capabilities.OrderBy(m => m.Order))
                Capabilities.Add(new DefinitionResourceCapabilityDto(T));

            Comments = new List<DefinitionResourceCommentDto>();
            foreach (DefinitionResourceComment m in model.Comments)
                Comments.Add(new DefinitionResourceCommentDto(m));

            References = new List<DefinitionResourceReferenceDto>();
            foreach (DefinitionResourceReference r in model.References)
                References.Add(new DefinitionResourceReferenceDto(r));

            Notes = new List<DefinitionResourceNoteDto>();
            foreach (DefinitionResourceNote r in model.Notes)
                Notes.Add(new DefinitionResourceNoteDto(r));
        }
    }
}

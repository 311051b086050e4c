/*
 * Builds the V2 position definition contract on top of the shared DefinitionDto fields. The base
 * constructor maps the common members, then this body copies the team and unit flags and texts,
 * and converts each child collection by running every element through its own DTO constructor.
 * Member orders 11 to 21 follow the base's 0 to 10 in the output.
 */
using Belrelin.Core.Model.Position;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V2
{
    [DataContract(Name = "PositionDefinition", Namespace = Namespaces.Api)]
    public class DefinitionPositionDto : DefinitionDto
    {
        [DataMember(Order = 11)]
        public List<DefinitionPositionCoreCapabilityDto> SupportingCoreCapabilities { get; set; }

        [DataMember(Order = 12)]
        public List<DefinitionPositionTypeDto> Types { get; set; }

        [DataMember(Order = 13)]
        public List<DefinitionPositionCategoryDto> Categories { get; set; }

        [DataMember(Order = 14)]
        public bool IsIndividual { get; set; }

        [DataMember(Order = 15)]
        public bool IsWithTeam { get; set; }

        [DataMember(Order = 16)]
        public string Team { get; set; }

        [DataMember(Order = 17)]
        public bool IsWithUnit { get; set; }

        [DataMember(Order = 18)]
        public string Unit { get; set; }

        [DataMember(Order = 19)]
        public List<DefinitionPositionOrderingDto> OrderingSpecifications { get; set; }

        [DataMember(Order = 20)]
        public List<DefinitionPositionReferenceDto> References { get; set; }

        [DataMember(Order = 21)]
        public List<DefinitionPositionNoteDto> Notes { get; set; }

        public DefinitionPositionDto() { }

        /// <summary>
        /// The base constructor runs first with the same model, even when it is null.
        /// </summary>
        public DefinitionPositionDto(DefinitionPosition model) : base(model)
        {
            // Exiting early on null leaves every list null and the booleans false.
            if (model == null)
                return;

            IsIndividual = model.IsIndividual;
            IsWithTeam = model.IsWithTeam;
            // Team and Unit are copied as text regardless of the IsWithTeam and IsWithUnit flags;
            // no consistency between them is enforced here.
            Team = model.Team;
            IsWithUnit = model.IsWithUnit;
            Unit = model.Unit;

            // Each list is created fresh, so an empty model collection serializes as an empty
            // list.
            SupportingCoreCapabilities = new List<DefinitionPositionCoreCapabilityDto>();
            foreach (DefinitionPositionCoreCapability r in model.CoreCapabilities)
                SupportingCoreCapabilities.Add(new DefinitionPositionCoreCapabilityDto(r));

            Types = new List<DefinitionPositionTypeDto>();
            foreach (DefinitionPositionType T in model.Types)
                Types.Add(new DefinitionPositionTypeDto(T));

            Categories = new List<DefinitionPositionCategoryDto>();
            // Only categories are re-sorted. OrderBy is stable, so orders 2, 1, 2 become 1, 2, 2
            // with the two 2s in their original order. The other lists keep the model's order.
            foreach (DefinitionPositionCategory c in model.Categories.OrderBy<DefinitionPositionCategory, int>(m => m.Order))
                Categories.Add(new DefinitionPositionCategoryDto(c));

            // Ordering specifications, references and notes keep their own Order values, which
            // clients can use for sequencing.
            OrderingSpecifications = new List<DefinitionPositionOrderingDto>();
            foreach (DefinitionPositionOrdering r in model.OrderingSpecifications)
                OrderingSpecifications.Add(new DefinitionPositionOrderingDto(r));

            References = new List<DefinitionPositionReferenceDto>();
            foreach (DefinitionPositionReference r in model.References)
                References.Add(new DefinitionPositionReferenceDto(r));

            Notes = new List<DefinitionPositionNoteDto>();
            foreach (DefinitionPositionNote r in model.Notes)
                Notes.Add(new DefinitionPositionNoteDto(r));
        }
    }
}

/*
 * Maps the core Definition model and its position subtype into serializable data-contract objects,
 * and compares lightweight definition headers by their identifier. Each DTO class other than
 * DefinitionHeader has two ways to be built: a parameterless constructor that leaves every member
 * at its default, and a mapping constructor that copies and flattens a model. In the mapping path,
 * referenced entities collapse to their Name and child collections become lists of child DTOs.
 * Derived DTOs call the base mapping constructor first, so shared definition fields are filled
 * before subtype fields. GetDto picks the concrete DTO from the model's runtime type.
 */
namespace Belrelin.Core.Api.Legacy
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// The contract Name and Namespace, not the class name, decide the element and type names on
    /// the wire. Renaming the class is harmless, but editing these strings changes what clients
    /// must send and expect. With no Order on the data members, the serializer writes them in
    /// alphabetical order.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Belrelin.Core.Model", Name = "Definition")]
    public class DefinitionDto : IExtensibleDataObject
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Tier { get; set; }

        [DataMember]
        public string BrarotraId { get; set; }

        [DataMember]
        public string Status { get; set; }

        [DataMember]
        public string StatusDescription { get; set; }

        [DataMember]
        public DateTime Updated { get; set; }

        [DataMember]
        public DateTime? Released { get; set; }

        [DataMember]
        public string Discipline { get; set; }

        [DataMember]
        public int DisciplineNumber { get; set; }

        [DataMember]
        public string CoreCapabilityPrimary { get; set; }

        [DataMember]
        public string CoreCapabilitySecondary { get; set; }

        /// <summary>
        /// DataContractSerializer fills this with any elements it does not recognise while reading
        /// and writes them back on output, so a round trip through this type keeps members the
        /// class does not declare.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public DefinitionDto()
        {
            // entity serializer
        }

        /// <summary>
        /// A null model returns before any assignment, leaving the same defaults an empty object
        /// would have. Status, Category and CoreCapabilityPrimary are dereferenced directly, so
        /// they must be set. Only the secondary capability tolerates null, in which case
        /// CoreCapabilitySecondary is null.
        /// </summary>
        public DefinitionDto(Core.Model.Definition model)
        {
            if (model is null) { return; }

            Name = model.Name;
            // The explicit cast exposes Tier as its numeric value.
            Tier = (int)(model.Tier);
            BrarotraId = model.FemaId;
            Status = model.Status.Name;
            StatusDescription = model.Status.Description;
            Updated = model.Updated;
            Released = model.Released;
            // Flattens the category into two members: its Name travels as Discipline and its
            // Number as DisciplineNumber.
            Discipline = model.Category.Name;
            DisciplineNumber = model.Category.Number;
            CoreCapabilityPrimary = model.CoreCapabilityPrimary.Name;
            CoreCapabilitySecondary = model.CoreCapabilitySecondary?.Name;
        }

        /// <summary>
        /// Dispatches on the runtime type of the argument, not on TDef, so a DefinitionResource
        /// passed as a plain Definition still yields a DefinitionResourceDto. A null model fails
        /// both type tests and reaches the exception instead of returning null, as does any other
        /// Definition subtype.
        /// </summary>
        public static DefinitionDto GetDto<TDef>(TDef model)
            where TDef : Core.Model.Definition
        {
            if (model is Core.Model.Resource.DefinitionResource)
            {
                return new DefinitionResourceDto(model as Core.Model.Resource.DefinitionResource);
            }

            if (model is Core.Model.Position.DefinitionPosition)
            {
                return new DefinitionPositionDto(model as Core.Model.Position.DefinitionPosition);
            }

            throw new Exception("Invalid definition type");
        }
    }

    /// <summary>
    /// Identity is the BrarotraId alone, compared ordinally and without regard to case; Name and
    /// Status play no part. Two headers with ids "ab-1" and "AB-1" are equal and hash alike, so a
    /// HashSet or Distinct keeps only the first one.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Belrelin.Core.Model")]
    public class DefinitionHeader
    {
        [DataMember]
        public string BrarotraId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Status { get; set; }

        /// <summary>
        /// Uses the same comparer as Equals, so equal headers always produce equal hash codes; a
        /// null BrarotraId makes the comparer throw ArgumentNullException.
        /// </summary>
        public override int GetHashCode()
        {
            return System.StringComparer.OrdinalIgnoreCase.GetHashCode(this.BrarotraId);
        }

        public override bool Equals(object obj)
        {
            // An instance of DefinitionHeader or any subclass passes this test; everything else,
            // including null, is unequal.
            if (!(obj is DefinitionHeader) || obj is null)
            {
                return false;
            }

            // The other header's BrarotraId is the receiver of the Equals call, so it must be
            // non-null.
            return (obj as DefinitionHeader).BrarotraId.Equals(this.BrarotraId, System.StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Derives from DefinitionDto under its own contract namespace and name; the serializer writes
    /// the inherited members before the ones declared here.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Belrelin.Core.Model.Position", Name = "PositionDefinition")]
    public class DefinitionPositionDto : DefinitionDto
    {
        [DataMember]
        public bool IsIndividual { get; set; }

        [DataMember]
        public bool IsWithTeam { get; set; }

        [DataMember]
        public string Team { get; set; }

        [DataMember]
        public bool IsWithUnit { get; set; }

        [DataMember]
        public string Unit { get; set; }

        [DataMember]
        public List<DefinitionPositionCoreCapabilityDto> CoreCapabilities { get; set; }

        [DataMember]
        public List<DefinitionPositionTypeDto> Types { get; set; }

        [DataMember]
        public List<DefinitionPositionCategoryDto> Categories { get; set; }

        [DataMember]
        public List<DefinitionPositionOrderingDto> OrderingSpecifications { get; set; }

        [DataMember]
        public List<DefinitionPositionReferenceDto> References { get; set; }

        [DataMember]
        public List<DefinitionPositionNoteDto> Notes { get; set; }

        public DefinitionPositionDto()
        {
            // entity serializer
        }

        /// <summary>
        /// The base constructor has already run with the same model by the time this body executes.
        /// Returning on null leaves every list here null rather than empty, so consumers must
        /// handle both cases. Each model collection is enumerated directly and must be non-null.
        /// </summary>
        public DefinitionPositionDto(Core.Model.Position.DefinitionPosition model)
            : base(model)
        {
            if (model is null) { return; }

            IsIndividual = model.IsIndividual;
            IsWithTeam = model.IsWithTeam;
            Team = model.Team;
            IsWithUnit = model.IsWithUnit;
            Unit = model.Unit;
            CoreCapabilities = new List<DefinitionPositionCoreCapabilityDto>();
            foreach (var cc in model.CoreCapabilities)
            {
                CoreCapabilities.Add(new DefinitionPositionCoreCapabilityDto(cc));
            }

            Types = new List<DefinitionPositionTypeDto>();
            foreach (var type in model.Types)
            {
                Types.Add(new DefinitionPositionTypeDto(type));
            }

            Categories = new List<DefinitionPositionCategoryDto>();
            // Only categories are re-sorted, by Order. OrderBy is stable, so categories with
            // orders 2, 1, 1 from A, B, C come out as B, C, A. The other lists keep the order the
            // model yields.
            foreach (var category in model.Categories.OrderBy(m => m.Order))
            {
                Categories.Add(new DefinitionPositionCategoryDto(category));
            }

            OrderingSpecifications = new List<DefinitionPositionOrderingDto>();
            foreach (var ordering in model.OrderingSpecifications)
            {
                OrderingSpecifications.Add(new DefinitionPositionOrderingDto(ordering));
            }

            References = new List<DefinitionPositionReferenceDto>();
            foreach (var reference in model.References)
            {
                References.Add(new DefinitionPositionReferenceDto(reference));
            }

            Notes = new List<DefinitionPositionNoteDto>();
            foreach (var note in model.Notes)
            {
                Notes.Add(new DefinitionPositionNoteDto(note));
            }
        }
    }

    /// <summary>
    /// Flattens the link to a core capability into just that capability's Name.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Belrelin.Core.Model.Position", Name = "PositionCoreCapability")]
    public class DefinitionPositionCoreCapabilityDto
    {
        [DataMember]
        public string Name { get; set; }

        public DefinitionPositionCoreCapabilityDto()
        {
            // entity serializer
        }

        public DefinitionPositionCoreCapabilityDto(Core.Model.Position.DefinitionPositionCoreCapability model)
        {
            if (model is null) { return; }

            Name = model.CoreCapability.Name;
        }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Belrelin.Core.Model.Position", Name = "PositionType")]
    public class DefinitionPositionTypeDto
    {
        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public int Order { get; set; }

        [DataMember]
        public string Description { get; set; }

        public DefinitionPositionTypeDto()
        {
            // entity serializer
        }

        /// <summary>
        /// Order comes from the referenced type, not from this link, while Description is the
        /// link's own text. The list built from these is not re-sorted by that Order.
        /// </summary>
        public DefinitionPositionTypeDto(Core.Model.Position.DefinitionPositionType model)
        {
            if (model is null) { return; }

            Type = model.Type.Name;
            Order = model.Type.Order;
            Description = model.Description;
        }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Belrelin.Core.Model.Position", Name = "PositionCategory")]
    public class DefinitionPositionCategoryDto
    {
        [DataMember]
        public int Order { get; set; }

        [DataMember]
        public string Category { get; set; }

        [DataMember]
        public string Notes { get; set; }

        [DataMember]
        public List<DefinitionPositionCategoryTypeDto> Types { get; set; }

        public DefinitionPositionCategoryDto()
        {
            // entity serializer
        }

        /// <summary>
        /// Child types are copied in the model's enumeration order, without sorting on their Order
        /// values.
        /// </summary>
        public DefinitionPositionCategoryDto(Core.Model.Position.DefinitionPositionCategory model)
        {
            if (model is null) { return; }

            Order = model.Order;
            Category = model.Category.Name;
            Notes = model.Notes;
            Types = new List<DefinitionPositionCategoryTypeDto>();
            foreach (var type in model.Types)
            {
                Types.Add(new DefinitionPositionCategoryTypeDto(type));
            }
        }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Belrelin.Core.Model.Position", Name = "PositionCategoryType")]
    public class DefinitionPositionCategoryTypeDto
    {
        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public int Order { get; set; }

        [DataMember]
        public string Criteria { get; set; }

        public DefinitionPositionCategoryTypeDto()
        {
            // entity serializer
        }

        /// <summary>
        /// As in the position type mapping, Order and Type come from the referenced type entity,
        /// while Criteria belongs to the link.
        /// </summary>
        public DefinitionPositionCategoryTypeDto(Core.Model.Position.DefinitionPositionCategoryType model)
        {
            if (model is null) { return; }

            Type = model.Type.Name;
            Order = model.Type.Order;
            Criteria = model.Criteria;
        }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Belrelin.Core.Model.Position", Name = "PositionOrdering")]
    public class DefinitionPositionOrderingDto
    {
        [DataMember]
        public int Order { get; set; }

        [DataMember]
        public string Specification { get; set; }

        public DefinitionPositionOrderingDto()
        {
            // entity serializer
        }

        /// <summary>
        /// Order is copied as data only; the parent list keeps the model's sequence.
        /// </summary>
        public DefinitionPositionOrderingDto(Core.Model.Position.DefinitionPositionOrdering model)
        {
            if (model is null) { return; }

            Order = model.Order;
            Specification = model.Specification;
        }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Belrelin.Core.Model.Position", Name = "PositionReference")]
    public class DefinitionPositionReferenceDto
    {
        [DataMember]
        public int Order { get; set; }

        [DataMember]
        public string Reference { get; set; }

        public DefinitionPositionReferenceDto()
        {
            // entity serializer
        }

        public DefinitionPositionReferenceDto(Core.Model.Position.DefinitionPositionReference model)
        {
            if (model is null) { return; }

            Order = model.Order;
            Reference = model.Reference;
        }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Belrelin.Core.Model.Position", Name = "PositionNote")]
    public class DefinitionPositionNoteDto
    {
        [DataMember]
        public int Order { get; set; }

        [DataMember]
        public string Note { get; set; }

        public DefinitionPositionNoteDto()
        {
            // entity serializer
        }

        public DefinitionPositionNoteDto(Core.Model.Position.DefinitionPositionNote model)
        {
            if (model is null) { return; }

            Order = model.Order;
            Note = model.Note;
        }
    }
}

/*
 * Defines the V1 data-contract shapes the API serializes, each filled by copying fields out of a
 * domain model in its constructor. DefinitionDto.GetDto picks the position or resource subclass
 * from the model's runtime type. The position subclass's constructor chains to the base
 * constructor, then fills its own lists, and each list item builds its nested DTO from one child
 * record. A null model leaves every property at its default, so lists stay null rather than empty.
 * Parameterless constructors serve deserialization, and ExtensionData lets a contract carry
 * unknown members through a round trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Position;
using Belrelin.Core.Model.Resource;

namespace Belrelin.Core.Api.V1
{
    #region General

    /// <summary>
    /// Carries only the capability's name; the contract Name fixes the element name on the wire,
    /// whatever the class is called.
    /// </summary>
    [DataContractAttribute(Name = "CoreCapability", Namespace = "http://www.contracts.example/Belrelin.Core.Api.V1")]
    public class CoreCapabilityDto : IExtensibleDataObject
    {
        [DataMember(Order = 0)]
        public string Name { get; set; }
        
        /// <summary>
        /// Holds received members that this contract doesn't declare, so they are written back out
        /// when the object is serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        
        public CoreCapabilityDto()
        {
        }
        
        public CoreCapabilityDto(CoreCapability model)
        {
            // A null model gives an empty DTO instead of throwing, the same as the other mapping
            // constructors here.
            if (model == null)
            {
                return;
            }

            this.Name = model.Name;
        }
    }
    
    /// <summary>
    /// Published under the contract name Category, although it maps a CriteriaCategory.
    /// </summary>
    [DataContractAttribute(Name = "Category", Namespace = "http://www.contracts.example/Belrelin.Core.Api.V1")]
    public class CriteriaCategoryDto : IExtensibleDataObject
    {
        [DataMember(Order = 0)]
        public string Name { get; set; }
        
        public ExtensionDataObject ExtensionData { get; set; }
        
        public CriteriaCategoryDto()
        {
        }
        
        public CriteriaCategoryDto(CriteriaCategory model)
        {
            if (model == null)
            {
                return;
            }

            this.Name = model.Name;
        }
    }

    /// <summary>
    /// Base contract for every definition. Orders 0 to 10 fix the element order, and subclasses
    /// number their members from 11 so that theirs follow.
    /// </summary>
    [DataContractAttribute(Name = "Definition", Namespace = "http://www.contracts.example/Belrelin.Core.Api.V1")]
    public class DefinitionDto : IExtensibleDataObject
    {
        [DataMember(Order = 0)]
        public string Id { get; set; }
        
        [DataMember(Order = 1)]
        public int Tier { get; set; }
        
        [DataMember(Order = 2)]
        public string Name { get; set; }
        
        [DataMember(Order = 3)]
        public string Status { get; set; }
        
        [DataMember(Order = 4)]
        public string StatusDescription { get; set; }
        
        [DataMember(Order = 5)]
        public DateTime Updated { get; set; }
        
        [DataMember(Order = 6)]
        public DateTime? Released { get; set; }
        
        [DataMember(Order = 7)]
        public string Discipline { get; set; }
        
        [DataMember(Order = 8)]
        public int DisciplineNumber { get; set; }
        
        [DataMember(Order = 9)]
        public string PrimaryCoreCapability { get; set; }
        
        [DataMember(Order = 10)]
        public string SecondaryCoreCapability { get; set; }
        
        public ExtensionDataObject ExtensionData { get; set; }
        
        public DefinitionDto()
        {
        }
        
        public DefinitionDto(Definition model)
        {
            if (model == null)
            {
                return;
            }

            // The public Id comes from FemaId, not from a numeric key.
            this.Id = model.FemaId;
            this.Tier = (int) model.Tier;
            this.Name = model.Name;

            // Status, category and primary capability are flattened to names, plus the category
            // number, so the contract has no nested objects for them.
            this.Status = model.Status.Name;
            this.StatusDescription = model.Status.Description;
            this.Updated = model.Updated;
            this.Released = model.Released;

            this.Discipline = model.Category.Name;
            this.DisciplineNumber = model.Category.Number;
            this.PrimaryCoreCapability = model.CoreCapabilityPrimary.Name;
            // Only the secondary capability is optional; when it is absent,
            // SecondaryCoreCapability stays null.
            if (model.CoreCapabilitySecondary != null)
            {
                this.SecondaryCoreCapability = model.CoreCapabilitySecondary.Name;
            }
        }

        /// <summary>
        /// Returns the subclass DTO for the model's runtime type, so a caller holding a plain
        /// Definition still gets the subtype's members serialized. Resource is tested before
        /// position. Any other Definition type, and a null model, reaches the throw.
        /// </summary>
        public static DefinitionDto GetDto<TDef>(TDef model) where TDef : Definition
        {
            if (model is DefinitionResource)
            {
                return new DefinitionResourceDto(model as DefinitionResource);
            }

            if (model is DefinitionPosition)
            {
                return new DefinitionPositionDto(model as DefinitionPosition);
            }

            throw new Exception("Invalid definition type");
        }
    }
    
    /// <summary>
    /// Small summary of a definition. Unlike the DTOs it has no ExtensionData and no contract Name,
    /// so the class name is used on the wire.
    /// </summary>
    [DataContractAttribute(Namespace = "http://www.contracts.example/Belrelin.Core.Api.V1")]
    public class DefinitionHeader
    {
        [DataMember(Order = 0)]
        public string Id { get; set; }

        [DataMember(Order = 1)]
        public string Name { get; set; }

        [DataMember(Order = 2)]
        public string Status { get; set; }

        [DataMember(Order = 3)]
        public DateTime Updated { get; set; }

        public DefinitionHeader()
        {
        }

        public DefinitionHeader(Definition model)
        {
            if (model == null)
            {
                return;
            }

            Id = model.FemaId;
            Name = model.Name;
            // Reads StatusName from the model directly, where DefinitionDto goes through
            // model.Status.
            Status = model.StatusName;
            Updated = model.Updated;
        }

        /// <summary>
        /// Hash and equality both compare Id ignoring case, so Ids "a1" and "A1" share a bucket and
        /// count as one item in a HashSet or Distinct. These two overrides must stay consistent
        /// with each other.
        /// </summary>
        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Id);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is DefinitionHeader) || obj == null)
            {
                return false;
            }

            return ((DefinitionHeader)obj).Id.Equals(Id, StringComparison.OrdinalIgnoreCase);
        }
    }

    #endregion
    
    #region Position

    /// <summary>
    /// Adds the position-specific members. Its constructor runs the base mapping first, then builds
    /// each list from the model's collections.
    /// </summary>
    [DataContractAttribute(Name="PositionDefinition", Namespace="http://www.contracts.example/Belrelin.Core.Api.V1")]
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

        public DefinitionPositionDto()
        {
        }

        public DefinitionPositionDto(DefinitionPosition model) : base(model)
        {
            if (model == null)
            {
                return;
            }

            this.IsIndividual = model.IsIndividual;
            this.IsWithTeam = model.IsWithTeam;
            this.Team = model.Team;
            this.IsWithUnit = model.IsWithUnit;
            this.Unit = model.Unit;

            // Each list is created even when the model's collection is empty, so a non-null model
            // yields non-null lists.
            SupportingCoreCapabilities = new List<DefinitionPositionCoreCapabilityDto>();
            foreach (var i in model.CoreCapabilities)
            {
                SupportingCoreCapabilities.Add(new DefinitionPositionCoreCapabilityDto(i));
            }

            Types = new List<DefinitionPositionTypeDto>();
            foreach (var i in model.Types)
            {
                Types.Add(new DefinitionPositionTypeDto(i));
            }

            Categories = new List<DefinitionPositionCategoryDto>();
            // Only Categories is sorted, by its Order value; the other lists keep the order in
            // which the model enumerates them.
            foreach (var i in model.Categories.OrderBy(m => m.Order))
            {
                Categories.Add(new DefinitionPositionCategoryDto(i));
            }

            OrderingSpecifications = new List<DefinitionPositionOrderingDto>();
            foreach (var i in model.OrderingSpecifications)
            {
                OrderingSpecifications.Add(new DefinitionPositionOrderingDto(i));
            }

            References = new List<DefinitionPositionReferenceDto>();
            foreach (var i in model.References)
            {
                References.Add(new DefinitionPositionReferenceDto(i));
            }

            Notes = new List<DefinitionPositionNoteDto>();
            foreach (var i in model.Notes)
            {
                Notes.Add(new DefinitionPositionNoteDto(i));
            }
        }
    }
    
    /// <summary>
    /// Flattens the join record to the name of the linked capability.
    /// </summary>
    [DataContractAttribute(Name="PositionSupportingCoreCapability", Namespace="http://www.contracts.example/Belrelin.Core.Api.V1")]
    public class DefinitionPositionCoreCapabilityDto
    {
        [DataMember(Order=0)]
        public string Name { get; set; }

        public DefinitionPositionCoreCapabilityDto()
        {
        }
        
        public DefinitionPositionCoreCapabilityDto(DefinitionPositionCoreCapability model)
        {
            if (model == null)
            {
                return;
            }

            this.Name = model.CoreCapability.Name;
        }
    }

    [DataContractAttribute(Name = "PositionType", Namespace = "http://www.contracts.example/Belrelin.Core.Api.V1")]
    public class DefinitionPositionTypeDto
    {
        [DataMember(Order = 0)]
        public int Order { get; set; }

        [DataMember(Order = 1)]
        public string Type { get; set; }

        [DataMember(Order = 2)]
        public string Description { get; set; }

        public DefinitionPositionTypeDto()
        {
        }

        public DefinitionPositionTypeDto(DefinitionPositionType model)
        {
            if (model == null)
            {
                return;
            }

            // Order and name come from the linked type, while Description belongs to the join
            // record itself.
            this.Order = model.Type.Order;
            this.Type = model.Type.Name;
            this.Description = model.Description;
        }
    }

    [DataContractAttribute(Name = "PositionCategory", Namespace = "http://www.contracts.example/Belrelin.Core.Api.V1")]
    public class DefinitionPositionCategoryDto
    {
        [DataMember(Order = 0)]
        public int Order { get; set; }

        [DataMember(Order = 1)]
        public string Category { get; set; }

        [DataMember(Order = 2)]
        public string Notes { get; set; }

        [DataMember(Order = 3)]
        public List<DefinitionPositionCategoryTypeDto> Types { get; set; }

        public DefinitionPositionCategoryDto()
        {
        }

        public DefinitionPositionCategoryDto(DefinitionPositionCategory model)
        {
            if (model == null)
            {
                return;
            }

            // This Order is the join record's own value, the same one the parent DTO sorts
            // categories by.
            this.Order = model.Order;
            this.Category = model.Category.Name;
            this.Notes = model.Notes;

            // Nested types are copied in model order, without sorting.
            Types = new List<DefinitionPositionCategoryTypeDto>();
            foreach (var i in model.Types)
            {
                Types.Add(new DefinitionPositionCategoryTypeDto(i));
            }
        }
    }

    #endregion Position
}

/*
 * Maps a DefinitionResource model into the V2 resource contract and its child contracts:
 * supporting core capabilities, capabilities with nested capability types, comments, references
 * and notes. The resource constructor first passes the model to its base, then fills the resource
 * fields. It reduces the referenced Kind to its name and turns each child collection into a fresh
 * list of child DTOs, which in turn flatten their own referenced entities. Only the top-level
 * capabilities are sorted, by their Order; the remaining lists follow the model's enumeration
 * order. Explicit DataMember Order values fix the element sequence of each contract.
 */
namespace Belrelin.Core.Api.V2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using Belrelin.Core.Model;
    using Belrelin.Core.Model.Resource;

    /// <summary>
    /// The serializer writes the base type's members before these, so Order values 11 to 19 only
    /// rank members within this class.
    /// </summary>
    [DataContract(Name = "ResourceDefinition", Namespace = "http://www.ptaccenter.org/Belrelin.Core.Api.V2")]
    public class DefinitionResourceDto : DefinitionDto
    {
        /// <summary>
        /// Filled from the model's CoreCapabilities collection, which the contract exposes under
        /// this name and under the child contract name ResourceSupportingCoreCapability.
        /// </summary>
        [DataMember(Order = 11)]
        public List<DefinitionResourceCoreCapabilityDto> SupportingCoreCapabilities { get; set; }

        [DataMember(Order = 12)]
        public string Description { get; set; }

        [DataMember(Order = 13)]
        public string Kind { get; set; }

        [DataMember(Order = 14)]
        public string OverallFunction { get; set; }

        [DataMember(Order = 15)]
        public string CompositionOrdering { get; set; }

        [DataMember(Order = 16)]
        public List<DefinitionResourceCapabilityDto> Capabilities { get; set; }

        [DataMember(Order = 17)]
        public List<DefinitionResourceCommentDto> Comments { get; set; }

        [DataMember(Order = 18)]
        public List<DefinitionResourceReferenceDto> References { get; set; }

        [DataMember(Order = 19)]
        public List<DefinitionResourceNoteDto> Notes { get; set; }

        public DefinitionResourceDto()
        {
            // entity serializer
        }

        /// <summary>
        /// For a null model, the base constructor receives the same null, then this body returns
        /// with every list null rather than empty. Kind and every child collection must be
        /// non-null, because they are dereferenced or enumerated without checks.
        /// </summary>
        public DefinitionResourceDto(DefinitionResource model)
            : base(model)
        {
            if (model is null) { return; }

            Description = model.Description;
            Kind = model.Kind.Name;
            OverallFunction = model.OverallFunction;
            CompositionOrdering = model.CompositionOrdering;

            SupportingCoreCapabilities = new List<DefinitionResourceCoreCapabilityDto>();
            foreach (var supporting in model.CoreCapabilities)
            {
                SupportingCoreCapabilities.Add(new DefinitionResourceCoreCapabilityDto(supporting));
            }

            Capabilities = new List<DefinitionResourceCapabilityDto>();
            // OrderBy is stable, so capabilities with equal Order keep their source sequence;
            // orders 2, 1, 2 from P, Q, R come out as Q, P, R.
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

    [DataContract(Name = "ResourceSupportingCoreCapability", Namespace = "http://www.ptaccenter.org/Belrelin.Core.Api.V2")]
    public class DefinitionResourceCoreCapabilityDto
    {
        [DataMember(Order = 0)]
        public string Name { get; set; }

        public DefinitionResourceCoreCapabilityDto()
        {
            // entity serializer
        }

        /// <summary>
        /// Keeps only the Name of the linked core capability.
        /// </summary>
        public DefinitionResourceCoreCapabilityDto(DefinitionResourceCoreCapability model)
        {
            if (model is null) { return; }

            Name = model.CoreCapability.Name;
        }
    }

    /// <summary>
    /// One row of a resource's capability list; the parent resource sorts these rows by the Order
    /// copied here.
    /// </summary>
    [DataContract(Name = "ResourceCapability", Namespace = "http://www.ptaccenter.org/Belrelin.Core.Api.V2")]
    public class DefinitionResourceCapabilityDto
    {
        [DataMember(Order = 0)]
        public int Order { get; set; }

        [DataMember(Order = 1)]
        public string Component { get; set; }

        [DataMember(Order = 2)]
        public string Metric { get; set; }

        [DataMember(Order = 3)]
        public string Ability { get; set; }

        [DataMember(Order = 4)]
        public string Notes { get; set; }

        [DataMember(Order = 5)]
        public List<DefinitionResourceCapabilityTypeDto> Types { get; set; }

        public DefinitionResourceCapabilityDto()
        {
            // entity serializer
        }

        /// <summary>
        /// Component and Metric are reached through Capability, so Capability, its Component and
        /// its Metric must all be set. Ability comes from the capability itself and Notes from this
        /// link.
        /// </summary>
        public DefinitionResourceCapabilityDto(DefinitionResourceCapability model)
        {
            if (model is null) { return; }

            Order = model.Order;
            Component = model.Capability.Component.Name;
            Metric = model.Capability.Metric.Name;
            Ability = model.Capability.Ability;
            Notes = model.Notes;
            Types = new List<DefinitionResourceCapabilityTypeDto>();
            // Capability types are copied in the model's order and are not sorted by their Order.
            foreach (var type in model.Types)
            {
                Types.Add(new DefinitionResourceCapabilityTypeDto(type));
            }
        }
    }

    [DataContract(Name = "ResourceCapabilityType", Namespace = "http://www.ptaccenter.org/Belrelin.Core.Api.V2")]
    public class DefinitionResourceCapabilityTypeDto
    {
        [DataMember(Order = 0)]
        public int Order { get; set; }

        [DataMember(Order = 1)]
        public string Type { get; set; }

        [DataMember(Order = 2)]
        public string Attribute { get; set; }

        public DefinitionResourceCapabilityTypeDto()
        {
            // entity serializer
        }

        /// <summary>
        /// Order and Type are read from the referenced type entity, so every link to one type
        /// reports that type's Order; Attribute is set per link.
        /// </summary>
        public DefinitionResourceCapabilityTypeDto(DefinitionResourceCapabilityType model)
        {
            if (model is null) { return; }

            Order = model.Type.Order;
            Type = model.Type.Name;
            Attribute = model.Attribute;
        }
    }

    [DataContract(Name = "ResourceComment", Namespace = "http://www.ptaccenter.org/Belrelin.Core.Api.V2")]
    public class DefinitionResourceCommentDto
    {
        [DataMember(Order = 0)]
        public int Order { get; set; }

        [DataMember(Order = 1)]
        public string Comment { get; set; }

        public DefinitionResourceCommentDto()
        {
            // entity serializer
        }

        /// <summary>
        /// Order is carried as data; the parent list keeps the model's sequence regardless.
        /// </summary>
        public DefinitionResourceCommentDto(DefinitionResourceComment model)
        {
            if (model is null) { return; }

            Order = model.Order;
            Comment = model.Comment;
        }
    }

    [DataContract(Name = "ResourceReference", Namespace = "http://www.ptaccenter.org/Belrelin.Core.Api.V2")]
    public class DefinitionResourceReferenceDto
    {
        [DataMember(Order = 0)]
        public int Order { get; set; }

        [DataMember(Order = 1)]
        public string Reference { get; set; }

        public DefinitionResourceReferenceDto()
        {
            // entity serializer
        }

        public DefinitionResourceReferenceDto(DefinitionResourceReference model)
        {
            if (model is null) { return; }

            Order = model.Order;
            Reference = model.Reference;
        }
    }

    [DataContract(Name = "ResourceNote", Namespace = "http://www.ptaccenter.org/Belrelin.Core.Api.V2")]
    public class DefinitionResourceNoteDto
    {
        [DataMember(Order = 0)]
        public int Order { get; set; }

        [DataMember(Order = 1)]
        public string Note { get; set; }

        public DefinitionResourceNoteDto()
        {
            // entity serializer
        }

        /// <summary>
        /// The Order values 0 and 1 put the position ahead of the note text in each serialized
        /// element.
        /// </summary>
        public DefinitionResourceNoteDto(DefinitionResourceNote model)
        {
            if (model is null) { return; }

            Order = model.Order;
            Note = model.Note;
        }
    }
}

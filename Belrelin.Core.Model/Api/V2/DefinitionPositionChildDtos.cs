/*
 * Defines data contracts in the shared V2 namespace for the child records of a position
 * definition: categories with their nested types, ordering specifications, references and notes.
 * Each class maps one model row, collapsing a referenced type or category entity to its Name and
 * copying the row's own text and Order; a null model leaves the defaults. Every member carries an
 * explicit DataMember Order, so those numbers fix the wire sequence instead of alphabetical order.
 */
namespace Belrelin.Core.Api.V2
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Belrelin.Core.Model.Position;

    [DataContract(Name = "PositionCategory", Namespace = "http://www.ptaccenter.org/Belrelin.Core.Api.V2")]
    public class DefinitionPositionCategoryDto
    {
        /// <summary>
        /// Order 0 puts the numeric position first in the serialized element, ahead of the category
        /// name.
        /// </summary>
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
            // entity serializer
        }

        /// <summary>
        /// Category must be non-null and Types must be enumerable. Child types keep the model's
        /// order and are not sorted by their Order values.
        /// </summary>
        public DefinitionPositionCategoryDto(DefinitionPositionCategory model)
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

    [DataContract(Name = "PositionCategoryType", Namespace = "http://www.ptaccenter.org/Belrelin.Core.Api.V2")]
    public class DefinitionPositionCategoryTypeDto
    {
        [DataMember(Order = 0)]
        public int Order { get; set; }

        [DataMember(Order = 1)]
        public string Type { get; set; }

        [DataMember(Order = 2)]
        public string Criteria { get; set; }

        public DefinitionPositionCategoryTypeDto()
        {
            // entity serializer
        }

        /// <summary>
        /// Order and Type both come from the referenced type entity, so every link to the same type
        /// reports the same Order; Criteria is the link's own text.
        /// </summary>
        public DefinitionPositionCategoryTypeDto(DefinitionPositionCategoryType model)
        {
            if (model is null) { return; }

            Order = model.Type.Order;
            Type = model.Type.Name;
            Criteria = model.Criteria;
        }
    }

    [DataContract(Name = "PositionOrdering", Namespace = "http://www.ptaccenter.org/Belrelin.Core.Api.V2")]
    public class DefinitionPositionOrderingDto
    {
        [DataMember(Order = 0)]
        public int Order { get; set; }

        [DataMember(Order = 1)]
        public string Specification { get; set; }

        public DefinitionPositionOrderingDto()
        {
            // entity serializer
        }

        /// <summary>
        /// The Order copied here is carried as data only; nothing in this class sorts by it.
        /// </summary>
        public DefinitionPositionOrderingDto(DefinitionPositionOrdering model)
        {
            if (model is null) { return; }

            Order = model.Order;
            Specification = model.Specification;
        }
    }

    [DataContract(Name = "PositionReference", Namespace = "http://www.ptaccenter.org/Belrelin.Core.Api.V2")]
    public class DefinitionPositionReferenceDto
    {
        [DataMember(Order = 0)]
        public int Order { get; set; }

        [DataMember(Order = 1)]
        public string Reference { get; set; }

        public DefinitionPositionReferenceDto()
        {
            // entity serializer
        }

        public DefinitionPositionReferenceDto(DefinitionPositionReference model)
        {
            if (model is null) { return; }

            Order = model.Order;
            Reference = model.Reference;
        }
    }

    [DataContract(Name = "PositionNote", Namespace = "http://www.ptaccenter.org/Belrelin.Core.Api.V2")]
    public class DefinitionPositionNoteDto
    {
        [DataMember(Order = 0)]
        public int Order { get; set; }

        [DataMember(Order = 1)]
        public string Note { get; set; }

        public DefinitionPositionNoteDto()
        {
            // entity serializer
        }

        /// <summary>
        /// Order is written before Note on the wire because of the DataMember Order values 0 and 1.
        /// </summary>
        public DefinitionPositionNoteDto(DefinitionPositionNote model)
        {
            if (model is null) { return; }

            Order = model.Order;
            Note = model.Note;
        }
    }
}

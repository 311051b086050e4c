/*
 * Stores one ordering specification line of a position qualification, identified by that
 * qualification and its order. DefinitionPosition.Copy rebuilds these field by field.
 */
using Newtonsoft.Json;
using Miroro.Common.Core.Model;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Belrelin.Core.Model.Position
{
    /// <summary>
    /// DefinitionPositionOrdering keeps ordering specifications or designations.
    /// </summary>
    [Description("Position Ordering Specifications or Designations")]
    [DataContract]
    public class DefinitionPositionOrdering : ModelChild<DefinitionPosition>
    {
        /// <summary>
        /// Together with Order this forms a composite key, so each qualification can have only one
        /// specification per Order value.
        /// </summary>
        [Key]
        [Column("DefinitionId", Order = 1)]
        public override int ParentId { get; set; }
        [NotMapped]
        [Display(Name = "Position Qualification")]
        [DataMember]
        public int DefinitionId { get => ParentId; set => ParentId = value; }
        [NotMapped]
        [JsonIgnore]
        public DefinitionPosition Definition { get => Parent; set => Parent = value; }
        /// <summary>
        /// Empty when Parent is null.
        /// </summary>
        [NotMapped]
        [Display(Name = "Position Qualification")]
        public string DefinitionName => Parent?.Name ?? string.Empty;


        /// <summary>
        /// Second half of the composite key; changing it changes the row's identity, not just its
        /// position.
        /// </summary>
        [Key]
        [Column(Order = 2)]
        [DataMember]
        public int Order { get; set; }

        [Required]
        [DataType(DataType.MultilineText)]
        [DataMember]
        public string Specification { get; set; }
    }
}

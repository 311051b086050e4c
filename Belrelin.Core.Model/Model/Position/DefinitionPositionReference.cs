/*
 * Stores ordered free-text references for a position definition. DefinitionId and Order are both
 * key columns, so a definition holds at most one reference per Order value. DefinitionId and
 * Definition are unmapped aliases over the inherited parent members.
 */
using Newtonsoft.Json;
using Miroro.Common.Core.Model;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Belrelin.Core.Model.Position
{
    [DataContract]
    [Description("Position Reference")]
    public class DefinitionPositionReference : ModelChild<DefinitionPosition>
    {
        /// <summary>
        /// First key column; the Key attribute here together with the one on Order forms the
        /// composite key.
        /// </summary>
        [Key]
        [Column("DefinitionId", Order = 1)]
        public override int ParentId { get; set; }

        [NotMapped]
        [Display(Name = "Position Qualification")]
        [DataMember]
        public int DefinitionId
        {
            get => ParentId;
            set => ParentId = value;
        }

        [NotMapped]
        [JsonIgnore]
        public DefinitionPosition Definition
        {
            get => Parent;
            set => Parent = value;
        }

        [NotMapped]
        [Display(Name = "Position Qualification")]
        public string DefinitionName
        {
            get
            {
                // A missing parent yields an empty string, so display code never has to
                // null-check.
                if (Parent == null)
                {
                    return string.Empty;
                }

                return Parent.Name;
            }
        }

        /// <summary>
        /// Second key column; adding another reference for the same definition needs a new Order
        /// value.
        /// </summary>
        [Key]
        [Column(Order = 2)]
        [DataMember]
        public int Order { get; set; }

        [Required]
        [DataType(DataType.MultilineText)]
        [DataMember]
        public string Reference { get; set; }
    }
}

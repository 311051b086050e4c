/*
 * Join entity linking a position definition to a definition type, with a Description of its own.
 * Unmapped alias properties give the inherited parent and join keys and navigations
 * domain-specific names.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;

namespace Belrelin.Core.Model.Position
{
    [Description("Position Type")]
    [DataContract]
    public class DefinitionPositionType : ModelChildJoin<DefinitionPosition, DefinitionType>
    {
        /// <summary>
        /// Maps the inherited ParentId and JoinId onto the DefinitionId and TypeId columns, in
        /// column order 1 and 2.
        /// </summary>
        [Column("DefinitionId", Order = 1)]
        public override int ParentId { get; set; }

        [Column("TypeId", Order = 2)]
        public override int JoinId { get; set; }

        /// <summary>
        /// An unmapped alias that reads and writes ParentId. It is a data member, so the contract
        /// shows it as DefinitionId.
        /// </summary>
        [NotMapped]
        [Display(Name = "Position Qualification")]
        [DataMember]
        public int DefinitionId { get => ParentId; set => ParentId = value; }

        /// <summary>
        /// Navigation aliases are left out of Json.NET output, while the id aliases stay in.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public DefinitionPosition Definition { get => Parent; set => Parent = value; }

        /// <summary>
        /// Returns an empty string instead of throwing when the parent navigation isn't loaded.
        /// </summary>
        [NotMapped]
        [Display(Name = "Position Qualification")]
        public string DefinitionName => Parent == null ? string.Empty : Parent.Name;

        [NotMapped]
        [Display(Name = "Type")]
        [DataMember]
        public int TypeId { get => JoinId; set => JoinId = value; }

        [NotMapped]
        [JsonIgnore]
        public DefinitionType Type { get => Join; set => Join = value; }

        [NotMapped]
        [Display(Name = "Type")]
        public string TypeName => Join == null ? string.Empty : Join.Name;

        /// <summary>
        /// Description is the only non-key column declared here, and it is edited as multiline
        /// text.
        /// </summary>
        [DataType(DataType.MultilineText)]
        [DataMember]
        public string Description { get; set; }
    }
}

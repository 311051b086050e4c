/*
 * Joins a position definition to a file, stored as a pair of integer ids. The inherited ParentId
 * and JoinId hold the stored values. The remaining properties are unmapped aliases: domain-named
 * ids that read and write those two values, the loaded objects behind them, and names taken from
 * whichever side is loaded.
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
    [Description("Position File")]
    public class DefinitionPositionFile : ModelChildJoin<DefinitionPosition, Miroro.Common.Core.Model.File>
    {
        /// <summary>
        /// Maps the inherited parent id onto the DefinitionId column, placed first of the two id
        /// columns.
        /// </summary>
        [Column("DefinitionId", Order = 1)]
        public override int ParentId { get; set; }

        [Column("FileId", Order = 2)]
        public override int JoinId { get; set; }

        /// <summary>
        /// Unmapped alias over ParentId with no column of its own, so setting it changes ParentId;
        /// it carries DataMember, so the id is serialized while the Definition object below is not.
        /// </summary>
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
                // An unloaded parent gives an empty name instead of a null dereference.
                if (Parent == null)
                {
                    return string.Empty;
                }

                return Parent.Name;
            }
        }

        [NotMapped]
        [Display(Name = "File")]
        [DataMember]
        public int FileId
        {
            get => JoinId;
            set => JoinId = value;
        }

        /// <summary>
        /// Excluded from JSON and has no DataMember, so only FileId travels when the record is
        /// serialized.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public Miroro.Common.Core.Model.File File
        {
            get => Join;
            set => Join = value;
        }

        [NotMapped]
        [Display(Name = "File")]
        public string FileName
        {
            get
            {
                if (Join == null)
                {
                    return string.Empty;
                }

                return Join.Name;
            }
        }
    }
}

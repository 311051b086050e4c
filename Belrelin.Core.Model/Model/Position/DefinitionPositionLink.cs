using Newtonsoft.Json;
using Miroro.Common.Core.Model;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Belrelin.Core.Model.Position
{
    /// <summary>
    /// Joins a position definition to a link as two integer ids, mirroring the file join. ParentId
    /// and JoinId are the stored values. DefinitionId and LinkId rename them, Definition and Link
    /// expose the loaded objects, and the name properties read from those objects.
    /// </summary>
    [DataContract]
    [Description("Position Link")]
    public class DefinitionPositionLink : ModelChildJoin<DefinitionPosition, Miroro.Common.Core.Model.Link>
    {
        [Column("DefinitionId", Order = 1)]
        public override int ParentId { get; set; }

        /// <summary>
        /// Maps the inherited join id onto the LinkId column, ordered second after DefinitionId.
        /// </summary>
        [Column("LinkId", Order = 2)]
        public override int JoinId { get; set; }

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
                if (Parent == null)
                {
                    return string.Empty;
                }

                return Parent.Name;
            }
        }

        /// <summary>
        /// Writing LinkId writes JoinId directly, because nothing separate is stored for the alias.
        /// </summary>
        [NotMapped]
        [Display(Name = "Link")]
        [DataMember]
        public int LinkId
        {
            get => JoinId;
            set => JoinId = value;
        }

        [NotMapped]
        [JsonIgnore]
        public Miroro.Common.Core.Model.Link Link
        {
            // Left out of JSON, so a serialized link record carries only the ids, not the nested
            // objects.
            get => Join;
            set => Join = value;
        }

        [NotMapped]
        [Display(Name = "Link")]
        public string LinkName
        {
            get
            {
                // Returns an empty string rather than throwing while the link is not loaded, for
                // example when only the ids were read.
                if (Join == null)
                {
                    return string.Empty;
                }

                return Join.Name;
            }
        }
    }
}

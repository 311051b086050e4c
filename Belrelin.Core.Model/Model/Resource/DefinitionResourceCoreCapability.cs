using Newtonsoft.Json;
using Miroro.Common.Core.Model;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Belrelin.Core.Model.Resource
{
    /// <summary>
    /// Defines the mapping between a qualification and a core capability.
    /// </summary>
    [Description("Resource Core Capability")]
    [DataContract]
    public class DefinitionResourceCoreCapability : ModelChildJoin<DefinitionResource, CoreCapability>
    {
        /// <summary>
        /// Identifier of the <see cref="DefinitionResource"/> parent.
        /// </summary>
        [Column("DefinitionId", Order = 1)]
        public override int ParentId { get; set; }

        /// <summary>
        /// Identifier of the <see cref="CoreCapability"/> join.
        /// </summary>
        [Column("CoreCapabilityId", Order = 2)]
        public override int JoinId { get; set; }

        /// <summary>
        /// Identifier of the <see cref="DefinitionResource"/> parent.
        /// </summary>
        [NotMapped]
        [Display(Name = "Resource Qualification")]
        [DataMember]
        public int DefinitionId
        {
            get
            {
                // DefinitionId is an unmapped alias over ParentId, which is stored in the
                // DefinitionId column. Setting either one changes the other, and this name is the
                // one serialized through DataMember.
                return ParentId;
            }
            set
            {
                ParentId = value;
            }
        }

        /// <summary>
        /// Represents the parent <see cref="DefinitionResource"/>.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public DefinitionResource Definition
        {
            get
            {
                // The alias for Parent is JsonIgnore, so the parent graph stays out of JSON.
                // DefinitionName carries the readable value instead.
                return Parent;
            }
            set
            {
                Parent = value;
            }
        }

        /// <summary>
        /// Name of the parent <see cref="Definition"/> when serialized/exported.
        /// </summary>
        [NotMapped]
        [Display(Name = "Resource Qualification")]
        public string DefinitionName
        {
            get
            {
                // A parent that has not been populated yields an empty name instead of throwing
                // during export.
                if (Parent == null)
                {
                    return string.Empty;
                }

                return Parent.Name;
            }
        }

        /// <summary>
        /// Identifier of the <see cref="CoreCapability"/> join.
        /// </summary>
        [NotMapped]
        [Display(Name = "Core Capability")]
        [DataMember]
        public int CoreCapabilityId
        {
            get
            {
                // This is an alias over JoinId, stored in the CoreCapabilityId column, which is
                // second in column order after DefinitionId.
                return JoinId;
            }
            set
            {
                JoinId = value;
            }
        }

        /// <summary>
        /// Represents the joined <see cref="Belrelin.Core.Model.CoreCapability"/>.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public CoreCapability CoreCapability
        {
            get
            {
                return Join;
            }
            set
            {
                Join = value;
            }
        }

        /// <summary>
        /// Name of the joined <see cref="CoreCapability"/> target property when serialized/exported.
        /// </summary>
        [NotMapped]
        [Display(Name = "Core Capability")]
        public string CoreCapabilityName
        {
            get
            {
                // A join that has not been populated yields an empty name instead of throwing.
                if (Join == null)
                {
                    return string.Empty;
                }

                return Join.Name;
            }
        }
    }
}

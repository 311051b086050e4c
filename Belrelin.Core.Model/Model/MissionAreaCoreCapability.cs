/*
 * Defines the join row that links a mission area to a core capability. Unmapped properties with
 * domain names forward to the base ParentId/JoinId and Parent/Join members, so callers avoid the
 * generic names and no columns are added.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;

namespace Belrelin.Core.Model
{
    [Description("Mission Area Core Capability")]
    [DataContract]
    public class MissionAreaCoreCapability : ModelChildJoin<MissionArea, CoreCapability>
    {
        /// <summary>
        /// The base keys are stored as MissionAreaId and CoreCapabilityId, in column order 1 and 2.
        /// </summary>
        [Column("MissionAreaId", Order = 1)]
        public override int ParentId { get; set; }
        [Column("CoreCapabilityId", Order = 2)]
        public override int JoinId { get; set; }

        #region Unmapped Properties
        /// <summary>
        /// Of the members declared here, only the two id properties carry DataMember. Under the
        /// DataContract opt-in they are the ones serialized, while the navigation and name
        /// properties stay out.
        /// </summary>
        [NotMapped]
        [Display(Name = "Mission Area")]
        [DataMember]
        public int MissionAreaId
        {
            get { return ParentId; }
            set { ParentId = value; }
        }

        [NotMapped]
        [JsonIgnore]
        public MissionArea MissionArea
        {
            get { return Parent; }
            set { Parent = value; }
        }

        [NotMapped]
        [Display(Name = "Mission Area")]
        public string MissionAreaName
        {
            // Returns an empty string instead of null when the MissionArea is not loaded, so
            // display code needs no null check.
            get { return Parent == null ? String.Empty : Parent.Name; }
        }

        [NotMapped]
        [Display(Name = "Core Capability")]
        [DataMember]
        public int CoreCapabilityId
        {
            get { return JoinId; }
            set { JoinId = value; }
        }

        [NotMapped]
        [JsonIgnore]
        public CoreCapability CoreCapability
        {
            get { return Join; }
            set { Join = value; }
        }

        [NotMapped]
        [Display(Name = "Core Capability")]
        public string CoreCapabilityName
        {
            // Returns an empty string instead of null when the CoreCapability is not loaded.
            get { return Join == null ? String.Empty : Join.Name; }
        }
        #endregion
    }
}

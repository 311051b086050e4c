/*
 * Defines the core capability lookup entity. It is a model entity whose name is capped at 100
 * characters and which links to mission areas through a join collection. The parameterless Copy
 * creates an empty instance and fills it through the overload that takes a source. That overload
 * checks the source type, lets the base class copy shared state, then rebuilds the mission area
 * links when a deep copy is asked for.
 */
namespace Belrelin.Core.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using Miroro.Common.Core.Model;

    /// <summary>
    /// CoreCapability Model. This class represents the CoreCapability lookup table. It inherits from <see cref="ModelEntity"/>.
    /// </summary>
    [Description("Core Capability")]
	public class CoreCapability : ModelEntity
    {
        /// <summary>
        /// Gets or sets the CoreCapability name, with a maximum length of 100 characters.
        /// </summary>
        [StringLength(100)]
        public override string Name { get; set; }

        [Display(Name = "Mission Areas")]
        [IgnoreDataMember]
        public virtual ICollection<MissionAreaCoreCapability> MissionAreas { get; set; }

        /// <inheritdoc />
        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var copy = new CoreCapability();
            copy.Copy(this, deep, keepIds);
            return copy;
        }

        /// <inheritdoc />
        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            if (sourceModel == null || !(sourceModel is CoreCapability))
            {
                throw new InvalidCastException("Model was expected to be non-null and of type: " +
                                               typeof(CoreCapability).Name);
            }

            var sourceCoreCapability = (CoreCapability)sourceModel;
            base.Copy(sourceCoreCapability, deep, keepIds);

            // On a shallow copy, or when the source has a null or empty collection, MissionAreas
            // keeps whatever this instance already held instead of being cleared.
            if (deep && sourceCoreCapability.MissionAreas != null && sourceCoreCapability.MissionAreas.Count > 0)
            {
                MissionAreas = new List<MissionAreaCoreCapability>(sourceCoreCapability.MissionAreas.Count);
                foreach (var item in sourceCoreCapability.MissionAreas)
                {
                    // Each link is a new object with only ParentId and JoinId set, so the source
                    // link objects are never shared; with keepIds false, JoinId becomes 0 and
                    // ParentId is kept.
                    MissionAreas.Add(new MissionAreaCoreCapability {ParentId = item.ParentId, JoinId = keepIds ? item.JoinId : 0});
                }
            }
        }
    }
}

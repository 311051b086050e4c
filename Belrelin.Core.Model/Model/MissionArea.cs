/*
 * Defines the MissionArea entity and its links to core capabilities. Both Copy overloads share one
 * path: the parameterless form creates an empty MissionArea and fills it through the overload that
 * takes a source. The join rows are rebuilt only on a deep copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;

namespace Belrelin.Core.Model
{
    [Description("Mission Area")]
    public class MissionArea : ModelEntity
    {
        [StringLength(100)]
        public override string Name { get; set; }

        [Display(Name = "Core Capabilities")]
        [IgnoreDataMember]
        public virtual ICollection<MissionAreaCoreCapability> CoreCapabilities { get; set; }

        /// <summary>
        /// Delegates to Copy(source, ...) so that cloning and copying into an existing instance
        /// follow the same rules.
        /// </summary>
        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var model = new MissionArea();
            model.Copy(this, deep, keepIds);
            return model;
        }

        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            // Rejects null and every other ModelEntity subtype, which lets the cast on the next
            // line run without a check.
            if (sourceModel == null || !(sourceModel is MissionArea))
            {
                throw new InvalidCastException(
                    "Model was expected to be non-null and of type: " + typeof(MissionArea).Name);
            }
            var model = (MissionArea)sourceModel;
            base.Copy(model, deep, keepIds);

            // CoreCapabilities is replaced only when the copy is deep and the source list is
            // non-empty. Otherwise the target keeps its own list, which is null for a fresh
            // instance.
            if (deep && model.CoreCapabilities != null && model.CoreCapabilities.Count > 0)
            {
                this.CoreCapabilities = new List<MissionAreaCoreCapability>(model.CoreCapabilities.Count);
                foreach (var j in model.CoreCapabilities)
                {
                    // Joins are new objects, not shared references. With keepIds false, a join (5,
                    // 12) becomes (0, 12), and the capability id is always kept.
                    this.CoreCapabilities.Add(new MissionAreaCoreCapability
                    {
                        ParentId = keepIds ? j.ParentId : 0,
                        JoinId = j.JoinId
                    });
                }
            }
        }
    }
}

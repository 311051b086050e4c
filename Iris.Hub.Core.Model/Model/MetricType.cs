/*
 * Names a kind of metric that an instance can report, adding a required description of up to 50
 * characters to the base entity. Copy follows the same pattern as the other models. The
 * parameterless overload makes a new MetricType and fills it through the checked overload, which
 * copies base fields and then Description.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Miroro.Common.Core.Model;

namespace Iris.Hub.Core.Model
{
    [DataContract]
    public class MetricType : ModelEntity
    {
        public const string TotalLocalTierDefinitionsLegacyName = "TotalTier2Definitions";

        [Required]
        [StringLength(50)]
        [DataMember]
        public string Description { get; set; }

        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var copy = new MetricType();
            copy.Copy(this, deep, keepIds);
            return copy;
        }

        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            if (sourceModel == null || (!(sourceModel is MetricType)))
                throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(MetricType).Name);

            var objectToCopy = (MetricType) sourceModel;
            base.Copy(objectToCopy, deep, keepIds);

            Description = objectToCopy.Description;
        }
    }
}

using Newtonsoft.Json;
using Miroro.Common.Core.Model;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Belrelin.Core.Model.Resource
{
    /// <summary>
    /// Defines the difference between a CapabilitySetting target property value and an inheriting Definition target
    /// property value.
    /// </summary>
    [DataContract]
    public class Capability : ModelEntity
    {
        /// <summary>
        /// String value compiled from foreign key model data for the model itself and for GUI hinting/searching use.
        /// </summary>
        [NotMapped]
        [StringLength(1000)]
        public override string Name
        {
            get
            {
                // Name is computed on every read and never stored. For example, Component "Engine"
                // and Metric "Minimum Staffing" with an empty Ability give "Engine - Minimum
                // Staffing". With Ability "Fire Chief" the result is "Engine - Minimum Staffing -
                // Fire Chief". A null or empty Ability adds no trailing separator.
                return ComponentName + " - " + MetricName + (!string.IsNullOrEmpty(Ability) ? " - " + Ability : string.Empty);
            }
        }
        /// <summary>
        /// Identifies the component of this Capability setting.
        /// </summary>
        [Required, Display(Name = "Component"), DataMember]
        [ViewOptions(Tooltip = "Select a Component from the dropdown list.")]
        public int ComponentId { get; set; }

        /// <summary>
        /// Represents the foreign key model, <see cref="Component"/>, to the <see cref="ComponentId"/> property.
        /// </summary>
        [ForeignKey("ComponentId"), JsonIgnore]
        public virtual Component Component { get; set; }

        /// <summary>
        /// Name of the parent <see cref="Component"/> when serialized/exported.
        /// </summary>
        [NotMapped, Display(Name = "Component")]
        public string ComponentName
        {
            get
            {
                // The Component navigation can be null when it has not been populated. Returning
                // an empty string keeps Name and exports from throwing, but Name then starts with
                // " - ".
                if (Component == null)
                {
                    return string.Empty;
                }

                return Component.Name;
            }
        }

        /// <summary>
        /// Identifies the metric for setting the target property in order to qualify for the capability if met.
        /// 
        /// NOTE: Often a metric in itself is sufficient for determining how a capability is met.  This property acts as the
        /// concept of a value that must be met for the metric itself to indicate the full capability.  In the case of Minimum
        /// Staffing, if the "Minimum Staffing" Metric is met, that is sufficient for saying the full capability is met.  In the
        /// case of "Human Resources", this is a bit more ambiguous, since a resource has a Type of Personnel and Capabilities
        /// of Fire Chief or other.  Having a "Human Resources" parameter gives room for "Fire Chief" as "Ability" to determine
        /// compatibility even though both types are of Personnel.
        /// </summary>
        [Required, Display(Name = "Metric"), DataMember]
        [ViewOptions(Tooltip = "Select a Metric from the dropdown list.")]
        public int MetricId { get; set; }

        /// <summary>
        /// Represents the foreign key model, <see cref="Metric"/>, to the <see cref="MetricId"/> property.
        /// </summary>
        [ForeignKey("MetricId"), JsonIgnore]
        public virtual Metric Metric { get; set; }

        /// <summary>
        /// Name of the parent <see cref="Metric"/> when serialized/exported.
        /// </summary>
        [NotMapped, Display(Name = "Metric")]
        public string MetricName
        {
            get
            {
                // Same rule as ComponentName: a null Metric gives an empty string instead of
                // throwing, leaving an empty middle part in Name.
                if (Metric == null)
                {
                    return string.Empty;
                }

                return Metric.Name;
            }
        }

        /// <summary>
        /// Indicates any text that represents the success of meeting the indicated Metric.
        /// 
        /// NOTE: Often a metric in itself is sufficient for determining how a capability is met.  This property acts as the
        /// concept of a value that must be met for the metric itself to indicate the full capability.  In the case of Minimum
        /// Staffing, if the "Minimum Staffing" Metric is met, that is sufficient for saying the full capability is met.  In 
        /// this case, "Ability" is an empty string.  In the case of "Human Resources", this is a bit more ambiguous, since a
        /// resource has a Type of Personnel and Capabilities of Fire Chief or other.  Having a "Human Resources" parameter
        /// gives room for "Fire Chief" as "Ability" to determine compatibility even though both types are of Personnel.
        /// </summary>
        [StringLength(100), Display(Name = "Capability"), DataMember]
        [ViewOptions(Tooltip = "Enter a Capability for the selected Component and Metric.")]
        public string Ability { get; set; }

        /// <summary>
        /// Copies this instance to a new instance.  This may be either a deep copy or a shallow copy.  When using Deep copy mode and the model is a master copy it is also
        /// recommended to use "keepIds" false to ensure new Ids are generated for all model entities since the recommendation is to not have master copies and branch copies
        /// to contain the same Ids.
        /// 
        /// NOTE: A model needs to implement this method in order for the deep copy to work.  This is simple in that the instance of the model constructor is called with a
        /// deep copy for the new instance to be created along with one level of child models being shallow copied to and from the new and existing model instance.  Child
        /// model entities handle their nested model entities just as easily.
        /// </summary>
        /// <param name="deep">Indicates whether or not the copy should be deep; otherwise, it is considered a shallow copy.</param>
        /// <param name="keepIds">Indicates whether or not to retain the original identifiers from the source when copying.</param>
        /// <returns>Returns a copy of this instance.</returns>
        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            // Builds a new instance and routes it through Copy(ModelEntity), so the list of copied
            // fields is kept in one place.
            var c = new Capability();
            c.Copy(this, deep, keepIds);
            return c;
        }

        /// <summary>
        /// Copies properties from the provided model to this instance.  This may be either a deep copy or a shallow copy.  When using Deep copy mode and the model is a master copy it is also
        /// recommended to use "keepIds" false to ensure new Ids are generated for all model entities since the recommendation is to not have master copies and branch copies
        /// to contain the same Ids.
        /// 
        /// NOTE: A model needs to implement this method in order for the deep copy to work.  This is simple in that the instance of the model constructor is called with a
        /// deep copy for the new instance to be created along with one level of child models being shallow copied to and from the new and existing model instance.  Child
        /// model entities handle their nested model entities just as easily.
        /// </summary>
        /// <param name="sourceModel">Represents the source model from which to copy the properties into this instance.</param>
        /// <param name="deep">Indicates whether or not the copy should be deep; otherwise, it is considered a shallow copy.</param>
        /// <param name="keepIds">Indicates whether or not to retain the original identifiers from the source when copying.</param>
        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            // Null and every non-Capability source both end up as InvalidCastException, so callers
            // see one exception type for either case.
            if (sourceModel == null || !(sourceModel is Capability))
            {
                throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(Capability).Name);
            }

            var c = (Capability)sourceModel;
            // The base call handles the shared ModelEntity state along with the deep and keepIds
            // options. Only the three stored Capability fields follow it.
            base.Copy(c, deep, keepIds);

            // Only the foreign key ids are copied here, not the Component or Metric objects. On
            // the copy, ComponentName, MetricName and Name stay empty until those navigations are
            // populated.
            ComponentId = c.ComponentId;
            MetricId = c.MetricId;
            Ability = c.Ability;
        }
    }
}

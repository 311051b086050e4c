using Miroro.Common.Core.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;

namespace Iris.Core.Model
{
    /// <summary>
    /// Values is ignored for data-contract serialization, so a serialized attribute carries
    /// ValuesShared but never its values.
    /// </summary>
    [Description("Custom Attribute")]
    [DataContract]
    public class CustomAttribute : ModelOrgEntity
    {
        #region Model Properties

        /// <summary>
        /// Gets or sets the name of the custom attribute.
        /// </summary>
        /// <value>The name of the custom attribute.</value>
        [ViewOptions(Tooltip = "Enter a descriptive Name for the Custom Attribute Value.  This is especially important in the event the values are reusable.  Example: The Custom Attribute Name is Color and the Values are Red, White and Blue.   ")]
        public override string Name { get; set; }
        /// <summary>
        /// Gets or sets whether or not the values should be available for reuse.
        /// </summary>
        [Display(Name = "Allow value reuse")]
        [ViewOptions(Tooltip = "Check this box to allow the Custom Attribute Values to be reusable elswhere in the system.")]
        [DataMember]
        public bool ValuesShared { get; set; }

        #endregion

        #region Child Properties

        /// <summary>
        /// Gets the values associated with this attribute.
        /// </summary>
        [IgnoreDataMember]
        public virtual IList<CustomAttributeValue> Values { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a copy of the custom attribute.
        /// </summary>
        /// <param name="deep"><b>True</b> to include any child entities; otherwise, <b>false</b>.</param>
        /// <param name="keepIds"><b>True</b> to retain the original ids of the entity; otherwise, <b>false</b>.</param>
        /// <returns>A copy of the current custom attribute.</returns>
        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            // The copy is made through Copy(ModelEntity, ...), so the same deep and keepIds rules
            // apply.
            var model = new CustomAttribute();
            model.Copy(this, deep: deep, keepIds: keepIds);
            return model;
        }

        /// <summary>
        /// Copies the specified model to this model.
        /// </summary>
        /// <param name="sourceModel">The model to copy.</param>
        /// <param name="deep"><b>True</b> to include any child entities; otherwise <b>false</b>.</param>
        /// <param name="keepIds"><b>True</b> to retain the original ids of the entity; otherwise, <b>false<b>.</param>
        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            // A null source and a source of another type both fail the cast and throw
            // InvalidCastException.
            var model = sourceModel as CustomAttribute;
            if (sourceModel == null || model == null)
                throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(CustomAttribute).Name);

            base.Copy(model, deep: deep, keepIds: keepIds);

            this.ValuesShared = model.ValuesShared;

            if (deep)
            {
                // The existing Values are replaced only on a deep copy from a source that has
                // values. A shallow copy, or a null or empty source list, leaves this instance's
                // Values unchanged.
                if (model.Values != null && model.Values.Count > 0)
                {
                    this.Values = new List<CustomAttributeValue>(model.Values.Count);
                    foreach (var value in model.Values)
                    {
                        // Each value is copied through its own Copy, using the same deep and
                        // keepIds flags.
                        var newValue = (CustomAttributeValue)value.Copy(deep: deep, keepIds: keepIds);
                        // With keepIds false the parent id is cleared, so the copied value does
                        // not point back at the source attribute.
                        if (!keepIds) newValue.ParentId = 0;
                        this.Values.Add(newValue);
                    }
                }
            }
        }
        #endregion
    }
}

/*
 * Holds one named system setting with a string Value of up to 200 characters. Copy() creates a new
 * SystemSetting and fills it through Copy(source).
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Miroro.Common.Core.Model
{
    /// <summary>
    /// Entity model for a system setting.
    /// </summary>
    [DataContract]
    public class SystemSetting : ModelEntity
    {
        #region Model Children Properties

        [StringLength(200), DataMember]
        public string Value { get; set; }

        #endregion
        
        #region ICopiable<ModelEntity>

        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var model = new SystemSetting();
            model.Copy(this, deep, keepIds);
            return model;
        }

        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            // Null or non-SystemSetting sources throw InvalidCastException. The base copy runs
            // first, then Value is copied whatever deep and keepIds are.
            if (sourceModel == null || !(sourceModel is SystemSetting))
                throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(SystemSetting).Name);

            var model = (SystemSetting)sourceModel;
            base.Copy(model, deep, keepIds);
            Value = model.Value;
        }

        #endregion
    }
}

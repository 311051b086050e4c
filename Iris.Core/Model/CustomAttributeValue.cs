/*
 * Represents one named value belonging to a CustomAttribute. It stores its parent link in
 * ParentId, mapped to the CustomAttributeId column. It also exposes unmapped aliases for the
 * parent's id, object and name. Copy makes a new instance and fills it through the inherited Copy
 * overload.
 */
using Miroro.Common.Core.Model;
using Newtonsoft.Json ;
using System.ComponentModel ;
using System.ComponentModel.DataAnnotations ;
using System.ComponentModel.DataAnnotations.Schema ;
using System.Runtime.Serialization ;

namespace Iris.Core.Model
{
    [Description("Custom Attribute Value")]
    [DataContract]
    public class CustomAttributeValue : ModelChildEntity<CustomAttribute>
    {

        [ViewOptions(Tooltip = "Enter a descriptive Name for the Custom Attribute Value.  This is especially important in the event the values are reusable.  Example: The Custom Attribute Name is Color and the Values are Red, White and Blue.   ")]
        [StringLength(100)]
        [Display(Name = "Value")]
        [DataMember]
        public override string Name { get ; set ; }

        [Column("CustomAttributeId", Order = 2)]
        public override int ParentId { get ; set ; }

        /// <summary>
        /// Unmapped alias that reads and writes ParentId. It is serialized as a data member, so
        /// clients see CustomAttributeId while the column is stored once.
        /// </summary>
        [NotMapped]
        [DataMember]
        public int CustomAttributeId { get { return ParentId ; } set { ParentId = value ; } }
        /// <summary>
        /// Alias for Parent, kept out of JSON output.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public CustomAttribute CustomAttribute { get { return Parent ; } set { Parent = value ; } }
        [NotMapped]
        [Display(Name = "Custom Attribute")]
        public string CustomAttributeName { get { return Parent == null ? string.Empty : Parent.Name ; } }

        public override ModelChildEntity<CustomAttribute> Copy(bool deep = true, bool keepIds = true)
        {
            var copy = new CustomAttributeValue();
            // deep and keepIds are passed through unchanged to the inherited copy logic.
            copy.Copy(this, deep, keepIds);
            return copy;
        }

    }
}

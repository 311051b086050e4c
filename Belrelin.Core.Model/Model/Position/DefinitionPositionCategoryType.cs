/*
 * Holds the criteria text that one position category gives for one definition type, tied to its
 * parent category through the CategoryId column. Copy clones the base fields, TypeId and Criteria
 * into a new or existing instance.
 */
using Newtonsoft.Json;
using Miroro.Common.Core.Model;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Belrelin.Core.Model.Position
{
    /// <summary>
    /// DefinitionPositionCategoryType represents one type and its position category criteria for a position category
    /// </summary>
    [Description("Position Category Type")]
    [DataContract]
    public class DefinitionPositionCategoryType : ModelChildEntity<DefinitionPositionCategory>
    {
        /// <summary>
        /// The parent key lives in the CategoryId column; CategoryId and Category below are
        /// unmapped aliases for ParentId and Parent.
        /// </summary>
        [Column("CategoryId", Order = 2)]
        public override int ParentId { get; set; }
        [NotMapped]
        [Display(Name = "Position Category")]
        [DataMember]
        public int CategoryId { get => ParentId; set => ParentId = value; }
        [NotMapped]
        [JsonIgnore]
        public DefinitionPositionCategory Category { get => Parent; set => Parent = value; }
        /// <summary>
        /// Reads the parent's Name, which DefinitionPositionCategory fixes at N/A, so this yields
        /// N/A when Parent is set and an empty string otherwise.
        /// </summary>
        [NotMapped]
        [Display(Name = "Position Category")]
        public string CategoryName => Parent?.Name ?? string.Empty;

        [Required]
        [Column(Order = 3)]
        [Display(Name = "Type")]
        [DataMember]
        public int TypeId { get; set; }

        /// <summary>
        /// Navigation property, NOT mapped
        /// </summary>
        [ForeignKey("TypeId")]
        [JsonIgnore]
        public virtual DefinitionType Type { get; set; }

        [NotMapped]
        [Display(Name = "Type")]
        public string TypeName => Type?.Name ?? string.Empty;

        [NotMapped]
        [IgnoreDataMember]
        public override string Name { get { return "N/A"; } }

        [Required]
        [DataType(DataType.MultilineText)]
        [DataMember]
        public string Criteria { get; set; }

        public override ModelChildEntity<DefinitionPositionCategory> Copy(bool deep = true, bool keepIds = true)
        {
            var c = new DefinitionPositionCategoryType();
            c.Copy(this, deep, keepIds);
            return c;
        }

        public override void Copy(ModelChildEntity<DefinitionPositionCategory> sourceModel, bool deep = true, bool keepIds = true)
        {
            // Only a non-null DefinitionPositionCategoryType is accepted, since its fields are
            // read right after the cast.
            if (sourceModel == null || !(sourceModel is DefinitionPositionCategoryType))
            {
                throw new System.InvalidCastException("Model was expected to be non-null and of type: " + nameof(DefinitionPositionCategoryType));
            }

            DefinitionPositionCategoryType t = (DefinitionPositionCategoryType)sourceModel;
            base.Copy(t, deep, keepIds);

            // Only TypeId is copied, not the Type navigation, so a copy made by the parameterless
            // Copy has a null Type and an empty TypeName.
            TypeId = t.TypeId;
            Criteria = t.Criteria;
        }
    }
}

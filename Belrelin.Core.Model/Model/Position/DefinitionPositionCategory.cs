/*
 * Joins a position qualification to a criteria category, with an order, notes and a list of
 * criteria rows keyed by definition type. Copy clones its scalar fields and, when deep, each
 * category type through that type's own Copy. The owning qualification calls PrepareTypeColumns
 * with the shared TypeColumns. The method adds default rows for missing column types and updates
 * the shared empty-column flags from Criteria.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;

namespace Belrelin.Core.Model.Position
{
    /// <summary>
    /// DefinitionPositionCategory represents a category of Position Category
    /// </summary>
    [Description("Position Category")]
    [DataContract]
    public class DefinitionPositionCategory : ModelChildEntity<DefinitionPosition>, IDefinitionTypeColumns
    {
        /// <summary>
        /// The parent key is stored in the DefinitionId column; DefinitionId and Definition below
        /// are unmapped aliases for ParentId and Parent.
        /// </summary>
        [Column("DefinitionId", Order = 2)]
        public override int ParentId { get; set; }
        [NotMapped]
        [Display(Name = "Position Qualification")]
        [DataMember]
        public int DefinitionId { get => ParentId; set => ParentId = value; }
        [NotMapped]
        [JsonIgnore]
        public DefinitionPosition Definition { get => Parent; set => Parent = value; }
        /// <summary>
        /// Empty when Parent is null.
        /// </summary>
        [NotMapped]
        [Display(Name = "Position Qualification")]
        public string DefinitionName => Parent?.Name ?? string.Empty;

        [Required]
        [Column(Order = 3)]
        [Display(Name = "Category")]
        [DataMember]
        public int CategoryId { get; set; }

        /// <summary>
        /// Navigation property, NOT mapped
        /// </summary>
        [ForeignKey("CategoryId")]
        [JsonIgnore]
        public virtual CriteriaCategory Category { get; set; }
        [NotMapped]
        [Display(Name = "Category")]
        public string CategoryName => Category?.Name ?? string.Empty;

        /// <summary>
        /// Fixed at N/A rather than derived; DefinitionPositionCategoryType.CategoryName reads this
        /// value.
        /// </summary>
        [NotMapped]
        [IgnoreDataMember]
        public override string Name { get { return "N/A"; } }

        [Required]
        [Column(Order = 4)]
        [DataMember]
        public int Order { get; set; }

        [Required]
        [DataType(DataType.MultilineText)]
        [DataMember]
        public string Notes { get; set; }

        [Display(Name = "Category Types")]
        public virtual IList<DefinitionPositionCategoryType> Types { get; set; }
        /// <summary>
        /// TypeId to index in Types, rebuilt by PrepareTypeColumns; null until then and never
        /// serialized.
        /// </summary>
        [NotMapped]
        [IgnoreDataMember]
        public IDictionary<int, int> TypeIndexMap { get; private set; }

        public override ModelChildEntity<DefinitionPosition> Copy(bool deep = true, bool keepIds = true)
        {
            var c = new DefinitionPositionCategory();
            c.Copy(this, deep, keepIds);
            return c;
        }

        public override void Copy(ModelChildEntity<DefinitionPosition> sourceModel, bool deep = true, bool keepIds = true)
        {
            // Only a non-null DefinitionPositionCategory is accepted, since its fields are read
            // right after the cast.
            if (sourceModel == null || !(sourceModel is DefinitionPositionCategory))
            {
                throw new System.InvalidCastException("Model was expected to be non-null and of type: " + nameof(DefinitionPositionCategory));
            }

            DefinitionPositionCategory c = (DefinitionPositionCategory)sourceModel;
            base.Copy(c, deep, keepIds);

            CategoryId = c.CategoryId;
            Order = c.Order;
            Notes = c.Notes;

            // Types is replaced only on a deep copy from a source with at least one type;
            // otherwise this instance keeps its own list.
            if (deep && c.Types != null && c.Types.Count > 0)
            {
                Types = new List<DefinitionPositionCategoryType>(c.Types.Count);
                foreach(DefinitionPositionCategoryType t in c.Types)
                {
                    // Each type is cloned through its own Copy. ParentId is zeroed afterwards when
                    // ids are not kept, so the clone is not tied to the source category.
                    var item = (DefinitionPositionCategoryType)t.Copy(deep, keepIds);
                    if(!keepIds)
                    {
                        item.ParentId = 0;
                    }
                    Types.Add(item);
                }
            }
        }

        /// <summary>
        /// Works like the DefinitionPosition overload. getDefault gets this category's Id and must
        /// return a DefinitionPositionCategoryType. Duplicate TypeIds in Types make Add throw
        /// ArgumentException, and missing types get default rows appended.
        /// </summary>
        public void PrepareTypeColumns(TypeColumns typeColumns, System.Func<int, ModelBase> getDefault)
        {
            TypeIndexMap = new Dictionary<int, int>(typeColumns.ColumnCount);

            if (Types != null)
            {
                for (int i = 0; i < Types.Count; i++)
                {
                    TypeIndexMap.Add(Types[i].TypeId, i);
                }
            }
            else
            {
                Types = new List<DefinitionPositionCategoryType>(typeColumns.ColumnCount);
            }

            for (int i = 0; i < typeColumns.ColumnCount; i++)
            {
                DefinitionType type = typeColumns.Types[i];

                if (!TypeIndexMap.ContainsKey(type.Id))
                {
                    var dpctj = (DefinitionPositionCategoryType)getDefault(Id);
                    dpctj.Type = type;
                    dpctj.TypeId = type.Id;
                    Types.Add(dpctj);
                    TypeIndexMap[type.Id] = Types.Count - 1;
                }

                if (!typeColumns.ColumnIsEmptyMap.ContainsKey(i) || typeColumns.ColumnIsEmptyMap[i])
                {
                    // Here the Criteria text is compared with DefaultEmptyCellText. The flag only
                    // moves from true to false, so one category or qualification with other text
                    // marks the whole column non-empty.
                    typeColumns.ColumnIsEmptyMap[i] = Types[TypeIndexMap[type.Id]].Criteria == typeColumns.DefaultEmptyCellText;
                }
            }
        }
    }
}

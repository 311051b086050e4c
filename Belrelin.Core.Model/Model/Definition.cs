/*
 * Defines the persisted Definition entity: Entity Framework column order, unique indexes that pair
 * FemaId and Name with IsPublished, foreign-key ids, and read-only name properties that expose
 * related entities to JSON. TypeColumns carries layout state for rendering type columns in rows.
 * Subclasses fill it through PrepareTypeColumns and use CalculateColumnCount to size the row and
 * reset the empty-column map. DefinitionCombined is a flat projection whose equality and hash rest
 * only on BrarotraId.
 */
using Miroro.Common.Core.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;

namespace Belrelin.Core.Model
{
    /// <summary>
    /// Mutable layout state handed to PrepareTypeColumns; CalculateColumnCount reads Types and
    /// MaxColumnsPerRow and writes ColumnCount and ColumnIsEmptyMap.
    /// </summary>
    public class TypeColumns
    {
        /// <summary>
        /// Must be non-null before CalculateColumnCount runs, which filters it by Order and also
        /// uses its full Count as the upper bound.
        /// </summary>
        public IList<DefinitionType> Types { get; set; }
        /// <summary>
        /// CalculateColumnCount replaces this with a new empty dictionary, so any entries added
        /// earlier are lost.
        /// </summary>
        public IDictionary<int, bool> ColumnIsEmptyMap { get; set; }

        /// <summary>
        /// Gets or sets the maximum Type columns per row.
        /// </summary>
        public int MaxColumnsPerRow { get; set; }

        /// <summary>
        /// Gets or sets the Type column count.
        /// </summary>
        public int ColumnCount { get; set; }

        /// <summary>
        /// Gets or sets the default cell text.
        /// </summary>
        public string DefaultCellText { get; set; }

        /// <summary>
        /// Gets or sets the default empty cell text.
        /// </summary>
        public string DefaultEmptyCellText { get; set; }
    }

    [DataContract]
    public abstract class Definition : ModelEntity
    {
        /// <summary>
        /// Each concrete definition fills typeColumns itself; getDefaultMap supplies, per Type, a
        /// factory that takes an int and returns a ModelBase.
        /// </summary>
        public abstract void PrepareTypeColumns(TypeColumns typeColumns, IDictionary<Type, Func<int, ModelBase>> getDefaultMap);

        /// <summary>
        /// Value, which uniquely identifies a Definition.
        /// </summary>
        [Required]
        [Column(Order = 2)]
        [StringLength(30)]
        [Index("IX_FemaId_IsPublished", IsUnique = true, Order = 1)]
        [Display(Name = "Definition ID")]
        [DataMember]
        public virtual string FemaId { get; set; }

        /// <summary>
        /// Definition's name.
        /// </summary>
        [Column(Order = 3)]
        [StringLength(100)]
        [Index("IX_Name_IsPublished", IsUnique = true, Order = 1)]
        public override string Name { get; set; }

        /// <summary>
        /// Required, and copied as-is by Copy.
        /// </summary>
        [Required]
        [Column(Order = 4)]
        [DataMember]
        public virtual Tier Tier { get; set; }

        /// <summary>
        /// Indicates whether this Definition is published.
        /// </summary>
        [Required]
        [Column(Order = 5)]
        [Index("IX_FemaId_IsPublished", IsUnique = true, Order = 2)]
        [Index("IX_Name_IsPublished", IsUnique = true, Order = 2)]
        [Display(Name = "Published")]
        [DataMember]
        public virtual bool IsPublished { get; set; }

        /// <summary>
        /// Foreign key backing the Status navigation property below.
        /// </summary>
        [Required]
        [Column(Order = 6)]
        [Display(Name = "Status")]
        [DataMember]
        public virtual int StatusId { get; set; }

        /// <summary>
        /// Hidden from both serializers; only StatusId and StatusName carry the status outward.
        /// </summary>
        [ForeignKey("StatusId")]
        [Newtonsoft.Json.JsonIgnore]
        [IgnoreDataMember]
        public virtual DefinitionStatus Status { get; set; }

        [NotMapped]
        [IgnoreDataMember]
        [Display(Name = "Status")]
        [Newtonsoft.Json.JsonProperty]
        public virtual string StatusName
        {
            get
            {
                // Empty rather than null when the related status is not set or loaded.
                if (Status == null) return string.Empty;
                return Status.Name;
            }
        }

        /// <summary>
        /// Id of the user who is currently editing this Definition. If <c>null</c>, this Definition is not locked.
        /// </summary>
        [Column(Order = 7)]
        [Display(Name = "Locked By")]
        [DataMember]
        public virtual int? UserId { get; set; }

        /// <summary>
        /// Derived, not stored: a definition counts as locked exactly when UserId has a value.
        /// </summary>
        [Display(Name = "Locked")]
        [NotMapped]
        [Newtonsoft.Json.JsonIgnore]
        [IgnoreDataMember]
        public bool IsLocked => UserId.HasValue;

        /// <summary>
        /// User name of the user who is currently editing this Definition.
        /// </summary>
        [Column(Order = 8)]
        [StringLength(100)]
        [Display(Name = "Locked By")]
        [IgnoreDataMember]
        [Newtonsoft.Json.JsonProperty]
        public virtual string UserName { get; set; }

        /// <summary>
        /// Date and time the definition was last updated.
        /// </summary>
        [Column(Order = 9)]
        [Display(Name = "Updated")]
        [DataMember]
        public virtual DateTime Updated { get; set; }

        /// <summary>
        /// Date and time the definition was last released.
        /// </summary>
        [Display(Name = "Released")]
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:MM/dd/yyyy}", ApplyFormatInEditMode = true)]
        [DataMember]
        public virtual DateTime? Released { get; set; }

        /// <summary>
        /// Foreign key backing the Category navigation property below.
        /// </summary>
        [Required]
        [Column(Order = 10)]
        [Display(Name = "Category")]
        [DataMember]
        [ViewOptions(Tooltip = "Select a Category from the dropdown list.")]
        public virtual int CategoryId { get; set; }

        [ForeignKey("CategoryId")]
        [Newtonsoft.Json.JsonIgnore]
        [IgnoreDataMember]
        public virtual Category Category { get; set; }

        /// <summary>
        /// Serialized for JSON only, in place of the ignored Category object.
        /// </summary>
        [NotMapped]
        [IgnoreDataMember]
        [Display(Name = "Category")]
        [Newtonsoft.Json.JsonProperty]
        public virtual string CategoryName
        {
            get
            {
                if (Category == null) return string.Empty;
                return Category.Name;
            }
        }

        /// <summary>
        /// Required foreign key for the primary capability, unlike the nullable secondary one.
        /// </summary>
        [Required]
        [Column(Order = 11)]
        [Display(Name = "Primary Core Capability")]
        [DataMember]
        [ViewOptions(Tooltip = "Select a Primary Core Capability from the dropdown list.")]
        public virtual int CoreCapabilityPrimaryId { get; set; }

        [ForeignKey("CoreCapabilityPrimaryId")]
        [Display(Name = "Primary Core Capability")]
        [Newtonsoft.Json.JsonIgnore]
        [IgnoreDataMember]
        public virtual CoreCapability CoreCapabilityPrimary { get; set; }

        [NotMapped]
        [IgnoreDataMember]
        [Display(Name = "Primary Core Capability")]
        [Newtonsoft.Json.JsonProperty]
        public virtual string CoreCapabilityPrimaryName
        {
            get
            {
                if (CoreCapabilityPrimary == null) return string.Empty;
                return CoreCapabilityPrimary.Name;
            }
        }

        /// <summary>
        /// Nullable, so a definition may have no secondary capability.
        /// </summary>
        [Column(Order = 12)]
        [Display(Name = "Secondary Core Capability")]
        [DataMember]
        [ViewOptions(Tooltip = "Select a Secondary Core Capability from the dropdown list.")]
        public virtual int? CoreCapabilitySecondaryId { get; set; }

        [ForeignKey("CoreCapabilitySecondaryId")]
        [Display(Name = "Secondary Core Capability")]
        [Newtonsoft.Json.JsonIgnore]
        [IgnoreDataMember]
        public virtual CoreCapability CoreCapabilitySecondary { get; set; }

        [NotMapped]
        [IgnoreDataMember]
        [Display(Name = "Secondary Core Capability")]
        [Newtonsoft.Json.JsonProperty]
        public virtual string CoreCapabilitySecondaryName
        {
            get
            {
                // Empty when no secondary capability is set or loaded.
                if (CoreCapabilitySecondary == null) return string.Empty;
                return CoreCapabilitySecondary.Name;
            }
        }

        /// <summary>
        /// Throws InvalidCastException for null or non-Definition sources. The base copy runs
        /// first, then only scalar values and foreign-key ids are copied. deep and keepIds go only
        /// to the base. Navigation properties are not assigned, so StatusName and the other name
        /// properties return empty until those entities are set or loaded.
        /// </summary>
        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            if (sourceModel == null || !(sourceModel is Definition))
                throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(Definition).Name);
            Definition _sourceModel = (Definition)sourceModel;

            base.Copy(_sourceModel, deep, keepIds);

            Tier = _sourceModel.Tier;
            FemaId = _sourceModel.FemaId;
            IsPublished = _sourceModel.IsPublished;
            StatusId = _sourceModel.StatusId;
            UserId = _sourceModel.UserId;
            Updated = _sourceModel.Updated;
            Released = _sourceModel.Released;
            CategoryId = _sourceModel.CategoryId;
            CoreCapabilityPrimaryId = _sourceModel.CoreCapabilityPrimaryId;
            CoreCapabilitySecondaryId = _sourceModel.CoreCapabilitySecondaryId;
        }

        /// <summary>
        /// Rounds the count of types whose Order is at most maxDataTypeOrder up to a whole number
        /// of rows, then caps it at the total number of types. Example: MaxColumnsPerRow 4, 6
        /// qualifying, 10 total: 6 % 4 = 2, 6 + (4 − 2) = 8, min(8, 10) = 8. With 3 qualifying out
        /// of 3 total: 3 + 1 = 4, capped to 3. MaxColumnsPerRow must be non-zero, since the modulo
        /// would throw DivideByZeroException.
        /// </summary>
        protected static void CalculateColumnCount(TypeColumns typeColumns, int maxDataTypeOrder)
        {
            var typeCount = typeColumns.Types.Where(t => t.Order <= maxDataTypeOrder).Select(t => 1).Count();
            int typeColumnsLeftToRender = (typeCount % typeColumns.MaxColumnsPerRow);
            // When no types qualify, a full row of MaxColumnsPerRow is used before the cap.
            typeColumns.ColumnCount = Math.Min( //Make sure not to exceed the total number of types
                (typeColumnsLeftToRender == 0 ? (typeCount > 0 ? typeCount : typeColumns.MaxColumnsPerRow) : (typeCount + (typeColumns.MaxColumnsPerRow - typeColumnsLeftToRender))),
                 typeColumns.Types.Count);
            // Sized to ColumnCount as capacity only; the map starts empty for the caller to fill.
            typeColumns.ColumnIsEmptyMap = new Dictionary<int, bool>(typeColumns.ColumnCount);
        }
    }

    /// <summary>
    /// Flat, non-persisted summary of a definition of any combined type, carrying related entities
    /// directly instead of ids.
    /// </summary>
    public class DefinitionCombined
    {
        public DefinitionCombinedType Type { get; set; }

        [Display(Name = "Type")]
        public string TypeName { get; set; }

        [Display(Name = "ID")]
        public int Id { get; set; }

        /// <summary>
        /// Sole identity used by Equals and GetHashCode, so two items with different Id but the
        /// same BrarotraId are treated as duplicates in sets and Distinct.
        /// </summary>
        [Display(Name = "ID")]
        public string BrarotraId { get; set; }

        public string Name { get; set; }

        public Tier Tier { get; set; }

        public bool IsPublished { get; set; }

        public DefinitionStatus Status { get; set; }

        public Category Category { get; set; }

        [Display(Name = "Primary Core Capability")]
        public CoreCapability CoreCapabilityPrimary { get; set; }

        /// <summary>
        /// BrarotraId must be non-null here, or hashing throws NullReferenceException.
        /// </summary>
        public override int GetHashCode()
        {
            return BrarotraId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var item = obj as DefinitionCombined;
            if (item == null || obj == null)
                return false;
            // Ordinal string comparison; two null BrarotraId values compare equal.
            return item.BrarotraId == BrarotraId;
        }
    }
}

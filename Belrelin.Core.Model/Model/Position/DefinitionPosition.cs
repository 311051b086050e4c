/*
 * Models a position qualification: its ID format, its team and unit flags, and several child
 * lists. Copy clones the scalar fields. When deep, it also rebuilds each child list, and
 * categories go through their own Copy so their category types come along. PrepareTypeColumns
 * lines the qualification and all its categories up against one shared TypeColumns. It finds the
 * highest type order and hands it to CalculateColumnCount. It then adds a default row for every
 * column type the qualification or a category lacks, and records which columns hold only the
 * default empty text.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using Miroro.Common.Core.Model;

namespace Belrelin.Core.Model.Position
{
    /// <summary>
    /// DefinitionPosition represents a Position Qualification
    /// </summary>
    [Description("Position Qualification")]
    [DataContract]
    public class DefinitionPosition : Definition, IDefinitionTypeColumns, IFiles<DefinitionPositionFile>, ILinks<DefinitionPositionLink>
    {
        /// <summary>
        /// The ID must be digits, then -509, then one or more hyphen-led groups of letters or
        /// digits, for example 7-509-A1; anything else fails validation with the message below.
        /// </summary>
        [Display(Name = "ID")]
        [RegularExpression("^[0-9]+-509(-[a-zA-Z0-9]+)+$", ErrorMessage = "Improperly formatted Position Qualification ID")]
        [DataMember]
        public override string FemaId { get; set; }

        [Display(Name = "Individual Asset")]
        [DataMember]
        public bool IsIndividual { get; set; }

        [Display(Name = "With a NIMS Typed Team")]
        [DataMember]
        public bool IsWithTeam { get; set; }

        [Display(Name = "NIMS Typed Team")]
        [StringLength(100)]
        [DataMember]
        public string Team { get; set; }

        [Display(Name = "With a NIMS Typed Unit")]
        [DataMember]
        public bool IsWithUnit { get; set; }

        [Display(Name = "NIMS Typed Unit")]
        [StringLength(100)]
        [DataMember]
        public string Unit { get; set; }

        [Display(Name = "Supporting Core Capabilities")]
        [IgnoreDataMember]
        public virtual IList<DefinitionPositionCoreCapability> CoreCapabilities { get; set; }

        [IgnoreDataMember]
        public virtual IList<DefinitionPositionType> Types { get; set; }

        /// <summary>
        /// Maps each TypeId to its index in Types. PrepareTypeColumns rebuilds it, and it is
        /// neither stored nor serialized, so it is null until that method runs.
        /// </summary>
        [NotMapped]
        [IgnoreDataMember]
        public IDictionary<int, int> TypeIndexMap { get; private set; }

        [IgnoreDataMember]
        public virtual IList<DefinitionPositionCategory> Categories { get; set; }

        [Display(Name = "Ordering Specifications or Designations")]
        [IgnoreDataMember]
        public virtual IList<DefinitionPositionOrdering> OrderingSpecifications { get; set; }

        [IgnoreDataMember]
        public virtual IList<DefinitionPositionReference> References { get; set; }

        [IgnoreDataMember]
        public virtual IList<DefinitionPositionNote> Notes { get; set; }

        [IgnoreDataMember]
        public virtual IList<DefinitionPositionFile> Files { get; set; }
        /// <summary>
        /// The interface setter casts to List, so assigning any other ICollection throws
        /// InvalidCastException; the getter returns the same Files list.
        /// </summary>
        [IgnoreDataMember]
        ICollection<DefinitionPositionFile> IFiles<DefinitionPositionFile>.Files { get => Files; set => Files = (System.Collections.Generic.List<DefinitionPositionFile>)value; }

        [IgnoreDataMember]
        public virtual IList<DefinitionPositionLink> Links { get; set; }
        /// <summary>
        /// Same cast rule as Files: only a List or null can be assigned through ILinks.
        /// </summary>
        [IgnoreDataMember]
        ICollection<DefinitionPositionLink> ILinks<DefinitionPositionLink>.Links { get => Links; set => Links = (System.Collections.Generic.List<DefinitionPositionLink>)value; }

        /// <summary>
        /// Creates an empty instance and fills it through the Copy overload below, so deep and
        /// keepIds behave the same either way.
        /// </summary>
        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var c = new DefinitionPosition();
            c.Copy(this, deep, keepIds);
            return c;
        }

        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            // Rejects null or any other model type, since the fields read below exist only on
            // DefinitionPosition.
            if (sourceModel == null || !(sourceModel is DefinitionPosition))
            {
                throw new System.InvalidCastException("Model was expected to be non-null and of type: " + nameof(DefinitionPosition));
            }

            DefinitionPosition lms = (DefinitionPosition)sourceModel;
            // Base fields are copied first; the lines after only add what this class declares.
            base.Copy(lms, deep, keepIds);

            IsIndividual = lms.IsIndividual;
            IsWithTeam = lms.IsWithTeam;
            Team = lms.Team;
            IsWithUnit = lms.IsWithUnit;
            Unit = lms.Unit;

            // A shallow copy keeps whatever child lists this instance already had. A deep copy
            // replaces a list only when the source list has items, so a null or empty source list
            // also leaves this instance's list as it was.
            if (deep)
            {
                if (lms.CoreCapabilities != null && lms.CoreCapabilities.Count > 0)
                {
                    // Each child is rebuilt as a new object. With keepIds false its ParentId
                    // becomes 0, so it no longer points at the source qualification, while JoinId
                    // is kept.
                    CoreCapabilities = new List<DefinitionPositionCoreCapability>(lms.CoreCapabilities.Count);
                    foreach (DefinitionPositionCoreCapability cc in lms.CoreCapabilities)
                    {
                        CoreCapabilities.Add(new DefinitionPositionCoreCapability
                        {
                            ParentId = keepIds ? cc.ParentId : 0,
                            JoinId = cc.JoinId
                        });
                    }
                }

                if (lms.Types != null && lms.Types.Count > 0)
                {
                    Types = new List<DefinitionPositionType>(lms.Types.Count);
                    foreach (DefinitionPositionType t in lms.Types)
                    {
                        Types.Add(new DefinitionPositionType
                        {
                            ParentId = keepIds ? t.ParentId : 0,
                            JoinId = t.JoinId,
                            Description = t.Description
                        });
                    }
                }

                if (lms.Categories != null && lms.Categories.Count > 0)
                {
                    Categories = new List<DefinitionPositionCategory>(lms.Categories.Count);
                    foreach (DefinitionPositionCategory c in lms.Categories)
                    {
                        // Categories go through their own Copy so their category types are cloned
                        // too; ParentId is cleared afterwards when ids are not kept.
                        var item = (DefinitionPositionCategory)c.Copy(deep, keepIds);
                        if (!keepIds)
                        {
                            item.ParentId = 0;
                        }

                        Categories.Add(item);
                    }

                }

                // Order is copied unchanged, so each copied specification keeps its place in the
                // source's sequence.
                if (lms.OrderingSpecifications != null && lms.OrderingSpecifications.Count > 0)
                {
                    OrderingSpecifications = new List<DefinitionPositionOrdering>(lms.OrderingSpecifications.Count);
                    foreach (DefinitionPositionOrdering dp in lms.OrderingSpecifications)
                    {
                        OrderingSpecifications.Add(new DefinitionPositionOrdering
                        {
                            ParentId = keepIds ? dp.ParentId : 0,
                            Order = dp.Order,
                            Specification = dp.Specification
                        });
                    }
                }

                if (lms.References != null && lms.References.Count > 0)
                {
                    References = new List<DefinitionPositionReference>(lms.References.Count);
                    foreach (DefinitionPositionReference r in lms.References)
                    {
                        References.Add(new DefinitionPositionReference
                        {
                            ParentId = keepIds ? r.ParentId : 0,
                            Order = r.Order,
                            Reference = r.Reference
                        });
                    }
                }

                if (lms.Notes != null && lms.Notes.Count > 0)
                {
                    Notes = new List<DefinitionPositionNote>(lms.Notes.Count);
                    foreach (DefinitionPositionNote n in lms.Notes)
                    {
                        Notes.Add(new DefinitionPositionNote
                        {
                            ParentId = keepIds ? n.ParentId : 0,
                            Order = n.Order,
                            Note = n.Note
                        });
                    }
                }

                if (lms.Files != null && lms.Files.Count > 0)
                {
                    Files = new List<DefinitionPositionFile>(lms.Files.Count);
                    foreach (DefinitionPositionFile f in lms.Files)
                    {
                        Files.Add(new DefinitionPositionFile
                        {
                            ParentId = keepIds ? f.ParentId : 0,
                            JoinId = f.JoinId
                        });
                    }
                }

                if (lms.Links != null && lms.Links.Count > 0)
                {
                    Links = new List<DefinitionPositionLink>(lms.Links.Count);
                    foreach (DefinitionPositionLink l in lms.Links)
                    {
                        Links.Add(new DefinitionPositionLink
                        {
                            ParentId = keepIds ? l.ParentId : 0,
                            JoinId = l.JoinId
                        });
                    }
                }
            }
        }

        public override void PrepareTypeColumns(TypeColumns typeColumns, IDictionary<System.Type, System.Func<int, ModelBase>> getDefaultMap)
        {
            // Both lists are made non-null first because the order scan below and the per-category
            // loop enumerate them.
            if (Types == null)
            {
                Types = new List<DefinitionPositionType>();
            }
            if (Categories == null)
            {
                Categories = new List<DefinitionPositionCategory>();
            }

            // Highest Type.Order across the qualification's types and every category's types,
            // skipping rows whose Type is null. For example, orders 2 and 5 on the qualification
            // and 7 on a category give 7, and no non-null types at all give 0 through
            // DefaultIfEmpty.
            int maxTypeOrder =
            (
                Types
                    .Where(t => t.Type != null)
                    .Select(t => t.Type.Order)
            .Concat
            (
                Categories
                    .SelectMany
                    (
                        c => c.Types,
                        (c, ct) => new { c = c, ct = ct }
                    )
                    .Where(c => c.ct.Type != null)
                    .Select(c => c.ct.Type.Order)
            )
            ).DefaultIfEmpty(0).Max();

            // Runs before the fills below, which size their maps and loop by
            // typeColumns.ColumnCount.
            CalculateColumnCount(typeColumns, maxTypeOrder);

            // getDefaultMap must hold entries for both DefinitionPositionType and
            // DefinitionPositionCategoryType, or the indexer throws KeyNotFoundException.
            PrepareTypeColumns(typeColumns, getDefaultMap[typeof(DefinitionPositionType)]);

            var dpctDefault = getDefaultMap[typeof(DefinitionPositionCategoryType)];

            // Every category fills the same TypeColumns, so its Criteria cells feed the same
            // ColumnIsEmptyMap entries as the qualification's Description cells.
            foreach (DefinitionPositionCategory c in Categories)
            {
                c.PrepareTypeColumns(typeColumns, dpctDefault);
            }
        }

        /// <summary>
        /// Makes Types hold a row for every column type in typeColumns, adding defaults for missing
        /// ones, and updates the shared per-column empty flags.
        /// </summary>
        public void PrepareTypeColumns(TypeColumns typeColumns, System.Func<int, ModelBase> getDefault)
        {
            // Rebuilt from scratch on each call so it matches the current Types list.
            TypeIndexMap = new Dictionary<int, int>(typeColumns.ColumnCount);

            if (Types != null)
            {
                for (int i = 0; i < Types.Count; i++)
                {
                    // Dictionary.Add throws ArgumentException if two existing rows share a TypeId.
                    TypeIndexMap.Add(Types[i].TypeId, i);
                }
            }
            else
            {
                Types = new List<DefinitionPositionType>(typeColumns.ColumnCount);
            }

            for (int i = 0; i < typeColumns.ColumnCount; i++)
            {
                // Column i is defined by typeColumns.Types[i]; the matching row may sit anywhere
                // in Types, which is why lookups go through TypeIndexMap.
                DefinitionType type = typeColumns.Types[i];

                if (!TypeIndexMap.ContainsKey(type.Id))
                {
                    // getDefault receives this qualification's Id and must return a
                    // DefinitionPositionType or the cast throws. The new row is appended after the
                    // existing rows, and rows whose type has no column are kept.
                    var dtmtj = (DefinitionPositionType)getDefault(Id);
                    dtmtj.Type = type;
                    dtmtj.TypeId = type.Id;
                    Types.Add(dtmtj);
                    TypeIndexMap[type.Id] = Types.Count - 1;
                }

                // A column stays marked empty only while every row checked so far holds the
                // default empty text. For example, a first row with that text sets true, a second
                // row with other text sets false, and a third row with the default text is skipped
                // because the flag is already false.
                if (!typeColumns.ColumnIsEmptyMap.ContainsKey(i) || typeColumns.ColumnIsEmptyMap[i])
                {
                    typeColumns.ColumnIsEmptyMap[i] = Types[TypeIndexMap[type.Id]].Description == typeColumns.DefaultEmptyCellText;
                }
            }
        }
    }
}

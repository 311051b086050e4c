/*
 * Defines an organization-owned training record whose organization, type and name together form a
 * unique index. Files and links attach through the TrainingFile and TrainingLink join classes.
 * TypeName and FullName are computed for display and are not stored. Copy builds a new Training or
 * fills this one from another. A deep copy rebuilds the join rows as new objects that still point
 * at the same files and links.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;

namespace Iris.Core.Model
{
	/// <summary>
	/// Training
	/// </summary>
	[Table("Training")]
    [DataContract]
    public class Training : ModelOrgEntity, IFiles<TrainingFile>, ILinks<TrainingLink>
    {
        /// <summary>
        /// Organization Id
        /// </summary>
        [Index("IX_OrgId_Type_Name", Order = 1, IsUnique = true)]
        public override int OrgId { get; set; }
        /// <summary>
        /// Training Type Id
        /// </summary>
        [Required, Column(Order = 3), Index("IX_OrgId_Type_Name", Order = 2, IsUnique = true)]
        public TrainingType Type { get; set; }

        /// <summary>
        /// The type name 
        /// </summary>
        [NotMapped]
        [Display(Name = "Type")]
        public string TypeName
        {
            // Looks up the description text for the enum value through
            // TypeExtensions.GetDescription, using the value's name as the key.
            get { return Miroro.Common.Core.Utility.TypeExtensions.GetDescription(typeof (TrainingType), Type.ToString()); }
        }
        /// <summary>
        /// Ability to override the ModelEntity Name property for unique constraint Index ordering
        /// </summary>
        [Column(Order=4), Index("IX_OrgId_Type_Name", Order = 3, IsUnique = true)]
		public override string Name { get; set; }

        /// <summary>
        /// The name to Type - name
        /// </summary>
        [NotMapped]
        [Display(Name = "Name")]
        public string FullName
        {
            // Joins the two parts with a dash, for example TypeName "Course" and Name "Safety"
            // give "Course - Safety".
            get { return TypeName + " - " + Name;  }
        }

        /// <summary>
        /// Description
        /// </summary>
		[StringLength(500)]
		[DataType(DataType.MultilineText)]
		[DataMember]
        [ViewOptions(Tooltip = "Enter a Description for the selected Training.")]
		public string Description { get; set; }

        [IgnoreDataMember]
        public virtual ICollection<TrainingFile> Files { get; set; }

        [IgnoreDataMember]
        public virtual ICollection<TrainingLink> Links { get; set; }

        /// <summary>
        /// Copy model
        /// </summary>
        /// <returns></returns>
        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            // Creates a blank Training and fills it through the overload below, passing the same
            // deep and keepIds flags.
            var copy = new Training();
            copy.Copy(this, deep, keepIds);
            return copy;
        }

        /// <summary>
        /// Copy model
        /// </summary>
        /// <param name="sourceModel"></param>
        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            // Both a null source and a source of another type throw InvalidCastException.
            if (sourceModel == null || !(sourceModel is Training))
                throw new System.InvalidCastException("Model was expected to be non-null and of type: " + typeof(Training).Name);

            var s = (Training)sourceModel;
            // The base copies the inherited fields first; only Type and Description are copied at
            // this level.
            base.Copy(s, deep, keepIds);

            Type = s.Type;
            Description = s.Description;

            // A shallow copy leaves Files and Links as they were on the target, which is null for
            // a newly built Training.
            if (!deep)
                return;

            // A null or empty source collection leaves the target's collection unchanged.
            // Otherwise a new list replaces it, and each join row is rebuilt. ParentId becomes 0
            // when keepIds is false, while JoinId is always kept so the copy refers to the same
            // files.
            if (s.Files != null && s.Files.Count > 0)
            {
                Files = new List<TrainingFile>(s.Files.Count);
                foreach (var d in s.Files)
                {
                    Files.Add(new TrainingFile
                    {
                        ParentId = keepIds ? d.ParentId : 0,
                        JoinId = d.JoinId
                    });
                }
            }

            // Links follow the same rules as Files: rebuilt only when present, ParentId cleared
            // unless keepIds, JoinId kept.
            if (s.Links != null && s.Links.Count > 0)
            {
                Links = new List<TrainingLink>(s.Links.Count);
                foreach (var d in s.Links)
                {
                    Links.Add(new TrainingLink
                    {
                        ParentId = keepIds ? d.ParentId : 0,
                        JoinId = d.JoinId
                    });
                }
            }
        }

    }
}

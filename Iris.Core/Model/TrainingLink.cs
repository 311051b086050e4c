/*
 * Joins a training to a link. The base ParentId and JoinId are stored in the TrainingId and LinkId
 * columns. The unmapped TrainingId and LinkId aliases read and write those base properties. The
 * Training and Link navigations alias Parent and Join and are kept out of JSON. The name
 * properties return an empty string when the related object is not loaded.
 */
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model {

    /// <summary>
    /// Associates a Link with a Training (a join between Training and Link)
    /// </summary>
    [DataContract]
    [Description("Training Link")]
    public class TrainingLink : ModelChildJoin<Training, Link>
    {
        /// <summary>
        /// ID of the associated Training
        /// </summary>
        [Column("TrainingId", Order = 1)]
        public override int ParentId { get; set; }

        /// <summary>
        /// ID of the associated Link
        /// </summary>
        [Column("LinkId", Order = 2)]
        public override int JoinId { get; set; }

        #region not mapped to db

        /// <summary>
        /// Alias for ParentId. Unlike its counterpart in TrainingFile, it carries no Display
        /// attribute.
        /// </summary>
        [NotMapped]
        [DataMember]
        public int TrainingId
        {
            get
            {
                return ParentId;
            }
            set
            {
                ParentId = value;
            }
        }

        [NotMapped]
        [JsonIgnore]
        public Training Training { get { return Parent; } set { Parent= value; } }

        [NotMapped]
        [Display(Name = "Training")]
        public string TrainingName
        {
            get
            {
                return Parent == null ? string.Empty : Parent.Name;
            }
        }

        /// <summary>
        /// Alias for JoinId and marked Required. It has no Display label, while LinkName below is
        /// labelled.
        /// </summary>
        [NotMapped]
        [Required]
        [DataMember]
        public int LinkId
        {
            get
            {
                return JoinId;
            }
            set
            {
                JoinId = value;
            }
        }
        [NotMapped]
        [JsonIgnore]
        public Link Link { get { return Join; } set { Join= value; } }

        [NotMapped]
        [Display(Name = "Link")]
        public string LinkName
        {
            get
            {
                return Join == null ? string.Empty : Join.Name;
            }
        }

        #endregion not mapped to db
    }
}

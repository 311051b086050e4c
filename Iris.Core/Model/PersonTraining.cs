using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
    /// <summary>Person training.</summary>
    /// <seealso cref="Miroro.Common.Core.Model.ModelChildEntity{Iris.Core.Model.Person}" />
    /// <seealso cref="Miroro.Common.Core.Model.IFiles{Iris.Core.Model.PersonTrainingFile}" />
    [DataContract]
    [Description("Person Training")]
    [Table("PersonTraining")]
    public class PersonTraining : ModelChildEntity<Person>, IFiles<PersonTrainingFile>
    {
        #region Foreign Key & Extra Columns

        /// <summary>Gets or sets the parent ID.</summary>
        [Column("PersonId", Order = 2)]
        public override int ParentId { get; set; }

        #endregion

        #region ForeignKey Proxies

        #region Person

        /// <summary>Gets or sets the ID of the Parent <see cref="Person"/>.</summary>
        [NotMapped]
        [Display(Name = "Person")]
        [DataMember]
        public int PersonId { get => ParentId; set => ParentId = value; }

        /// <summary>
        /// Gets or sets the Parent <see cref="Person"/> object. This object is
        /// ignored (won't be serialized) when sending across services, but can be used internally
        /// when it has been included from the service.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public Person Person { get => Parent; set => Parent = value; }

        /// <summary>Gets the Parent <see cref="Person"/> name/label.</summary>
        [NotMapped]
        [Display(Name = "Person")]
        public string PersonName { get { return Parent == null ? string.Empty : Parent.Name; } }

        #endregion

        #endregion

        /// <summary>Gets the name.</summary>
        [NotMapped]
        [IgnoreDataMember]
        public override string Name { get { return "N/A"; } }

        /// <summary>Gets or sets the training.</summary>
        /// <value>The training.</value>
        [Required]
        [Display(Name = "Training")]
        [DataMember]
        public int TrainingId { get; set; }

        /// <summary>
        /// Loaded through the TrainingId foreign key and left out of JSON. TrainingName falls back
        /// to an empty string when it is not loaded.
        /// </summary>
        [ForeignKey("TrainingId")]
        [JsonIgnore]
        public virtual Training Training { get; set; }

        /// <summary>Gets the training.</summary>
        [NotMapped]
        [Display(Name = "Training")]
        public string TrainingName { get { return Training == null ? string.Empty : Training.Name; } }

        /// <summary>Gets or sets the number.</summary>
        /// <value>The number.</value>
        [StringLength(50)]
        [DataMember]
        public string Number { get; set; }

        /// <summary>Gets or sets the expires.</summary>
        /// <value>The expires.</value>
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:MM/dd/yyyy}", ApplyFormatInEditMode = true)]
        [DataMember]
        public DateTime? Expires { get; set; }

        /// <summary>Gets or sets the files.</summary>
        /// <value>The files.</value>
        [IgnoreDataMember]
        public virtual IList<PersonTrainingFile> Files { get; set; }

        /// <summary>
        /// The setter casts to List&lt;PersonTrainingFile&gt;, so assigning any other ICollection
        /// throws InvalidCastException. A null value passes through.
        /// </summary>
        [IgnoreDataMember]
        ICollection<PersonTrainingFile> IFiles<PersonTrainingFile>.Files { get => Files; set => Files = (List<PersonTrainingFile>)value; }

        /// <summary>
        /// Builds a fresh PersonTraining and fills it through the Copy overload, passing deep and
        /// keepIds on unchanged.
        /// </summary>
        public override ModelChildEntity<Person> Copy(bool deep = true, bool keepIds = true)
        {
            var copy = new PersonTraining();
            copy.Copy(this, deep, keepIds);
            return copy;
        }

        /// <summary>
        /// Throws InvalidCastException when the source is null or not a PersonTraining.
        /// </summary>
        public override void Copy(ModelChildEntity<Person> sourceModel, bool deep = true, bool keepIds = true)
        {
            if (sourceModel == null || !(sourceModel is PersonTraining))
                throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(PersonTraining).Name);
            var source = (PersonTraining)sourceModel;
            base.Copy(source, deep, keepIds);

            TrainingId = source.TrainingId;
            Number = source.Number;
            Expires = source.Expires;

            // Files is replaced only on a deep copy of a source that has files. Otherwise it is
            // left as it was.
            if (deep && source.Files != null && source.Files.Count > 0)
            {
                Files = new List<PersonTrainingFile>(source.Files.Count);
                foreach (var file in source.Files)
                    Files.Add(new PersonTrainingFile { ParentId = keepIds ? file.ParentId : 0, JoinId = file.JoinId });
            }
        }
    }
}

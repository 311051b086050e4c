namespace Iris.Core.Model
{
    /// <summary>
    /// Person's training file linking a person's training record to a file.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    [System.ComponentModel.Description("Person Training File")]
    public class PersonTrainingFile : Miroro.Common.Core.Model.ModelChildJoin<PersonTraining, Miroro.Common.Core.Model.File>
    {
        #region Foreign Key & Extra Columns

        /// <summary>
        /// Stored as PersonTrainingId with Order 1, which places it before FileId.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("PersonTrainingId", Order = 1)]
        public override int ParentId { get; set; }

        /// <summary>
        /// Stored as FileId with Order 2, which places it after PersonTrainingId.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("FileId", Order = 2)]
        public override int JoinId { get; set; }

        #endregion

        #region ForeignKey Proxies

        #region Person Training

        /// <summary>
        /// Gets or sets the associated person training entity ID.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        [System.ComponentModel.DataAnnotations.Display(Name = "Person Training")]
        [System.Runtime.Serialization.DataMember]
        public int PersonTrainingId { get => ParentId; set => ParentId = value; }

        /// <summary>
        /// Gets or sets the associated person training entity. Ignored during serialization.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        [Newtonsoft.Json.JsonIgnore]
        public PersonTraining PersonTraining { get => Parent; set => Parent = value; }

        /// <summary>
        /// Gets the associated person training name/label.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        [System.ComponentModel.DataAnnotations.Display(Name = "Person Training")]
        public string PersonTrainingName { get { return (Parent == null) ? string.Empty : Parent.Name; } }

        #endregion

        #region File

        /// <summary>
        /// Gets or sets the associated file ID.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.Display(Name = "File")]
        [System.Runtime.Serialization.DataMember]
        public int FileId { get => JoinId; set => JoinId = value; }

        /// <summary>
        /// Gets or sets the associated person training file entity. Ignored during serialization.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        [Newtonsoft.Json.JsonIgnore]
        public Miroro.Common.Core.Model.File File { get => Join; set => Join = value; }

        /// <summary>
        /// Gets the associated person training file name/label.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        [System.ComponentModel.DataAnnotations.Display(Name = "File")]
        public string FileName { get { return (Join == null) ? string.Empty : Join.Name; } }

        #endregion

        #endregion
    }
}

/*
 * Models a person's position qualification as a join record between a Person and a
 * DefinitionPosition, stored in columns PersonId and DefinitionId with orders 1 and 2, plus an
 * optional type and task board file. The unmapped PersonId, DefinitionId, Person and Definition
 * members are aliases over the base ParentId, JoinId, Parent and Join. Callers and serialized data
 * use the domain names, while storage uses the base properties.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using Iris.Core.Model;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Position;

namespace Iris.Core.Model
{
    [DataContract]
    [Description("Person Position Qualification")]
    public class PersonPosition : ModelChildJoin<Person, DefinitionPosition>
    {
        #region parent (person)

        
        [Column("PersonId", Order = 1)]
        public override int ParentId { get; set; }

        /// <summary>
        /// Serialized through DataMember but not mapped; reading or writing it reads or changes
        /// ParentId.
        /// </summary>
        [NotMapped]
        [Display(Name = "Person")]
        [DataMember]
        public int PersonId { get => ParentId; set => ParentId = value; }

        [NotMapped]
        [JsonIgnore]
        public Person Person { get => Parent; set => Parent = value; }

        /// <summary>
        /// Empty string when the Person navigation is not loaded.
        /// </summary>
        [NotMapped]
        [Display(Name = "Person")]
        public string PersonName
        {
            get { return Parent == null ? string.Empty : Parent.Name; }
        }


        #endregion

        #region join (definition)

        [Column("DefinitionId", Order = 2)]
        public override int JoinId { get; set; }

        /// <summary>
        /// Required is checked on this alias, which writes straight through to JoinId.
        /// </summary>
        [NotMapped]
        [Required]
        [Display(Name = "Position Qualification")]
        [ViewOptions(Tooltip = "Please select a Position Qualification from the dropdown list or create a new one.")]
        [DataMember]
        public int DefinitionId { get => JoinId; set => JoinId = value; }

        [NotMapped]
        [JsonIgnore]
        public DefinitionPosition Definition { get => Join; set => Join = value; }

        [NotMapped]
        [Display(Name = "Position Qualification")]
        public string DefinitionName
        {
            get { return Join == null ? string.Empty : Join.Name; }
        }


        #endregion

        /// <summary>
        /// Nullable; Person.Copy copies TypeId and FileId but not the Type or File objects.
        /// </summary>
        [ViewOptions(Tooltip = "Select a Position Qualification Type.")]
        [Display(Name = "Type")]
        [DataMember]
        public int? TypeId { get; set; }

        [ForeignKey("TypeId")]
        public virtual DefinitionType Type { get; set; }

        [NotMapped]
        [Display(Name = "Type")]
        public string TypeName
        {
            get { return Type == null ? string.Empty : Type.Name; }
        }

        [Display(Name = "Position Task Board File")]
        [DataMember]
        public int? FileId { get; set; }

        [ForeignKey("FileId")]
        public virtual Miroro.Common.Core.Model.File File { get; set; }

        [NotMapped]
        [Display(Name = "Position Task Board File")]
        public string FileName
        {
            get { return File == null ? string.Empty : File.Name; }
        }






    }
}

using Newtonsoft.Json;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
    /// <summary>
    /// ParentId and JoinId are stored in the ContractId and FileId columns, in that order. Under
    /// DataContract only ContractId and FileId are data members. The Contract and File navigations
    /// are JSON-ignored, so a serialized row carries ids only. ContractName and FileName read the
    /// loaded navigation and give an empty string when it is null.
    /// </summary>
    [DataContract]
    [System.ComponentModel.Description("Contract File")]
    /// <summary>
    /// Models a mapping between a <see cref="Contract"/> and <see cref="File"/>.
    /// </summary>
    public class ContractFile : ModelChildJoin<Contract, File>
    {
        /// <summary>
        /// Gets or sets the contract id.
        /// </summary>
        [Column("ContractId", Order = 1)]
        public override int ParentId { get; set; }
        /// <summary>
        /// Gets or sets the file id.
        /// </summary>
        [Column("FileId", Order = 2)]
        public override int JoinId { get; set; }

        /// <summary>
        /// Gets or sets the contract id.
        /// </summary>
        [NotMapped]
        [Display(Name = "Contract")]
        [DataMember]
        public int ContractId { get { return this.ParentId; } set { this.ParentId = value; } }
        /// <summary>
        /// Gets or sets the contract of this relationship.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public Contract Contract { get { return this.Parent; } set { this.Parent = value; } }
        /// <summary>
        /// Gets or sets the contract name (for use by GUI).
        /// </summary>
        [NotMapped]
        [Display(Name = "Contract")]
        public string ContractName { get { return Parent == null ? string.Empty : Parent.Name; } }

        /// <summary>
        /// Gets or sets the file id.
        /// </summary>
        [NotMapped]
        [Required]
        [Display(Name = "File")]
        [DataMember]
        public int FileId { get { return this.JoinId; } set { this.JoinId = value; } }
        /// <summary>
        /// Gets or sets the file of this relationship.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public File File { get { return this.Join; } set { this.Join = value; } }
        /// <summary>
        /// Gets or sets the file name (for use by GUI).
        /// </summary>
        [NotMapped]
        [Display(Name = "File")]
        public string FileName { get { return Join == null ? string.Empty : Join.Name; } }
    }
}

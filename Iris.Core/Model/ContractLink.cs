using Miroro.Common.Core.Model;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Iris.Core.Model
{
    /// <summary>
    /// ParentId and JoinId are stored in the ContractId and LinkId columns, in that order. Only
    /// ContractId and LinkId are data members, and the navigations are JSON-ignored, so a
    /// serialized row carries ids only. ContractName and LinkName give an empty string when the
    /// navigation is not loaded.
    /// </summary>
    [DataContract]
    /// <summary>
    /// Models a mapping between a <see cref="Contract"/> and <see cref="Link"/>.
    /// </summary>
    [System.ComponentModel.Description("Contract Link")]
    public class ContractLink : ModelChildJoin<Contract, Link>
    {
        /// <summary>
        /// Gets or sets the contract id.
        /// </summary>
        [Column("ContractId", Order = 1)]
        public override int ParentId { get; set; }
        /// <summary>
        /// Gets or sets the link id.
        /// </summary>
        [Column("LinkId", Order = 2)]
        public override int JoinId { get; set; }

        /// <summary>
        /// Gets or sets the contract id.
        /// </summary>
        [NotMapped]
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
        /// Gets or sets the link id.
        /// </summary>
        [NotMapped]
        [Required]
        [DataMember]
        public int LinkId { get { return this.JoinId; } set { this.JoinId = value; } }
        /// <summary>
        /// Gets or sets the link of this relationship.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public Link Link { get { return this.Join; } set { this.Join = value; } }
        /// <summary>
        /// Gets or sets the link name (for use by GUI).
        /// </summary>
        [NotMapped]
        [Display(Name = "Link")]
        public string LinkName { get { return Join == null ? string.Empty : Join.Name; } }
    }
}

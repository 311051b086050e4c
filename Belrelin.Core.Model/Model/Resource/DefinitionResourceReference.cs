using Newtonsoft.Json;
using Miroro.Common.Core.Model;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Belrelin.Core.Model.Resource
{
    /// <summary>
    /// A reference entry for a Resource Definition.
    /// </summary>
    [DataContract]
    [Description("Resource Reference")]
    public class DefinitionResourceReference : ModelChild<DefinitionResource>
    {
        /// <summary>
        /// Gets and sets the parent ID of the Reference.
        /// </summary>
        [Key, Column("DefinitionId", Order = 1)]
        public override int ParentId { get; set; }

        /// <summary>
        /// Gets or sets the Definition ID.
        /// </summary>
        [NotMapped]
        [Display(Name = "Definition")]
        [DataMember()]
        public int DefinitionId { get { return this.ParentId; } set { this.ParentId = value; } }

        /// <summary>
        /// Gets or sets the Definition Object.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public DefinitionResource Definition { get { return this.Parent; } set { this.Parent = value; } }

        /// <summary>
        /// Gets the name of the parent Definition for display, or an empty string while no Parent
        /// is loaded, so views never have to check for null. It has no setter, is not mapped to a
        /// column and has no DataMember attribute, so data-contract serialization leaves it out and
        /// the client only ever gets DefinitionId.
        /// </summary>
        [NotMapped]
        [Display(Name = "Definition")]
        public string DefinitionName { get { if(this.Parent == null) { return string.Empty; } else { return this.Parent.Name; } } }

        /// <summary>
        /// Gets or sets the Order.
        /// </summary>
        [Key]
        [Column(Order = 2)]
        [DataMember()]
        public int Order { get; set; }

        /// <summary>
        /// Gets or sets the Reference.
        /// </summary>
        [Required]
        [DataType(DataType.MultilineText)]
        [DataMember()]
        [ViewOptions(Tooltip = "Enter References for this Resource Typing Definition.")]
        public string Reference { get; set; }
    }
}

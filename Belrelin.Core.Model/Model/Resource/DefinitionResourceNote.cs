using Newtonsoft.Json;
using Miroro.Common.Core.Model;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Belrelin.Core.Model.Resource
{
    /// <summary>
    /// Defines a note associated with a Resource and identified by an order.
    /// </summary>
    [Description("Resource Note")]
    [DataContract]
    public class DefinitionResourceNote : ModelChild<DefinitionResource>
    {
        /// <summary>
        /// Identifier of the <see cref="DefinitionResource"/> parent.
        /// </summary>
        [Key, Column("DefinitionId", Order = 1)]
        public override int ParentId { get; set; }

        /// <summary>
        /// Identifier of the parent container of this note.
        /// </summary>
        [NotMapped, Display(Name = "Definition"), DataMember]
        public int DefinitionId
        {
            get
            {
                // ParentId and Order together form the composite key, so Order must be unique
                // within one definition. A second note with the same DefinitionId and Order
                // collides on the key. DefinitionId reads and writes ParentId directly.
                return ParentId;
            }
            set
            {
                ParentId = value;
            }
        }

        /// <summary>
        /// Represents the parent <see cref="DefinitionResource"/>.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public DefinitionResource Definition
        {
            get
            {
                return Parent;
            }
            set
            {
                Parent = value;
            }
        }

        /// <summary>
        /// Name of the parent <see cref="Definition"/> when serialized/exported.
        /// </summary>
        [NotMapped, Display(Name = "Definition")]
        public string DefinitionName
        {
            get
            {
                // A parent that has not been populated yields an empty name instead of throwing
                // during export.
                if (Parent == null)
                {
                    return string.Empty;
                }

                return Parent.Name;
            }
        }

        /// <summary>
        /// Identifier of the note.
        /// </summary>
        [Key, Column(Order = 2), DataMember]
        public int Order { get; set; }

        /// <summary>
        /// The note.
        /// </summary>
        [Required, DataType(DataType.MultilineText), DataMember]
        [ViewOptions(Tooltip = "Enter Notes for this Resource Typing Definition.")]
        public string Note { get; set; }
    }
}

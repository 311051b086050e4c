/*
 * Describes an API user credential that belongs to a parent Instance, with validation and
 * serialization attributes on each property.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Iris.Hub.Core.Model;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
    public class InstanceApiUser : ModelChild<Instance>
    {
        /// <summary>
        /// The parent id is the key and maps to the InstanceId column; the InstanceId and Instance
        /// properties below are unmapped aliases for ParentId and Parent.
        /// </summary>
        [Key]
        [Column( "InstanceId", Order = 1 )]
        public override int ParentId { get; set; }

        [NotMapped]
        [Display( Name = "Instance" )]
        [DataMember]
        public int InstanceId
        {
            get => ParentId;
            set => ParentId = value;
        }

        [NotMapped]
        [JsonIgnore]
        public Instance Instance
        {
            get => Parent;
            set => Parent = value;
        }

        /// <summary>
        /// Returns an empty string rather than null when no parent is loaded.
        /// </summary>
        [NotMapped]
        [Display( Name = "Instance" )]
        public string InstanceName => Parent == null ? string.Empty : Parent.Name;

        [Required]
        [StringLength( 50 )]
        [DataMember]
		[ViewOptions(Tooltip = "Enter a Username for this API User.")]
        public string Username { get; set; }

        /// <summary>
        /// Marked IgnoreDataMember, so unlike Username it is left out of data-contract
        /// serialization; it is limited to 128 characters.
        /// </summary>
        [Required]
        [StringLength( 128 )]
        [DataType( DataType.Password )]
		[ViewOptions(Tooltip = "Enter a Password for this API User.")]
        [IgnoreDataMember]
        public virtual string Password { get; set; }
    }
}

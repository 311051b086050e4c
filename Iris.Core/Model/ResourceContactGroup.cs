using Newtonsoft.Json;
using Miroro.Common.Core.Model;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

/// The Iris.Core.Model namespace.
namespace Iris.Core.Model
{

    /// <summary>
    /// Contact Group information for a Resource.
    /// </summary>
    [DataContract]
    [Description("Resource Contact Group")]
    public class ResourceContactGroup : ModelChildJoin<Core.Model.Resource, Core.Model.ContactType>
    {

        #region Properties

        /// <summary>
        /// Gets or sets the identifier of the Resource to which this Contact Group belongs.
        /// </summary>
        /// <value>The identifier of the Resource to which this Contact Group belongs.</value>
        [Column(nameof(ResourceId),Order =1)]
        public override int ParentId
        {
            // Stored in a column named ResourceId. The ResourceId property itself is NotMapped, so
            // this override is the only mapping of the value.
            get; set;
        }

        /// <summary>
        /// Gets or sets the identifier referring to the Contact Type.
        /// </summary>
        /// <value>The identifier of the Contact Type.</value>
        [Column(nameof(TypeId), Order = 2)]
        public override int JoinId
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the identifier of the Resource to which this Contact Group belongs.
        /// </summary>
        /// <value>The identifier of the Resource to which this Contact Group belongs.</value>
        [NotMapped,DataMember]
        public int ResourceId
        {
            // This is an alias with no storage of its own, so setting either ResourceId or
            // ParentId changes both. It is the form sent through DataMember.
            get => ParentId; 
            set => ParentId = value;
        }

        /// <summary>
        /// Gets or sets the Resource.
        /// </summary>
        /// <value>The Resource.</value>
        [NotMapped, JsonIgnore]
        public Core.Model.Resource Resource
        {
            // JsonIgnore keeps the whole Resource out of JSON, so only ResourceId travels.
            get => Parent; 
            set => Parent = value;
        }

        /// <summary>
        /// Gets the name for the Resource to which this Contact Group belongs.
        /// </summary>
        /// <value>The name of the Resource.</value>
        [NotMapped, Display(Name = "Resource")]
        public string ResourceName
        {
            get
            {
                // Returns an empty string when Parent is not loaded, even if ResourceId is set.
                if (null == Parent)
                    return string.Empty;

                return Parent.Name;
            }
        }

        /// <summary>
        /// Gets or sets the identifier referring to the Contact Type.
        /// </summary>
        /// <value>The identifier of the Contact Type.</value>
        [NotMapped, Required, Display(Name = "Type"), DataMember]
        public int TypeId
        {
            // Required and Display sit on this alias rather than on JoinId, so validation and
            // labels read the value here.
            get => JoinId; 
            set => JoinId = value;
        }

        /// <summary>
        /// Gets or sets the Contact Type.
        /// </summary>
        /// <value>The Contact Type.</value>
        [NotMapped, JsonIgnore]
        public Core.Model.ContactType Type
        {
            get => Join; 
            set => Join = value;
        }

        /// <summary>
        /// Gets the name for the Contact Type.
        /// </summary>
        /// <value>The name of the Contact Type.</value>
        [NotMapped,Display(Name = "Type")]
        public string TypeName
        {
            get
            {
                // Returns an empty string when Join is not loaded.
                if (null == Join)
                    return string.Empty;

                return Join.Name;
            }
        }

        #endregion


        #region Properties-Group

        /// <summary>
        /// Gets or sets the identifier referring to the Contact Group.
        /// </summary>
        /// <value>The identifier of the Contact Group.</value>
        [Required,Display(Name= "Group"),DataMember]
        public int GroupId
        {
            // Unlike ParentId and JoinId, this is mapped directly on this class and does not go
            // through the base.
            get; set;
        }

        /// <summary>
        /// Gets or sets the Contact Group.
        /// </summary>
        /// <value>The Contact Group.</value>
        [ForeignKey(nameof(GroupId)),JsonIgnore]
        public virtual Core.Model.ContactGroup Group
        {
            // The virtual modifier lets an EF proxy fill this on first access when lazy loading is
            // enabled.
            get; set;
        }

        /// <summary>
        /// Gets the name for the Contact Group.
        /// </summary>
        /// <value>The name of the Contact Group.</value>
        [NotMapped, Display(Name = "Group")]
        public string GroupName
        {
            get
            {
                // Returns an empty string when Group was not loaded.
                if (null == Group)
                    return string.Empty;

                return Group.Name;
            }
        }




        #endregion
        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceContactGroup" /> class.
        /// </summary>
        public ResourceContactGroup()
        {
        }

        #endregion
    }
}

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
    /// Contract information for a Resource.
    /// </summary>
    [DataContract]
    [Description("Resource Contract")]
    public class ResourceContract : ModelChildJoin<Core.Model.Resource, Core.Model.Contract>
    {

        #region Properties

        /// <summary>
        /// Gets or sets the identifier of the Resource to which this Contract belongs.
        /// </summary>
        /// <value>The identifier of the Resource to which this Contract belongs.</value>
        [Column(nameof(ResourceId), Order = 1)]
        public override int ParentId
        {
            // Stored in a column named ResourceId, which the NotMapped ResourceId alias reads and
            // writes.
            get; set;
        }

        /// <summary>
        /// Gets or sets the identifier referring to the Contract.
        /// </summary>
        /// <value>The identifier of the Contract.</value>
        [Column(nameof(ContractId), Order = 2)]
        public override int JoinId
        {
            // Stored in a column named ContractId, which the NotMapped ContractId alias reads and
            // writes.
            get; set;
        }

        /// <summary>
        /// Gets or sets the identifier of the Resource to which this Contract belongs.
        /// </summary>
        /// <value>The identifier of the Resource to which this Contract belongs.</value>
        [NotMapped, Display(Name = "Resource"), DataMember]
        public int ResourceId
        {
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
            // JsonIgnore means only ResourceId is sent. This object is never serialized to JSON.
            get => Parent;
            set => Parent = value;
        }

        /// <summary>
        /// Gets the name for the Resource to which this Contract belongs.
        /// </summary>
        /// <value>The name of the Resource.</value>
        [NotMapped, Display(Name = "Resource")]
        public string ResourceName
        {
            get
            {
                // Returns an empty string when Parent is not loaded.
                if (null == Parent)
                    return string.Empty;

                return Parent.Name;
            }
        }

        /// <summary>
        /// Gets or sets the identifier referring to the Contract.
        /// </summary>
        /// <value>The identifier of the Contract.</value>
        [NotMapped,
            Required,
            Display(Name = "Contract"),
            DataMember,
            ViewOptions(Tooltip = "Select a Contract from the dropdown list.")]
        public int ContractId
        {
            // Required, the dropdown tooltip and the DataMember all sit on this alias, so JoinId
            // carries none of them.
            get => JoinId;
            set => JoinId = value;
        }

        /// <summary>
        /// Gets or sets the Contract.
        /// </summary>
        /// <value>The Contract.</value>
        [NotMapped, JsonIgnore]
        public Core.Model.Contract Contract
        {
            get => Join;
            set => Join = value;
        }

        /// <summary>
        /// Gets the name for the Contract.
        /// </summary>
        /// <value>The name of the Contract.</value>
        [NotMapped, Display(Name = "Contract")]
        public string ContractName
        {
            get
            {
                // Returns an empty string when the Contract is not loaded.
                if (null == Join)
                    return string.Empty;

                return Join.Name;
            }
        }

        #endregion


        #region Properties-Group


        /// <summary>
        /// Null means no cost was entered. The {0:n2} format shows two decimals with digit
        /// grouping, so 1234.5 shows as 1,234.50 under en-US.
        /// </summary>
        [Display(Name = "Cost Per Day"),
            ViewOptions(Tooltip = "Enter number only, such as 400.25"),
            DataType(DataType.Currency),
            DataMember]
        [DisplayFormat(DataFormatString = "{0:n2}", ApplyFormatInEditMode = true)]
        public decimal? CostPerDay
        {
            // ApplyFormatInEditMode puts the same n2 text in edit fields, so input must parse back
            // under the current culture.
            get; set;
        }



        #endregion
        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceContract" /> class.
        /// </summary>
        public ResourceContract()
        {
        }

        #endregion
    }
}

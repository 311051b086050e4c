using Miroro.Common.Core.Model;
using Belrelin.Core.Model.Resource;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Iris.Core.Api.V1
{
    /// <summary>Model entity details data transfer object.</summary>
    [DataContract(Name = "DefinitionResource", Namespace = Namespaces.Api)]
    public class DefinitionResourceDto : ModelEntityDto
    {
        /// <summary>Gets or sets the Definition FEMA Id.</summary>
        /// <value>The Definition FEMA Id.</value>
        [DataMember(Order = 2)]
        public string FemaId { get; set; }

        /// <summary>Gets or sets the tier.</summary>
        /// <value>The tier.</value>
        [DataMember(Order = 3)]
        public int Tier { get; set; }

        /// <summary>Gets or sets the status.</summary>
        /// <value>The status.</value>
        [DataMember(Order = 4)]
        public string Status { get; set; }

        /// <summary>Gets or sets the category.</summary>
        /// <value>The category.</value>
        [DataMember(Order = 5)]
        public string Category { get; set; }

        /// <summary>Gets or sets the category name.</summary>
        /// <value>The category name.</value>
        [Display(Name = "Category")]
        public string CategoryName { get { return Category; } }

        /// <summary>Gets or sets the primary core capability.</summary>
        /// <value>The primary core capability.</value>
        [DataMember(Order = 6)]
        [Display(Name = "Primary Core Capability")]
        public string PrimaryCoreCapability { get; set; }

        /// <summary>Gets or sets the primary core capability name.</summary>
        /// <value>The primary core capability name.</value>
        [Display(Name = "Primary Core Capability")]
        public string CoreCapabilityPrimaryName { get { return PrimaryCoreCapability; } }

        /// <summary>Gets or sets the secondary core capability.</summary>
        /// <value>The secondary core capability.</value>
        [DataMember(Order = 7)]
        [Display(Name = "Secondary Core Capability")]
        public string SecondaryCoreCapability { get; set; }

        /// <summary>Gets or sets the secondary core capability name.</summary>
        /// <value>The secondary core capability name.</value>
        [Display(Name = "Secondary Core Capability")]
        public string CoreCapabilitySecondaryName { get { return SecondaryCoreCapability; } }

        /// <summary>Gets or sets the description.</summary>
        /// <value>The description.</value>
        [DataMember(Order = 8)]
        public string Description { get; set; }

        /// <summary>Gets or sets the kind.</summary>
        /// <value>The kind.</value>
        [DataMember(Order = 9)]
        [Display(Name = "Resource Kind")]
        public string Kind { get; set; }

        /// <summary>Gets the kind.</summary>
        /// <value>The kind.</value>
        [Display(Name = "Resource Kind")]
        public string KindName { get { return Kind; } }

        /// <summary>Initializes a new instance of the <see cref="DefinitionResourceDto"/> class.</summary>
        public DefinitionResourceDto()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="DefinitionResourceDto"/> class.</summary>
        /// <param name="model">The model.</param>
        public DefinitionResourceDto(DefinitionResource model)
            : base(model)
        {
            // With a null model, every field here stays at its default: strings null and Tier 0.
            if (model == null)
            {
                return;
            }

            FemaId = model.FemaId;
            // The tier is sent as the enum's integer value, so changing enum numbers changes the
            // API output.
            Tier = (int)model.Tier;
            // Related entities are sent as display names, not ids, so clients cannot use these
            // fields to look them up. A related entity that is not loaded gives whatever its Name
            // property returns.
            Status = model.StatusName;
            Category = model.CategoryName;
            // The primary and secondary core capabilities each map to their own property. Their
            // read-only Name aliases match the model's Name properties.
            PrimaryCoreCapability = model.CoreCapabilityPrimaryName;
            SecondaryCoreCapability = model.CoreCapabilitySecondaryName;
            Description = model.Description;
            // KindName returns this same text for display.
            Kind = model.KindName;
        }
    }
}

/*
 * Defines the fields shared by asset entities: a required status, optional home and present
 * locations and an optional image, each stored as a foreign key id next to its navigation object,
 * plus the mutual aid values. The name helpers read the navigation objects and return an empty
 * string when one is not loaded. CalculateMutualAidReadiness and GetMutualAidDeficiencies apply
 * the same checks. The first stores a flag and the second lists what is missing, so a change to
 * one check must be made in both.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Miroro.Common.Core.Model;
using System.Runtime.Serialization;

namespace Iris.Core.Model
{
    [DataContract]
    public abstract class Asset : ModelOrgEntity
    {
        #region Properties

        #region Standard Properties

        [Required]
        [Display(Name = "Status")]
        [ViewOptions(Tooltip = "Select Status. Example: Available, In Use, Out of Service, Decomissioned, etc.")]
        [DataMember]
        public int StatusId { get; set; }

        [ForeignKey("StatusId")]
        public virtual AssetStatus Status { get; set; }

        /// <summary>
        /// Reads the loaded Status object rather than StatusId, so it returns an empty string when
        /// the navigation is not loaded, even if StatusId is set.
        /// </summary>
        [NotMapped]
        [Display(Name = "Status")]
        public string StatusName
        {
            get
            {
                return Status == null ? string.Empty : Status.Name;
            }
        }

        #region Home Location

        /// <summary>
        /// Overridable, and the returned text also begins the deficiency message, for example "Home
        /// Location with location details".
        /// </summary>
        [NotMapped]
        public virtual string HomeLocationLabel { get { return "Home Location"; } }

        [DataMember]
        public virtual int? HomeLocationId { get; set; }

        [ForeignKey("HomeLocationId")]
        public virtual Location HomeLocation { get; set; }

        [NotMapped]
        public virtual string HomeLocationName
        {
            get
            {
                return HomeLocation == null ? string.Empty : HomeLocation.Name;
            }
        }

        #endregion

        #region Present Location

        [NotMapped]
        public virtual string PresentLocationLabel { get { return "Present Location"; } }

        [DataMember]
        [IgnoreValue]
        public virtual bool PresentLocationSameAsHome { get; set; }

        [DataMember]
        public virtual int? PresentLocationId { get; set; }

        [ForeignKey("PresentLocationId")]
        public virtual Location PresentLocation { get; set; }

        [NotMapped]
        public virtual string PresentLocationName
        {
            get
            {
                return PresentLocation == null ? string.Empty : PresentLocation.Name;
            }
        }

        #endregion

        [ViewOptions(Tooltip = "Select an Image file to be uploaded.  The image file can be updated or removed.")]
        [Display(Name = "Image")]
        [DataMember]
        public int? ImageId { get; set; }

        [ForeignKey("ImageId")]
        public virtual Image Image { get; set; }

        #endregion

        #region Mutual Aid

        /// <summary>
        /// Holds the last value stored by CalculateMutualAidReadiness; changing the fields it
        /// depends on does not update it.
        /// </summary>
        [ViewOptions(Tooltip = "The Mutual Aid Readiness field is used to measure the presence of basic fields needed in sharing information with other entities or systems.")]
        [Display(Name = "Mutual Aid Readiness")]
        [DataMember]
        [IgnoreValue]
        public bool IsMutualAidReady { get; set; }

        /// <summary>
        /// The n0 format shows group separators and no decimals, in edit mode too, so 1500 displays
        /// as 1,500 under an English culture.
        /// </summary>
        [ViewOptions(Tooltip = " This is a numeric only field and contains the minimum time (in hours) required to request the asset.")]
        [Display(Name = "Minimum Lead Time (hours)")]
        [DataType(DataType.Text)]
        [DisplayFormat(DataFormatString = "{0:n0}", ApplyFormatInEditMode = true)]
        [DataMember]
        public int? MinimumLeadTime { get; set; }

        [ViewOptions(Tooltip = " This is a numeric only field and contains the maximum amount of time (in days) the asset can be deployed.")]
        [Display(Name = "Maximum Deployment Time (days)")]
        [DataType(DataType.Text)]
        [DisplayFormat(DataFormatString = "{0:n0}", ApplyFormatInEditMode = true)]
        [DataMember]
        public int? MaximumDeploymentTime { get; set; }

        #endregion

        #endregion
        #region Methods

        #region Mutual Aid

        /// <summary>
        /// True only when Name is non-empty, StatusId is nonzero, and each of the two locations has
        /// a nonzero id and a loaded Location with coordinates. For example, a named asset with
        /// StatusId 2 and HomeLocationId 5 but no loaded HomeLocation gets false.
        /// </summary>
        public virtual void CalculateMutualAidReadiness()
        {
            IsMutualAidReady =
                !string.IsNullOrEmpty(Name) &&
                StatusId != 0 &&
                HomeLocationId.HasValue && HomeLocationId != 0 && HomeLocation != null && HomeLocation.HasCoordinates &&
                PresentLocationId.HasValue && PresentLocationId != 0 && PresentLocation != null && PresentLocation.HasCoordinates;
        }

        /// <summary>
        /// Adds one entry per failed check, in the order name, status, home and present. An empty
        /// list matches a true readiness flag, and a nameless asset with both locations ready
        /// yields just "Name".
        /// </summary>
        public virtual IEnumerable<string> GetMutualAidDeficiencies()
        {
            var deficiencies = new List<string>();

            if (string.IsNullOrEmpty(Name)) deficiencies.Add("Name");
            if (StatusId == 0) deficiencies.Add("Status");
            if (!(HomeLocationId.HasValue && HomeLocationId != 0 && HomeLocation != null && HomeLocation.HasCoordinates)) deficiencies.Add(HomeLocationLabel + " with location details");
            if (!(PresentLocationId.HasValue && PresentLocationId != 0 && PresentLocation != null && PresentLocation.HasCoordinates)) deficiencies.Add(PresentLocationLabel + " with location details");

            return deficiencies;
        }

        #endregion

        #region Base

        /// <summary>
        /// Throws InvalidCastException for a null or non-Asset source, and runs the base copy
        /// before its own fields. The deep and keepIds arguments reach only the base copy. Only ids
        /// are copied, so Status, HomeLocation, PresentLocation and Image keep the objects this
        /// instance already had, and IsMutualAidReady is taken from the source rather than
        /// recalculated.
        /// </summary>
        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            if (sourceModel == null || !(sourceModel is Asset)) throw new System.InvalidCastException("Model was expected to be non-null and of type: " + typeof(Asset).Name);

            var model = (Asset)sourceModel;

            base.Copy(model, deep, keepIds);

            StatusId = model.StatusId;
            HomeLocationId = model.HomeLocationId;
            PresentLocationSameAsHome = model.PresentLocationSameAsHome;
            PresentLocationId = model.PresentLocationId;
            ImageId = model.ImageId;
            IsMutualAidReady = model.IsMutualAidReady;
            MinimumLeadTime = model.MinimumLeadTime;
            MaximumDeploymentTime = model.MaximumDeploymentTime;
        }

        #endregion

        #endregion
    }
}

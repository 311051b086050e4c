/*
 * Abstract asset DTO that copies one Asset model into serializable fields: the status text, the
 * home and present locations each wrapped in a LocationDto, and two optional time limits. The
 * parameterless constructor leaves every field null so a serializer can create the object and fill
 * it.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

using Iris.Core.Model;

namespace Iris.Core.Api.V2
{
    [DataContract(Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2", Name = "Asset")]
    public abstract class AssetDto : ModelOrgEntityDto
    {
        [DataMember(Order = 4)]
        public string Status { get; set; }
        /// <summary>
        /// Read-only display copy of Status; it has no DataMember, so it is not serialized.
        /// </summary>
        [Display(Name = "Status")]
        public string StatusName { get { return Status; } }
        [DataMember(Order = 5)]
        [Display(Name = "Home Location")]
        public LocationDto HomeLocation { get; set; }
        [DataMember(Order = 6)]
        [Display(Name = "Present Location")]
        public LocationDto PresentLocation { get; set; }
        [DataMember(Order = 7)]
        [Display(Name = "Minimum Lead Time (hours)")]
        public int? MinimumLeadTime { get; set; }
        [DataMember(Order = 8)]
        [Display(Name = "Maximum Deployment Time (days)")]
        public int? MaximumDeploymentTime { get; set; }

        public AssetDto()
        {
        }

        public AssetDto(Asset model) : base(model)
        {
            // A null model leaves every field here null; the base constructor still receives the
            // null first.
            if (model == null) { return; }

            Status = model.StatusName;
            // A missing location stays null instead of becoming an empty LocationDto.
            if (model.HomeLocation != null) { HomeLocation = new LocationDto(model.HomeLocation); }
            if (model.PresentLocation != null) { PresentLocation = new LocationDto(model.PresentLocation); }
            MinimumLeadTime = model.MinimumLeadTime;
            MaximumDeploymentTime = model.MaximumDeploymentTime;
        }
    }
}

/*
 * Holds optional asset field values and applies them to an existing Asset only where the matching
 * Is...Updating flag is set, so one template can change chosen fields across many assets. Update
 * skips OrgId and StatusId when flagged but null. It copies the location and time values even when
 * null. It then recomputes PresentLocationSameAsHome.
 */
using System;
using System.Linq;
using Miroro.Common.Core;
using Miroro.Common.Core.Model;
using System.ComponentModel.DataAnnotations;

namespace Iris.Core.Model
{
    public abstract class AssetBulkUpdateTemplate
    {
        /// <summary>
        /// Each value is paired with its own flag, so "leave unchanged" can be told apart from a
        /// value that is null.
        /// </summary>
        public bool IsOrgIdUpdating { get; set; }
        [Display(Name = "Organization")]
        public Int32? OrgId { get; set; }
        public bool IsStatusIdUpdating { get; set; }
        [Display(Name = "Status"), ViewOptions(Tooltip = "Select Status.  Example:  Available, In Use, Out of Service, Decomissioned, etc.")]
        public Int32? StatusId { get; set; }

        public bool IsHomeLocationIdUpdating { get; set; }
        public virtual Int32? HomeLocationId { get; set; }
        public bool IsPresentLocationIdUpdating { get; set; }
        public virtual Int32? PresentLocationId { get; set; }
 
        public bool IsMinimumLeadTimeUpdating { get; set; }
        [Display(Name = "Minimum Lead Time"), ViewOptions(Tooltip = " This is a numeric only field and contains the minimum time (in hours) required to request the asset.")]
        public Int32? MinimumLeadTime { get; set; }
        public bool IsMaximumDeploymentTimeUpdating { get; set; }
        [Display(Name = "Maximum Deployment Time"), ViewOptions(Tooltip = " This is a numeric only field and contains the maximum amount of time (in days) the asset can be away from the home location.")]
        public Int32? MaximumDeploymentTime { get; set; }

        public virtual void Update(Asset model)
        {
            if (model == null) return;
            if (this.IsOrgIdUpdating && this.OrgId.HasValue) model.OrgId = this.OrgId.Value;
            if (this.IsStatusIdUpdating && this.StatusId.HasValue) model.StatusId = this.StatusId.Value;
            // Location ids are assigned even when null, so a flagged null clears the asset's
            // location.
            if (this.IsHomeLocationIdUpdating) model.HomeLocationId = this.HomeLocationId;
            if (this.IsPresentLocationIdUpdating) model.PresentLocationId = this.PresentLocationId;
            // This runs on every call, whether or not a location changed. For example, present 5
            // and home 5 give true, while a null present location gives false even if home is also
            // null.
            model.PresentLocationSameAsHome = model.PresentLocationId.HasValue && model.PresentLocationId == model.HomeLocationId;
            if (this.IsMinimumLeadTimeUpdating) model.MinimumLeadTime = MinimumLeadTime;
            if (this.IsMaximumDeploymentTimeUpdating) model.MaximumDeploymentTime = MaximumDeploymentTime;

         }
    }
}

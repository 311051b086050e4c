/*
 * Carries field values for a bulk edit of resources, and pairs each value with a flag that says
 * whether to apply it. Update first runs the base template on the asset, then checks that the
 * target is a Resource and copies only the flagged ids.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
    public class ResourceBulkUpdateTemplate : AssetBulkUpdateTemplate {

        /// <summary>
        /// Each Is...Updating flag controls its paired value in Update. With the flag set, a null
        /// value clears that field on the resource; with the flag clear, the resource keeps its
        /// current value.
        /// </summary>
        public bool IsDefinitionIdUpdating { get; set; }

        [Display(Name = "Definition")]
        [ViewOptions(Tooltip = "Select a Resource Definition.")]
        public int? DefinitionId { get; set; }

        public bool IsTypeIdUpdating { get; set; }
        [Display(Name = "Type")]
        [ViewOptions(Tooltip = "Select a Resource Definition Type.")]
        public int? TypeId { get; set; }

        public bool IsOwnerIdUpdating { get; set; }
        [Display(Name = "Owner")]        
        [ViewOptions(Tooltip = "Select a Resource Owner.")]
        public int? OwnerId { get; set; }

        /// <summary>
        /// These location overrides only add display names and tooltips and have no flags of their
        /// own here.
        /// </summary>
        [Display(Name = "Home Location")]
        [ViewOptions(Tooltip = "Select a Resource Home Location.")]        
        public override int? HomeLocationId { get; set; }

        [Display(Name = "Present Location")]
        [ViewOptions(Tooltip = "Select a Resource Present Location.")]        
        public override int? PresentLocationId { get; set; }

        public bool IsManufacturerIdUpdating { get; set; }

        [Display(Name = "Manufacturer")]
        [ViewOptions(Tooltip = "Select a Manufacturer from the list.")]
        public int? ManufacturerId { get; set; }

        public bool IsModelIdUpdating { get; set; }
        [Display(Name = "Model")]
        [ViewOptions(Tooltip = "Select a Model from the list.")]
        public int? ModelId { get; set; }

        public override void Update(Asset model)
        {
            base.Update(model);
            // Throws InvalidCastException when the target is null or not a Resource; this check
            // runs after base.Update.
            if (model == null || !(model is Resource))
                throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof (Resource).Name);

	        var actual = (Resource) model;

            if (IsDefinitionIdUpdating) actual.DefinitionId = DefinitionId;
            if (IsTypeIdUpdating) actual.TypeId = TypeId;
            if (IsOwnerIdUpdating) actual.OwnerId = OwnerId;
            if (IsManufacturerIdUpdating) actual.ManufacturerId = ManufacturerId;
            if (IsModelIdUpdating) actual.ModelId = ModelId;
        }
    }
}

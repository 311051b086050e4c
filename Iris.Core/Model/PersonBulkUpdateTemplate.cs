using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Miroro.Common.Core;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Infrastructure;

namespace Iris.Core.Model
{
    /// <summary>
    /// Person implementation of the bulk update template
    /// </summary>
    public class PersonBulkUpdateTemplate : AssetBulkUpdateTemplate
    {
        /// <summary>
        /// Gets or sets whether the Supervisor are being updated
        /// </summary>
        public bool IsSupervisorIdUpdating { get; set; }

        /// <summary>
        /// Gets or sets the supervisor information
        /// </summary>
        [Display(Name = "Supervisor")]
        [ViewOptions(Tooltip = "Select a Supervisor.")]
        public int? SupervisorId { get; set; }

        /// <summary>
        /// Gets or sets wether the Affiliation is being updated
        /// </summary>
        public bool IsAffiliationUpdating { get; set; }

        /// <summary>
        /// Gets or sets the affiliation
        /// </summary>
        [Display(Name = "Agency Affiliation")]
        [ViewOptions(Tooltip = "Specify an Agency Affiliation.")]
        public string Affiliation { get; set; }

        /// <summary>
        /// Gets or sets the Home location
        /// </summary>
        [Display(Name = "Duty Station")]
        [ViewOptions(Tooltip = "Select a Duty Station.")]
        public override int? HomeLocationId { get; set; }

        /// <summary>
        /// Gets or sets the Present location
        /// </summary>
        [Display(Name = "Deployed Location")]
        [ViewOptions(Tooltip = "Select a Deployed Location")]
        public override int? PresentLocationId { get; set; }

        /// <summary>
        /// Update a model with values from this bulk edit template
        /// </summary>
        /// <param name="model">model to update</param>
        public override void Update(Asset model)
        {
            // Shared asset fields are applied before the Person-specific fields below.
            base.Update(model);

            // The Person-only fields below can be applied only to a Person, so any other model is
            // rejected here.
            if (model == null || !(model is Person))
            {
                throw new InvalidCastException("Model was expected to be non-null and of type" + typeof(Person).Name);
            }

            var contact = (Person)model;
            // Each field is written only when its flag is set. With the flag set, a null
            // SupervisorId clears the supervisor; with the flag unset, the supervisor is left as
            // it was.
            if (IsSupervisorIdUpdating)
            {
                contact.SupervisorId = SupervisorId;
            }
            // Affiliation is stored on the linked contact. A person without a contact is skipped
            // without error.
            if (IsAffiliationUpdating && contact.Contact != null)
            {
                contact.Contact.Affiliation = Affiliation;
            }
        }
    }
}

using Miroro.Common.Core.Model;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Belrelin.Core.Model.Resource
{
    /// <summary>
    /// Represents the full model at the root level within the resource typing definition structure.
    /// </summary>
    public class Component : ModelEntity
    {
        /// <summary>
        /// Overridden to provide a hint to the GUI about a limit in the data length that can be provided in the community feedback.  Although
        /// <see cref="Display"/> is still used for the KO context, display is handled by the NameHint property in the view model instead.
        /// </summary>
        [StringLength(450), ViewOptions(Tooltip = "Select a Component from the dropdown list or enter new information.  Note:  Maximum length of 450 characters.")]
        public override string Name { get; set; }

        /// <summary>
        /// Overridden so that a copy is created as a Component. There is no Component-specific
        /// Copy(ModelEntity) here, so copying the fields relies on the base implementation.
        /// </summary>
        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var c = new Component();
            c.Copy(this, deep, keepIds);
            return c;
        }
    }
}

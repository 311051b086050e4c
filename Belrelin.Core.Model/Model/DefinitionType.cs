using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Miroro.Common.Core.Model;

namespace Belrelin.Core.Model
{
    /// <summary>
    /// Defines the types of definition (i.e., Def, Syn, Ex...)
    /// </summary>
    [Description("Definition Type")]
    public class DefinitionType : ModelEntity
    {
        /// <summary>
        /// Gets or sets the unique name of the entity (Definition, Synonym, etc...)
        /// </summary>
        [StringLength(10)]
        public override string Name { get; set; }

        [Required]
        [ViewOptions(Tooltip = "Use the up and down arrows to increase/decrease your Definition Type Order selection.")]
        public int Order { get; set; }
        /// <summary>
        /// Copies the current instance to a new instance
        /// </summary>
        /// <param name="deep">if set to <c>true</c> [deep].</param>
        /// <param name="keepIds">if set to <c>true</c> [keep ids].</param>
        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            // Copying into a fresh instance reuses the overload below, so both copy paths follow
            // the same rules.
            var c = new DefinitionType();
            c.Copy(this, deep, keepIds);
            return c;
        }

        /// <summary>
        /// Copies a source model to the current instance
        /// </summary>
        /// <param name="sourceModel">The source model.</param>
        /// <param name="deep">if set to <c>true</c> [deep].</param>
        /// <param name="keepIds">if set to <c>true</c> [keep ids].</param>
        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            // Null or any type other than DefinitionType throws InvalidCastException before any
            // member of this instance is changed.
            if (sourceModel == null || !(sourceModel is DefinitionType))
            {
                throw new System.InvalidCastException(
                    "Model was expected to be non-null and of type: " + typeof(DefinitionType).Name);
            }

            var c = (DefinitionType)sourceModel;

            // The base copy handles the inherited members and gets deep and keepIds unchanged;
            // only after that are this type's own members set.
            base.Copy(c, deep, keepIds);

            // Order is the only member this class adds, so a new property needs its own assignment
            // here.
            this.Order = c.Order;
        }

    }
}

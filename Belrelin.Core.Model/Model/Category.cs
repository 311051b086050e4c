/*
 * A Category entity that adds an integer Number to ModelEntity. The parameterless-source Copy
 * creates a new Category and fills it through Copy(source), which copies the base fields and then
 * Number.
 */
using Miroro.Common.Core.Model;

namespace Belrelin.Core.Model
{
    using System.ComponentModel.DataAnnotations;

    public class Category : ModelEntity
    {
        [ViewOptions(Tooltip = "Please enter a Category Number.")]
        public int Number { get; set; }
        public override ModelEntity Copy( bool deep = true, bool keepIds = true )
        {
            var copy = new Category();
            copy.Copy( this, deep, keepIds );
            return copy;
        }
        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            // A null or non-Category source is rejected with InvalidCastException before any field
            // is copied.
            if (sourceModel == null || !(sourceModel is Category))
            {
                throw new System.InvalidCastException("Model was expected to be non-null and of type: " + typeof(Category).Name);
            }
            Category sourceCatModel = (Category)sourceModel;
            base.Copy(sourceCatModel, deep, keepIds);
            Number = sourceCatModel.Number;

        }
    }
}

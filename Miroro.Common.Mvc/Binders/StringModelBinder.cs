/*
 * Binds string models as the trimmed attempted value and returns null when nothing was posted. It
 * never calls the base binder, so whitespace-only input becomes an empty string rather than null.
 */
namespace Miroro.Common.Mvc.Binders
{
    using System;
    using System.Web.Mvc;

    public class StringModelBinder: DefaultModelBinder
    {
        public override object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            ValueProviderResult value = bindingContext.ValueProvider.GetValue(bindingContext.ModelName);

            if (value == null || value.AttemptedValue == null)
            {
                return null;
            }
            else
            {
                return value.AttemptedValue.Trim();
            }
        }
    }
}

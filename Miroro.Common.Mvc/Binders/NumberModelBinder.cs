/*
 * Binds numeric model values that may contain thousands separators by removing every comma before
 * parsing.
 */
namespace Miroro.Common.Mvc.Binders
{
    using System;
    using System.Web.Mvc;

    public class NumberModelBinder: DefaultModelBinder
    {
        public override object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            ValueProviderResult value = bindingContext.ValueProvider.GetValue(bindingContext.ModelName);

            // For a single string, the value is parsed directly when the model type is int,
            // decimal or double (nullable or not), so "1,234.5" becomes "1234.5" and then the
            // decimal 1234.5. If the string is blank, the parse fails or the type is something
            // else, the code falls through to the base binder.
            if (value != null)
            {
                if (value.RawValue is String)
                {
                    string valueString = (string) value.RawValue;

                    if (!String.IsNullOrWhiteSpace(valueString))
                    {
                        valueString = valueString.Replace(",", String.Empty);

                        if (bindingContext.ModelType == typeof(int) || bindingContext.ModelType == typeof(int?))
                        {
                            int value2;

                            if (Int32.TryParse(valueString, out value2))
                            {
                                return value2;
                            }
                        }
                        else if (bindingContext.ModelType == typeof(decimal) || bindingContext.ModelType == typeof(decimal?))
                        {
                            decimal value2;

                            if (Decimal.TryParse(valueString, out value2))
                            {
                                return value2;
                            }
                        }
                        else if (bindingContext.ModelType == typeof(double) || bindingContext.ModelType == typeof(double?))
                        {
                            double value2;

                            if (Double.TryParse(valueString, out value2))
                            {
                                return value2;
                            }
                        }
                    }
                }
                else if (value.RawValue is String[])
                {
                    // For a one-element array, the commas are removed in place in the provider's
                    // own array, and the base binder then parses the edited value. Arrays with
                    // several elements are passed on unchanged.
                    string[] valueArray = (string[]) value.RawValue;

                    if (valueArray != null && valueArray.Length == 1)
                    {
                        string valueString = valueArray[0];

                        if (!String.IsNullOrWhiteSpace(valueString))
                        {
                            valueArray[0] = valueString.Replace(",", String.Empty);
                        }
                    }
                }
            }

            return base.BindModel(controllerContext, bindingContext);
        }
    }
}

/*
 * Checks that NumberModelBinder reads numbers written with comma thousands separators under the
 * invariant culture, from form string values and from an object dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Web.Mvc;
using Miroro.Common.Mvc.Binders;
using Xunit;

namespace Iris.Tests
{
    public class NumberModelBinderTests
    {
        /// <summary>
        /// Binds the value named n with a new binder and an empty controller context; the target
        /// type comes only from the metadata for the type passed in.
        /// </summary>
        private static object Bind(Type type, IValueProvider values) => new NumberModelBinder().BindModel(new ControllerContext(), new ModelBindingContext
        {
            ModelName = "n",
            ModelMetadata = ModelMetadataProviders.Current.GetMetadataForType(null, type),
            ValueProvider = values
        });

        [Fact]
        public void FormIntegerWithThousandsSeparatorIsRead()
        {
            var values = new NameValueCollectionValueProvider(new NameValueCollection { { "n", "1,234" } }, CultureInfo.InvariantCulture);
            Assert.Equal(1234, Bind(typeof(int), values));
        }

        [Fact]
        public void StringValueWithThousandsSeparatorsIsParsed()
        {
            var values = new DictionaryValueProvider<object>(new Dictionary<string, object> { { "n", "1,234.5" } }, CultureInfo.InvariantCulture);
            Assert.Equal(1234.5, Bind(typeof(double), values));
        }
    }
}

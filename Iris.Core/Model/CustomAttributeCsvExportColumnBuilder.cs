using System.Collections.Generic;
using System.Linq;
using Miroro.Common.Core.Infrastructure;

namespace Iris.Core.Model
{
    /// <summary>
    /// Builds the [CustomAttribute] CSV export columns.
    /// </summary>
    public class CustomAttributeCsvExportColumnBuilder : ICsvExportColumnBuilder<CustomAttribute>
    {
        /// <summary>
        /// Builds the CSV export columns for the given models.
        /// </summary>
        /// <param name="models">The models to build the CSV export columns for.</param>
        /// <returns>The CSV export colulmns for the given models.</returns>
        public IEnumerable<CsvExportColumn<CustomAttribute>> Build(IEnumerable<CustomAttribute> models)
        {
            // Init the results.
            var columns = new List<CsvExportColumn<CustomAttribute>>(15);

            // Determine the maximum values of the models.
            var maxValues = models.Where(m => m.ValuesShared).DefaultIfEmpty().Max(m => m == null || m.Values == null ? 0 : m.Values.Count());

            // Add the columns and return the results.
            columns.Add(new CsvExportColumn<CustomAttribute>("Organization", m => m.Org.Name));
            columns.Add(new CsvExportColumn<CustomAttribute>("Name", m => m.Name));
            // Uses bool.ToString, so the cell reads "True" or "False".
            columns.Add(new CsvExportColumn<CustomAttribute>("Shared Values", m => m.ValuesShared.ToString()));
            // maxValues counts only attributes with ValuesShared set. DefaultIfEmpty supplies one
            // null entry, so Max returns 0 on an empty set instead of throwing. For example,
            // shared attributes with 3 and 5 values give the columns Value 1 to Value 5.
            for (var i = 0; i < maxValues; i++)
            {
                // Copy the loop variable so each column's lambda
                // captures its own index.
                var j = i;
                // The cell is empty for an attribute that is not shared, has no values, or has
                // fewer values than this column's index.
                columns.Add(new CsvExportColumn<CustomAttribute>("Value " + (j + 1), m => m.ValuesShared && m.Values != null && j < m.Values.Count ? m.Values[j].Name : string.Empty));
            }

            return columns;
        }
    }
}

/*
 * Builds CSV export columns for manufacturers: three fixed columns, then six columns per model
 * slot. There are as many slots as the largest model count among the manufacturers, and
 * manufacturers with fewer models get empty strings in the extra slots.
 */
using System.Collections.Generic;
using System.Linq;
using Miroro.Common.Core.Infrastructure;

namespace Iris.Core.Model
{
    public class ManufacturerCsvExportColumnBuilder : ICsvExportColumnBuilder<Manufacturer>
    {
        public IEnumerable<CsvExportColumn<Manufacturer>> Build(IEnumerable<Manufacturer> models)
        {
            var columns = new List<CsvExportColumn<Manufacturer>>(50);

            // DefaultIfEmpty turns an empty input into one null, so Max returns 0 instead of
            // throwing. Null Models also count as 0.
            int maxModelsCount = models
                .DefaultIfEmpty()
                .Max(m => m != null && m.Models != null
                    ? m.Models.Count()
                    : 0);

            columns.Add(new CsvExportColumn<Manufacturer>("Organization", m => m.Org.Name));
            columns.Add(new CsvExportColumn<Manufacturer>("Name", m => m.Name));
            columns.Add(new CsvExportColumn<Manufacturer>("Description", m => m.Description));

            for (int i = 0; i < maxModelsCount; i++)
            {
                // Copied on each iteration so that each lambda keeps its own slot index rather
                // than the loop's final value.
                var index = i;
                // Header numbers are 1-based. With model counts of 2 and 3, there are slots 1 to
                // 3, giving 3 + 18 = 21 columns.
                var column = i + 1;
                columns.Add(new CsvExportColumn<Manufacturer>($"Model {column} Name", m => m.Models != null && index < m.Models.Count ? m.Models[index].Name : string.Empty));
                columns.Add(new CsvExportColumn<Manufacturer>($"Model {column} Description", m => m.Models != null && index < m.Models.Count ? m.Models[index].Description : string.Empty));
                columns.Add(new CsvExportColumn<Manufacturer>($"Model {column} Length", m => m.Models != null && index < m.Models.Count ? m.Models[index].Length.ToString() : string.Empty));
                columns.Add(new CsvExportColumn<Manufacturer>($"Model {column} Width", m => m.Models != null && index < m.Models.Count ? m.Models[index].Width.ToString() : string.Empty));
                columns.Add(new CsvExportColumn<Manufacturer>($"Model {column} Height", m => m.Models != null && index < m.Models.Count ? m.Models[index].Height.ToString() : string.Empty));
                columns.Add(new CsvExportColumn<Manufacturer>($"Model {column} Weight", m => m.Models != null && index < m.Models.Count ? m.Models[index].Weight.ToString() : string.Empty));
            }

            return columns;
        }
    }
}

/*
 * Supplies the CSV import with two serializers: one turns each row into a Location, and one
 * creates the Org named in the row's Organization column. The Location serializer links each
 * location to that organization through OrgId by a reference mapping.
 */
using System.Collections.Generic;
using Miroro.Common.Core.Infrastructure;

namespace Iris.Core.Model
{
    public class LocationCsvImportSerializerBuilder : ICsvImportSerializerBuilder<Location>
    {
        public IEnumerable<CsvImportSerializer> Build()
        {
            var serializers = new List<CsvImportSerializer>();

            // Each row is keyed by its Name, and only rows with a non-empty Name are imported.
            // Name is read through the indexer, while the other columns use Get with a null
            // fallback.
            serializers.Add(new CsvImportSerializer<Location>(r => r.Get("Name", string.Empty), r => !(string.IsNullOrEmpty((string)r["Name"])), new CsvImportColumnMapping[]
            {
                new CsvImportColumnMapping<Location, string>(r => r["Name"], (m, v) => m.Name = v),
                new CsvImportColumnMapping<Location, string>(r => r.Get("Description", (string)null), (m, v) => m.Description = v),
                new CsvImportColumnMapping<Location, string>(r => r.Get("Address", (string)null), (m, v) => m.Address = v),
                new CsvImportColumnMapping<Location, string>(r => r.Get("City", (string)null), (m, v) => m.City = v),
                new CsvImportColumnMapping<Location, string>(r => r.Get("County", (string)null), (m, v) => m.County = v),
                new CsvImportColumnMapping<Location, string>(r => r.Get("State/Province", (string)null), (m, v) => m.StateOrProvince = v),
                new CsvImportColumnMapping<Location, string>(r => r.Get("Postal Code", (string)null), (m, v) => m.PostalCode = v),
                new CsvImportColumnMapping<Location, string>(r => r.Get("Response Region", (string)null), (m, v) => m.ResponseRegion = v),
                new CsvImportColumnMapping<Location, double?>(r => r.Get("Latitude", default(double?)), (m, v) => m.Latitude = v),
                new CsvImportColumnMapping<Location, double?>(r => r.Get("Longitude", default(double?)), (m, v) => m.Longitude = v),
                new CsvImportColumnMapping<Location, string>(r => r.Get("U.S. National Grid (USNG)", (string)null), (m, v) => m.NationalGrid = v)
            }, new[]  {
                new CsvImportReferenceMapping<Location, Org>(r => r["Organization"], (m, v) => m.OrgId = v)
            }));

            // Organizations are keyed by the Organization column text, and their Name is set from
            // that same column.
            serializers.Add(new CsvImportSerializer<Org>(r => r.Get("Organization", string.Empty), new[]  {
                new CsvImportColumnMapping<Org, string>(r => r["Organization"], (m, v) => m.Name = v)  
            }));

            return serializers;
        }
    }
}

/*
 * Defines the fixed column layout for exporting directory instances to CSV. Each column pairs a
 * header caption with a selector that reads one Instance property.
 */
using System.Collections.Generic;
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Infrastructure;

namespace Iris.Core.Model
{
    public class DirectoryCsvExportColumnBuilder : ICsvExportColumnBuilder<Instance>
    {
        /// <summary>
        /// Ignores the models argument and returns the same nine columns on every call, in the
        /// order they appear as CSV headers. "Contact", "Email" and "Phone" read the contact
        /// fields, while "Organization", "City" and "State" read the organization fields.
        /// </summary>
        public IEnumerable<CsvExportColumn<Instance>> Build( IEnumerable<Instance> models )
        {
            return new List<CsvExportColumn<Instance>>
                {
                    new CsvExportColumn<Instance>( "Instance ID", m => m.InstanceId ),
                    new CsvExportColumn<Instance>( "Name", m => m.Name ),
                    new CsvExportColumn<Instance>( "Version", m => m.Version ),
                    new CsvExportColumn<Instance>( "Contact", m => m.ContactName ),
                    new CsvExportColumn<Instance>( "Email", m => m.ContactEmail ),
                    new CsvExportColumn<Instance>( "Phone", m => m.ContactPhone ),
                    new CsvExportColumn<Instance>( "Organization", m => m.OrganizationName ),
                    new CsvExportColumn<Instance>( "City", m => m.OrganizationCity ),
                    new CsvExportColumn<Instance>( "State", m => m.OrganizationStateOrProvince )
                };
        }
    }
}

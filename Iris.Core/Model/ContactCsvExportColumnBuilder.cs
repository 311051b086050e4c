/*
 * Builds the CSV export columns for contacts. There are six fixed text columns, followed by one
 * column per phone slot, and the number of phone slots matches the contact with the most phones.
 */
using Miroro.Common.Core.Infrastructure;
using System.Collections.Generic;
using System.Linq;

namespace Iris.Core.Model
{
    public class ContactCsvExportColumnBuilder : ICsvExportColumnBuilder<Contact>
    {
        public IEnumerable<CsvExportColumn<Contact>> Build(IEnumerable<Contact> models)
        {
            var columns = new List<CsvExportColumn<Contact>>(15);
            // On an empty input, DefaultIfEmpty yields one null, so Max returns 0 instead of
            // throwing. For example, contacts with 2, 0 and 3 phones give 3 phone columns.
            var maxPhoneCnt = models.DefaultIfEmpty().Max(m => m != null && m.Phones != null ? m.Phones.Count() : 0);

            columns.Add(new CsvExportColumn<Contact>("Organization", m => m.Org.Name));
            columns.Add(new CsvExportColumn<Contact>("Name", m => m.Name));
            columns.Add(new CsvExportColumn<Contact>("Title", m => m.Title));
            columns.Add(new CsvExportColumn<Contact>("Affiliation", m => m.Affiliation));
            columns.Add(new CsvExportColumn<Contact>("Email", m => m.Email));
            columns.Add(new CsvExportColumn<Contact>("Notes", m => m.Notes));

            for (var i = 0; i < maxPhoneCnt; i++)
            {
                // The for-loop variable is shared across iterations, so each lambda captures its
                // own copy. A cell reads as the number with the type name in parentheses, or is
                // empty when that contact has fewer phones.
                var index0 = i;
                var index1 = i + 1;
                columns.Add(new CsvExportColumn<Contact>("Phone " + index1, m => m.Phones != null && index0 < m.Phones.Count ? m.Phones[index0].Phone + " (" + m.Phones[index0].Type.Name + ")" : string.Empty));

            }

            return columns;
        }        
    }
}

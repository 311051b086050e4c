/*
 * Builds the CSV export columns for contact groups. After three fixed columns comes a block for
 * each member slot: a contact name column, then that member's phone columns. The number of member
 * slots follows the group with the most members. The number of phone slots per member follows the
 * member with the most phones across all groups.
 */
using Miroro.Common.Core.Infrastructure;
using System.Collections.Generic;
using System.Linq;

namespace Iris.Core.Model
{
    public class ContactGroupCsvExportColumnBuilder : ICsvExportColumnBuilder<ContactGroup>
    {
        public IEnumerable<CsvExportColumn<ContactGroup>> Build(IEnumerable<ContactGroup> models)
        {
            var columns = new List<CsvExportColumn<ContactGroup>>(15);
            // On an empty input, DefaultIfEmpty yields one null, so both Max calls return 0
            // instead of throwing.
            var set = models.DefaultIfEmpty();
            var maxContactsCnt = set.Max(m => m != null && m.Contacts != null ? m.Contacts.Count() : 0);
            // The inner DefaultIfEmpty handles a group with an empty member list the same way. For
            // example, groups whose widest members have 1 and 4 phones give 4 phone columns per
            // member slot.
            var maxContactPhonesCnt = set.Max(m => m == null || m.Contacts == null ? 0 : m.Contacts.DefaultIfEmpty().Max(rc=> rc != null  && rc.Contact.Phones != null ? rc.Contact.Phones.Count() : 0));

            columns.Add(new CsvExportColumn<ContactGroup>("Organization", m => m.Org.Name));
            columns.Add(new CsvExportColumn<ContactGroup>("Name", m => m.Name));
            columns.Add(new CsvExportColumn<ContactGroup>("Description", m => m.Description));

            // The total column count is 3 + members × (1 + phones). For example, 2 members with 2
            // phones each give the columns Contact 1, Contact 1 Phone 1, Contact 1 Phone 2,
            // Contact 2, and so on, 9 in all.
            for (var i = 0; i < maxContactsCnt; i++)
            {
                var index0 = i;
                var index1 = i + 1;
                columns.Add(new CsvExportColumn<ContactGroup>("Contact " + index1, m => m.Contacts != null && index0 < m.Contacts.Count ? m.Contacts[index0].Contact.Name : string.Empty));

                for (var j = 0; j < maxContactPhonesCnt; j++)
                {
                    var cpIndex0 = j;
                    var cpIndex1 = j + 1;
                    // The cell is empty when the group has fewer members or that member has fewer
                    // phones; otherwise it holds the number followed by the type name in
                    // parentheses.
                    columns.Add(new CsvExportColumn<ContactGroup>("Contact " + index1 + " Phone " + cpIndex1, m => m.Contacts != null && index0 < m.Contacts.Count ? m.Contacts[index0].Contact.Phones != null && cpIndex0 < m.Contacts[index0].Contact.Phones.Count ? m.Contacts[index0].Contact.Phones[cpIndex0].Phone + " (" + m.Contacts[index0].Contact.Phones[cpIndex0].Type.Name + ")" : string.Empty : string.Empty));
                }
            }

            return columns;
        }
    }
}

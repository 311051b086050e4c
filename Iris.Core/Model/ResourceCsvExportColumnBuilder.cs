/*
 * Builds the CSV column list for exporting Resource models. It starts with 38 fixed columns
 * covering the resource, its typing definition, its present and home locations, owner,
 * manufacturer, model and timing fields, and then adds repeating contact and contact group
 * columns. Build first scans every model for the largest number of contacts, groups, group
 * contacts and phones. The two private helpers then add one block of columns per slot up to those
 * maxima, so every row has the same columns and resources with fewer entries get empty strings.
 * Each column holds a lambda that is evaluated later for each model.
 */
using Miroro.Common.Core.Infrastructure;
using System.Collections.Generic;
using System.Linq;

/// The Iris.Core.Model namespace.
namespace Iris.Core.Model
{

    /// <summary>
    /// Builder utility for constructing CSV export columns for <see cref="Resource"/> models.
    /// </summary>
    public class ResourceCsvExportColumnBuilder : ICsvExportColumnBuilder<Resource>
    {

        /// <summary>
        /// Builds the best set of <see cref="CsvExportColumn"/> objects for a collection of <see cref="Resource"/> objects.
        /// </summary>
        /// <param name="models">A collection of <see cref="Resource"/> objects.</param>
        /// <returns>The collection of <see cref="CsvExportColumn"/> objects that should be used to output the supplied models to a CSV file.</returns>
        public IEnumerable<CsvExportColumn<Resource>> Build(IEnumerable<Resource> models)
        {
            // Pre-reserve enough columns to hold the base column set plus a few (before reaching expensive resize calls)
            List<CsvExportColumn<Resource>> columns = new List<CsvExportColumn<Resource>>(50)
            {
                // Resource Properties
                new CsvExportColumn<Resource>("Organization", m => m.Org.Name)
                , new CsvExportColumn<Resource>("Resource Name", m => m.Name)
                , new CsvExportColumn<Resource>("Resource Alias", m => m.Alias)
                , new CsvExportColumn<Resource>("Status", m => m.Status.Name)
                , new CsvExportColumn<Resource>("Resource Typing Definition ID", m => m.Definition != null ? m.Definition.FemaId : string.Empty)
                , new CsvExportColumn<Resource>("Resource Typing Definition Name", m => m.Definition != null ? m.Definition.Name : string.Empty)
                , new CsvExportColumn<Resource>("Resource Typing Definition Tier", m => m.Definition != null ? m.Definition.Tier.ToString() : string.Empty)
                , new CsvExportColumn<Resource>("Resource Typing Definition Category", m => m.Definition != null ? m.Definition.Category.Name : string.Empty)
                , new CsvExportColumn<Resource>("Resource Typing Definition Primary Core Capability", m => m.Definition != null ? m.Definition.CoreCapabilityPrimary.Name : string.Empty)
                , new CsvExportColumn<Resource>("Resource Typing Definition Kind", m => m.Definition != null ? m.Definition.Kind.Name : string.Empty)
                , new CsvExportColumn<Resource>("Resource Typing Definition Type", m => m.Type != null ? m.Type.Name.ToString() : string.Empty)
                , new CsvExportColumn<Resource>("Present Location Name", m => m.PresentLocation != null ? m.PresentLocation.Name : string.Empty)
                , new CsvExportColumn<Resource>("Present Location Description", m => m.PresentLocation != null ? m.PresentLocation.Description : string.Empty)
                , new CsvExportColumn<Resource>("Present Location Address", m => m.PresentLocation != null ? m.PresentLocation.Address : string.Empty)
                , new CsvExportColumn<Resource>("Present Location City", m => m.PresentLocation != null ? m.PresentLocation.City : string.Empty)
                , new CsvExportColumn<Resource>("Present Location County", m => m.PresentLocation != null ? m.PresentLocation.County : string.Empty)
                , new CsvExportColumn<Resource>("Present Location State/Province", m => m.PresentLocation != null ? m.PresentLocation.StateOrProvince : string.Empty)
                , new CsvExportColumn<Resource>("Present Location Postal Code", m => m.PresentLocation != null ? m.PresentLocation.PostalCode : string.Empty)
                , new CsvExportColumn<Resource>("Present Location Response Region", m => m.PresentLocation != null ? m.PresentLocation.ResponseRegion : string.Empty)
                , new CsvExportColumn<Resource>("Present Location Latitude", m => m.PresentLocation == null ? string.Empty : m.PresentLocation.Latitude.ToString())
                , new CsvExportColumn<Resource>("Present Location Longitude", m => m.PresentLocation == null ? string.Empty : m.PresentLocation.Longitude.ToString())
                , new CsvExportColumn<Resource>("Present Location U.S. National Grid (USNG)", m => m.PresentLocation != null ? m.PresentLocation.NationalGrid : string.Empty)
                , new CsvExportColumn<Resource>("Home Location Name", m => m.HomeLocation != null ? m.HomeLocation.Name : string.Empty)
                , new CsvExportColumn<Resource>("Home Location Description", m => m.HomeLocation != null ? m.HomeLocation.Description : string.Empty)
                , new CsvExportColumn<Resource>("Home Location Address", m => m.HomeLocation != null ? m.HomeLocation.Address : string.Empty)
                , new CsvExportColumn<Resource>("Home Location City", m => m.HomeLocation != null ? m.HomeLocation.City : string.Empty)
                , new CsvExportColumn<Resource>("Home Location County", m => m.HomeLocation != null ? m.HomeLocation.County : string.Empty)
                , new CsvExportColumn<Resource>("Home Location State/Province", m => m.HomeLocation != null ? m.HomeLocation.StateOrProvince : string.Empty)
                , new CsvExportColumn<Resource>("Home Location Postal Code", m => m.HomeLocation != null ? m.HomeLocation.PostalCode : string.Empty)
                , new CsvExportColumn<Resource>("Home Location Response Region", m => m.HomeLocation != null ? m.HomeLocation.ResponseRegion : string.Empty)
                , new CsvExportColumn<Resource>("Home Location Latitude", m => m.HomeLocation == null ? string.Empty : m.HomeLocation.Latitude.ToString())
                , new CsvExportColumn<Resource>("Home Location Longitude", m => m.HomeLocation == null ? string.Empty : m.HomeLocation.Longitude.ToString())
                , new CsvExportColumn<Resource>("Home Location U.S. National Grid (USNG)", m => m.HomeLocation != null ? m.HomeLocation.NationalGrid : string.Empty)
                , new CsvExportColumn<Resource>("Owner", m => m.Owner != null ? m.Owner.Name : string.Empty)
                , new CsvExportColumn<Resource>("Manufacturer", m => m.Manufacturer != null ? m.Manufacturer.Name : string.Empty)
                , new CsvExportColumn<Resource>("Model", m => m.Model != null ? m.Model.Name : string.Empty)
                , new CsvExportColumn<Resource>("Minimum Lead Time (hours)", m => m.MinimumLeadTime.ToString())
                , new CsvExportColumn<Resource>("Maximum Deployment Time (days)", m => m.MaximumDeploymentTime.ToString())
            };

            // DefaultIfEmpty turns an empty input into a single null element, so the Max calls
            // below have a value to aggregate instead of throwing on an empty sequence; the null
            // checks in each selector then make that element count as 0.
            IEnumerable<Resource> consideredModels = models.DefaultIfEmpty();

            // Contacts
            int maxContactCount = consideredModels.Max(m => m != null && m.Contacts != null ? m.Contacts.Count() : 0);
            // The phone maximum is taken across all contacts of all resources, not per contact
            // position. For example, if resource A has contacts with 1 and 3 phones and resource B
            // has one contact with 2 phones, the result is 3, and every contact block gets 3 phone
            // columns. The inner DefaultIfEmpty stops Max from throwing for a resource whose
            // Contacts list is empty.
            int maxContactPhoneCount = consideredModels.Max(r => r == null || r.Contacts == null ? 0 : r.Contacts.DefaultIfEmpty().Max(rc => rc != null && rc.Contact.Phones != null ? rc.Contact.Phones.Count() : 0));
            // Contact columns are appended after the fixed columns, and the contact group block is
            // appended after them, so this order fixes the column layout of the CSV.
            AddContactColumns(columns, maxContactCount, maxContactPhoneCount);

            // Contact Groups
            int maxContactGroupCount = consideredModels.Max(m => m != null && m.ContactGroups != null ? m.ContactGroups.Count() : 0);
            // This is the same pattern one level deeper: the largest number of contacts in any one
            // group of any resource, shared by every group slot.
            int maxContactGroupContactCount = consideredModels.Max(r => r == null || r.ContactGroups == null ? 0 : r.ContactGroups.DefaultIfEmpty().Max(rcg => rcg != null && rcg.Group.Contacts != null ? rcg.Group.Contacts.Count() : 0));
            // This is a three-level maximum: the phone count of any contact in any group of any
            // resource. Each level uses DefaultIfEmpty plus null checks, so empty or null lists
            // contribute 0 rather than throwing.
            int maxContactGroupContactPhoneCount =
                consideredModels.Max(r =>
                    r == null || r.ContactGroups == null ? 0 :
                        r.ContactGroups.DefaultIfEmpty().
                          Max(rcg =>
                              rcg == null || rcg.Group.Contacts == null ? 0 :
                                  rcg.Group.Contacts.DefaultIfEmpty().
                                    Max(rcgc =>
                                        rcgc != null && rcgc.Contact.Phones != null ? rcgc.Contact.Phones.Count() : 0)));

            // Contact group columns are added last, so they always follow the individual contact
            // columns.
            AddContactGroupColumns(columns, maxContactGroupCount, maxContactGroupContactCount, maxContactGroupContactPhoneCount);

            // The initial capacity of 50 is only a starting size, and the list grows as needed
            // when the contact and group blocks push it past that.
            return columns;
        }

        /// <summary>
        /// For each contact slot, this adds five columns (name with type, title, affiliation,
        /// e-mail, notes) followed by maxContactPhoneCount phone columns. For example, 2 contacts
        /// and 3 phones give 2 × (5 + 3) = 16 columns. A zero count adds nothing.
        /// </summary>
        private static void AddContactColumns(List<CsvExportColumn<Resource>> columns, int maxContactCount, int maxContactPhoneCount)
        {

            for (int c = 0; c < maxContactCount; c++)
            {
                // C# shares one variable across all iterations of a for loop, so copying c into a
                // fresh local gives each lambda its own slot index. Capturing c directly would
                // make every column read the final value of c when it is evaluated later.
                var cIndex0 = c;
                // Labels are 1-based while indexes are 0-based, so slot 0 is labelled "Contact 1".
                string columnLabel = "Contact " + (cIndex0 + 1);
                // A resource can have fewer contacts than the maximum, so the guard makes slots
                // past its Count export an empty string. The cell shows the contact name followed
                // by the contact type name in parentheses.
                columns.Add(new CsvExportColumn<Resource>(columnLabel, m => m.Contacts != null && cIndex0 < m.Contacts.Count ? m.Contacts[cIndex0].Contact.Name + " (" + m.Contacts[cIndex0].Type.Name + ")" : string.Empty));
                columns.Add(new CsvExportColumn<Resource>(columnLabel + " Title", m => m.Contacts != null && cIndex0 < m.Contacts.Count ? m.Contacts[cIndex0].Contact.Title : string.Empty));
                columns.Add(new CsvExportColumn<Resource>(columnLabel + " Affiliation", m => m.Contacts != null && cIndex0 < m.Contacts.Count ? m.Contacts[cIndex0].Contact.Affiliation : string.Empty));
                columns.Add(new CsvExportColumn<Resource>(columnLabel + " E-mail", m => m.Contacts != null && cIndex0 < m.Contacts.Count ? m.Contacts[cIndex0].Contact.Email : string.Empty));
                columns.Add(new CsvExportColumn<Resource>(columnLabel + " Notes", m => m.Contacts != null && cIndex0 < m.Contacts.Count ? m.Contacts[cIndex0].Contact.Notes : string.Empty));

                // Every contact slot gets the same number of phone columns, even if no contact in
                // that position has that many phones.
                for (int cp = 0; cp < maxContactPhoneCount; cp++)
                {
                    var cpIndex0 = cp;
                    string columnLabel2 = columnLabel + " Phone " + (cpIndex0 + 1);
                    // This guard needs both the contact slot and the phone slot to exist before
                    // indexing. The label reads, for example, "Contact 1 Phone 2", and the cell is
                    // the number followed by the phone type name in parentheses.
                    columns.Add(new CsvExportColumn<Resource>(columnLabel2, m => m.Contacts != null && cIndex0 < m.Contacts.Count && m.Contacts[cIndex0].Contact.Phones != null && cpIndex0 < m.Contacts[cIndex0].Contact.Phones.Count ? m.Contacts[cIndex0].Contact.Phones[cpIndex0].Phone + " (" + m.Contacts[cIndex0].Contact.Phones[cpIndex0].Type.Name + ")" : string.Empty));
                }
            }
        }

        /// <summary>
        /// For each group slot, this adds one column for the group, then for each group-contact
        /// slot five columns plus the phone columns. The total is groups × (1 + contacts × (5 +
        /// phones)); for example, 2 groups, 3 contacts and 2 phones give 2 × (1 + 3 × 7) = 44
        /// columns.
        /// </summary>
        private static void AddContactGroupColumns(List<CsvExportColumn<Resource>> columns, int maxContactGroupCount, int maxContactGroupContactCount, int maxContactGroupContactPhoneCount)
        {
            for (int cg = 0; cg < maxContactGroupCount; cg++)
            {
                // The index is copied into a per-iteration local for the same reason as in the
                // contact loop: the lambdas run after the loop has finished.
                var cgIndex0 = cg;
                string columnLabel = "Contact Group " + (cgIndex0 + 1);
                // The cell shows the group name followed, in parentheses, by the name of the
                // ResourceContactGroup's Type, the contact type that links the group to the
                // resource.
                columns.Add(new CsvExportColumn<Resource>(columnLabel, m => m.ContactGroups != null && cgIndex0 < m.ContactGroups.Count ? m.ContactGroups[cgIndex0].Group.Name + " (" + m.ContactGroups[cgIndex0].Type.Name + ")" : string.Empty));

                // This inner loop runs once per group slot, so every group block gets the same
                // number of contact sub-blocks, sized by the largest group anywhere.
                for (int cgc = 0; cgc < maxContactGroupContactCount; cgc++)
                {
                    var cgcIndex0 = cgc;
                    // Labels nest the slot numbers, for example "Contact Group 1 Contact 2".
                    string columnLabel2 = columnLabel + " Contact " + (cgcIndex0 + 1);

                    // Unlike individual contacts, group contact cells show only the name, with no
                    // type. The guard checks the group slot, that group's Contacts list and the
                    // contact slot before indexing.
                    columns.Add(new CsvExportColumn<Resource>(columnLabel2, m => m.ContactGroups != null && cgIndex0 < m.ContactGroups.Count && m.ContactGroups[cgIndex0].Group.Contacts != null && cgcIndex0 < m.ContactGroups[cgIndex0].Group.Contacts.Count ? m.ContactGroups[cgIndex0].Group.Contacts[cgcIndex0].Contact.Name : string.Empty));
                    columns.Add(new CsvExportColumn<Resource>(columnLabel2 + " Title", m => m.ContactGroups != null && cgIndex0 < m.ContactGroups.Count && m.ContactGroups[cgIndex0].Group.Contacts != null && cgcIndex0 < m.ContactGroups[cgIndex0].Group.Contacts.Count ? m.ContactGroups[cgIndex0].Group.Contacts[cgcIndex0].Contact.Title : string.Empty));
                    columns.Add(new CsvExportColumn<Resource>(columnLabel2 + " Affiliation", m => m.ContactGroups != null && cgIndex0 < m.ContactGroups.Count && m.ContactGroups[cgIndex0].Group.Contacts != null && cgcIndex0 < m.ContactGroups[cgIndex0].Group.Contacts.Count ? m.ContactGroups[cgIndex0].Group.Contacts[cgcIndex0].Contact.Affiliation : string.Empty));
                    columns.Add(new CsvExportColumn<Resource>(columnLabel2 + " E-mail", m => m.ContactGroups != null && cgIndex0 < m.ContactGroups.Count && m.ContactGroups[cgIndex0].Group.Contacts != null && cgcIndex0 < m.ContactGroups[cgIndex0].Group.Contacts.Count ? m.ContactGroups[cgIndex0].Group.Contacts[cgcIndex0].Contact.Email : string.Empty));
                    columns.Add(new CsvExportColumn<Resource>(columnLabel2 + " Notes", m => m.ContactGroups != null && cgIndex0 < m.ContactGroups.Count && m.ContactGroups[cgIndex0].Group.Contacts != null && cgcIndex0 < m.ContactGroups[cgIndex0].Group.Contacts.Count ? m.ContactGroups[cgIndex0].Group.Contacts[cgcIndex0].Contact.Notes : string.Empty));

                    // The phone columns under each group contact use the single three-level
                    // maximum, not a count per group or per contact.
                    for (int cgcp = 0; cgcp < maxContactGroupContactPhoneCount; cgcp++)
                    {
                        var cgcpIndex0 = cgcp;
                        // This produces labels such as "Contact Group 1 Contact 2 Phone 3".
                        string columnLabel3 = columnLabel2 + " Phone " + (cgcpIndex0 + 1);
                        // The full guard chain checks every level (group, group contacts, contact,
                        // phones) against its Count, so any missing level yields an empty string
                        // instead of an index error.
                        columns.Add(new CsvExportColumn<Resource>(columnLabel3, m => m.ContactGroups != null && cgIndex0 < m.ContactGroups.Count && m.ContactGroups[cgIndex0].Group.Contacts != null && cgcIndex0 < m.ContactGroups[cgIndex0].Group.Contacts.Count && m.ContactGroups[cgIndex0].Group.Contacts[cgcIndex0].Contact.Phones != null && cgcpIndex0 < m.ContactGroups[cgIndex0].Group.Contacts[cgcIndex0].Contact.Phones.Count ? m.ContactGroups[cgIndex0].Group.Contacts[cgcIndex0].Contact.Phones[cgcpIndex0].Phone + " (" + m.ContactGroups[cgIndex0].Group.Contacts[cgcIndex0].Contact.Phones[cgcpIndex0].Type.Name + ")" : string.Empty));
                    }
                }
            }
        }
    }
}

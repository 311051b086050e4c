/*
 * Builds the ordered list of CSV columns used to export Person records, each column pairing a
 * header with a function that reads one string from a person. Build first scans every model for
 * the largest number of positions, contact phones and supervisor phones, so the repeated column
 * groups are wide enough for any row, and rows with fewer entries get empty strings. Columns come
 * in a fixed order: general info, positions, deployed location, duty station, the two time values,
 * then the contact and supervisor groups. AddContactColumns builds both contact groups from a
 * selector, and GetContactProperty turns a missing contact into empty cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Miroro.Common.Core;
using Miroro.Common.Core.Infrastructure;

namespace Iris.Core.Model
{
    /// <summary>
    /// Represents a CSV Export Column Builder for Person data.
    /// </summary>
    public class PersonCsvExportColumnBuilder : ICsvExportColumnBuilder<Person>
    {
        /// <summary>
        /// Builds a list of columns based on the models provided.
        /// </summary>
        /// <param name="models">The models used for building the columns.</param>
        /// <returns>The list of columns based on the models provided.</returns>
        public IEnumerable<CsvExportColumn<Person>> Build(IEnumerable<Person> models)
        {
            // The fixed columns total 37 (3 general, 11 per location block twice, 2 time columns,
            // 5 per contact group twice). Each position adds 6 and each phone slot adds 1, and the
            // list grows past its starting capacity of 50 when needed.
            var columns = new List<CsvExportColumn<Person>>(50);

            // DefaultIfEmpty yields a single null element when models is empty, so the Max calls
            // below do not throw on an empty sequence. The null checks in each lambda then give 0,
            // so an empty export still gets the fixed columns but no repeated groups.
            var safeModels = models.DefaultIfEmpty();
            // For example, if one person has 3 positions and another has 1, the maximum is 3 and
            // 18 position columns are built. The second person gets empty strings for positions 2
            // and 3.
            int maxPositionCount = safeModels.Max(m => m != null && m.Positions != null ? m.Positions.Count() : 0);
            int maxPhoneCount = safeModels.Max(p => p != null && p.Contact != null && p.Contact.Phones != null ? p.Contact.Phones.Count() : 0);
            // Supervisor phones get their own maximum, separate from contact phones, because the
            // two groups emit their phone columns independently.
            int maxSupPhoneCount = safeModels.Max(p => p != null && p.Supervisor != null && p.Supervisor.Phones != null ? p.Supervisor.Phones.Count() : 0);

            // first columns are general person info
            columns.Add(new CsvExportColumn<Person>("Organization", m => m.Org.Name));
            columns.Add(new CsvExportColumn<Person>("Person Name", m => m.Name));
            columns.Add(new CsvExportColumn<Person>("Status", m => m.Status.Name));

            // next columns are positions
            for (int p = 0; p < maxPositionCount; p++)
            {
                // The for-loop variable is shared across iterations. Without this copy, every
                // lambda would read the final value of p, fail the bounds check, and leave every
                // position column empty.
                var pIndex0 = p;
                // The 1-based number is used only in headers, so index 0 becomes "Position
                // Qualification 1 ...".
                var pIndex1 = pIndex0 + 1;
                // The bounds check returns an empty string for persons with fewer positions than
                // the widest one.
                columns.Add(new CsvExportColumn<Person>("Position Qualification " + pIndex1 + " ID", m => m.Positions != null && pIndex0 < m.Positions.Count ? m.Positions[pIndex0].Definition.FemaId : String.Empty));
                columns.Add(new CsvExportColumn<Person>("Position Qualification " + pIndex1 + " Name", m => m.Positions != null && pIndex0 < m.Positions.Count ? m.Positions[pIndex0].Definition.Name : String.Empty));
                columns.Add(new CsvExportColumn<Person>("Position Qualification " + pIndex1 + " Tier", m => m.Positions != null && pIndex0 < m.Positions.Count ? m.Positions[pIndex0].Definition.Tier.ToString() : String.Empty));
                columns.Add(new CsvExportColumn<Person>("Position Qualification " + pIndex1 + " Category", m => m.Positions != null && pIndex0 < m.Positions.Count ? m.Positions[pIndex0].Definition.Category.Name : String.Empty));
                columns.Add(new CsvExportColumn<Person>("Position Qualification " + pIndex1 + " Primary Core Capability", m => m.Positions != null && pIndex0 < m.Positions.Count ? m.Positions[pIndex0].Definition.CoreCapabilityPrimary.Name : String.Empty));
                // A position's Type can be null on its own, so a second check returns an empty
                // string instead of reading Name.
                columns.Add(new CsvExportColumn<Person>("Position Qualification " + pIndex1 + " Type", m => m.Positions != null && pIndex0 < m.Positions.Count ? (m.Positions[pIndex0].Type != null ? m.Positions[pIndex0].Type.Name.ToString() : String.Empty) : String.Empty));
            }

            // next are present locations

            columns.Add(new CsvExportColumn<Person>("Deployed Location Name", (m) => m.PresentLocation != null ? m.PresentLocation.Name : string.Empty));
            columns.Add(new CsvExportColumn<Person>("Deployed Location Description", (m) => m.PresentLocation != null ? m.PresentLocation.Description : string.Empty));
            columns.Add(new CsvExportColumn<Person>("Deployed Location Address", (m) => m.PresentLocation != null ? m.PresentLocation.Address : string.Empty));
            columns.Add(new CsvExportColumn<Person>("Deployed Location City", (m) => m.PresentLocation != null ? m.PresentLocation.City : string.Empty));
            columns.Add(new CsvExportColumn<Person>("Deployed Location County", (m) => m.PresentLocation != null ? m.PresentLocation.County : string.Empty));
            columns.Add(new CsvExportColumn<Person>("Deployed Location State/Province", (m) => m.PresentLocation != null ? m.PresentLocation.StateOrProvince : string.Empty));
            columns.Add(new CsvExportColumn<Person>("Deployed Location Postal Code", (m) => m.PresentLocation != null ? m.PresentLocation.PostalCode : string.Empty));
            columns.Add(new CsvExportColumn<Person>("Deployed Location Response Region", (m) => m.PresentLocation != null ? m.PresentLocation.ResponseRegion : string.Empty));
            columns.Add(new CsvExportColumn<Person>("Deployed Location Latitude", (m) => m.PresentLocation != null ? m.PresentLocation.Latitude.ToString() : string.Empty));
            columns.Add(new CsvExportColumn<Person>("Deployed Location Longitude", (m) => m.PresentLocation != null ? m.PresentLocation.Longitude.ToString() : string.Empty));
            columns.Add(new CsvExportColumn<Person>("Deployed Location U.S. National Grid (USNG)", (m) => m.PresentLocation != null ? m.PresentLocation.NationalGrid : string.Empty));

            // next are home locations

            columns.Add(new CsvExportColumn<Person>("Duty Station Name", (m) => m.HomeLocation != null ? m.HomeLocation.Name : string.Empty));
            columns.Add(new CsvExportColumn<Person>("Duty Station Description", (m) => m.HomeLocation != null ? m.HomeLocation.Description : string.Empty));
            columns.Add(new CsvExportColumn<Person>("Duty Station Address", (m) => m.HomeLocation != null ? m.HomeLocation.Address : string.Empty));
            columns.Add(new CsvExportColumn<Person>("Duty Station City", (m) => m.HomeLocation != null ? m.HomeLocation.City : string.Empty));
            columns.Add(new CsvExportColumn<Person>("Duty Station County", (m) => m.HomeLocation != null ? m.HomeLocation.County : string.Empty));
            columns.Add(new CsvExportColumn<Person>("Duty Station State/Province", (m) => m.HomeLocation != null ? m.HomeLocation.StateOrProvince : string.Empty));
            columns.Add(new CsvExportColumn<Person>("Duty Station Postal Code", (m) => m.HomeLocation != null ? m.HomeLocation.PostalCode : string.Empty));
            columns.Add(new CsvExportColumn<Person>("Duty Station Response Region", (m) => m.HomeLocation != null ? m.HomeLocation.ResponseRegion : string.Empty));
            columns.Add(new CsvExportColumn<Person>("Duty Station Latitude", (m) => m.HomeLocation != null ? m.HomeLocation.Latitude.ToString() : string.Empty));
            columns.Add(new CsvExportColumn<Person>("Duty Station Longitude", (m) => m.HomeLocation != null ? m.HomeLocation.Longitude.ToString() : string.Empty));
            columns.Add(new CsvExportColumn<Person>("Duty Station U.S. National Grid (USNG)", (m) => m.HomeLocation != null ? m.HomeLocation.NationalGrid : string.Empty));

            columns.Add(new CsvExportColumn<Person>("Minimum Lead Time (hours)", (m) => m.MinimumLeadTime.ToString()));
            columns.Add(new CsvExportColumn<Person>("Maximum Deployment Time (days)", (m) => m.MaximumDeploymentTime.ToString()));


            // last are contacts
            AddContactColumns(
                columns,
                "Contact",
                m => m.Contact,
                maxPhoneCount);

            // With a contact phone maximum of 2 and a supervisor maximum of 0, this yields Contact
            // Phone 1 and 2 and no supervisor phone columns.
            AddContactColumns(
                columns,
                "Supervisor",
                m => m.Supervisor,
                maxSupPhoneCount);

            // The list order is the column order of the exported CSV.
            return columns;
        }

        /// <summary>
        /// type is the header prefix and expression picks which contact of the person to read.
        /// Every column goes through GetContactProperty, so a person without that contact gets
        /// empty cells across the whole group.
        /// </summary>
        private static void AddContactColumns(List<CsvExportColumn<Person>> columns, string type, Func<Person, Contact> expression, int maxPhoneCount)
        {
            columns.Add(new CsvExportColumn<Person>(type + " Name", 
                m => GetContactProperty(m,
                    expression,
                    c => c.Name)));
            columns.Add(new CsvExportColumn<Person>(type + " Title", m => GetContactProperty(m,
                    expression,
                    c => c.Title)));
            columns.Add(new CsvExportColumn<Person>(type + " Affiliation", m => GetContactProperty(m,
                    expression,
                    c => c.Affiliation)));
            columns.Add(new CsvExportColumn<Person>(type + " E-mail", m => GetContactProperty(m,
                    expression,
                    c => c.Email)));
            columns.Add(new CsvExportColumn<Person>(type + " Notes", m => GetContactProperty(m,
                    expression,
                    c => c.Notes)));
            // maxPhoneCount comes from the caller, so each group's phone columns match the widest
            // phone list for that contact across all exported persons.
            for (int i = 0; i < maxPhoneCount; i++)
            {
                // This is copied for the same reason as the position index: the lambdas must each
                // capture their own phone index rather than the shared loop variable.
                var cpIndex0 = i;
                var cpIndex1 = cpIndex0 + 1;
                // Each cell is the phone value followed by its type name in parentheses, such as
                // "number (type name)". Persons with fewer phones get empty strings.
                columns.Add(new CsvExportColumn<Person>($"{type} Phone {cpIndex1}", 
                    m => GetContactProperty(m,
                        expression,
                        c => c.Phones != null && cpIndex0 < c.Phones.Count ? c.Phones[cpIndex0].Phone + " (" + c.Phones[cpIndex0].Type.Name + ")" : string.Empty)));
            }
        }

        /// <summary>
        /// The property selector is called only with a non-null contact, so selectors never need
        /// their own null check for the contact.
        /// </summary>
        private static string GetContactProperty(Person m, Func<Person, Contact> contactExpression, Func<Contact, string> propertyExpression)
        {
            var contact = contactExpression.Invoke(m);
            if (contact == null)
            {
                // A missing contact gives an empty cell rather than an exception.
                return string.Empty;
            }

            // Whatever the selector returns is passed through unchanged, including a null property
            // value.
            return propertyExpression.Invoke(contact);
        }
    }
}

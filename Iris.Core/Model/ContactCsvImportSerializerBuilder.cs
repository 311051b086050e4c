/*
 * Turns each contact CSV row into serializers for Contact, Org, PhoneType and ContactPhone
 * records. Build returns twelve serializers in a fixed order: Contact, then Org, then a PhoneType
 * and ContactPhone pair for each of the columns "Phone 1" to "Phone 5". Each serializer takes a
 * key function, an optional condition, column mappings and reference mappings. The Name,
 * Organization and phone type values serve both as keys and as reference values.
 */
using System.Collections.Generic;
using Miroro.Common.Core.Infrastructure;

namespace Iris.Core.Model
{
    /// <summary>
    /// Builds a csv import serializer spec for the contacts class.
    /// </summary>
    public class ContactCsvImportSerializerBuilder : ICsvImportSerializerBuilder<Contact>
    {
        /// <summary>
        /// Builds the csv import specs for the contacts.
        /// </summary>
        /// <returns>The csv import specs for the contacts.</returns>
        public IEnumerable<CsvImportSerializer> Build()
        {
            var importSerializer = new List<CsvImportSerializer>();

            // Rows are only taken as contacts when Name is non-empty, so reading r["Name"]
            // directly is guarded by the condition. The optional columns default to null. OrgId
            // comes from the Organization column, which is also the key of the Org serializer
            // below.
            importSerializer.Add(new CsvImportSerializer<Contact>(r => r.Get("Name", string.Empty), r => !string.IsNullOrEmpty(r["Name"]), new[] {
                new CsvImportColumnMapping<Contact, string>(r => r["Name"], (m, v) => m.Name = v),
                new CsvImportColumnMapping<Contact, string>(r => r.Get("Title", (string)null), (m, v) => m.Title = v),
                new CsvImportColumnMapping<Contact, string>(r => r.Get("Affiliation", (string)null), (m, v) => m.Affiliation = v),
                new CsvImportColumnMapping<Contact, string>(r => r.Get("Email", (string)null), (m, v) => m.Email = v),
                new CsvImportColumnMapping<Contact, string>(r => r.Get("Notes", (string)null), (m, v) => m.Notes = v)
            }, new[] { new CsvImportReferenceMapping<Contact, Org>(r => r["Organization"], (m, v) => m.OrgId = v) }));

            // No condition is given, and a missing Organization column yields the key
            // string.Empty.
            importSerializer.Add(new CsvImportSerializer<Org>(r => r.Get("Organization", string.Empty), new[] {
                new CsvImportColumnMapping<Org, string>(r => r["Organization"], (m, v) => m.Name = v)
            }));

            // The bound is inclusive, so exactly five phone columns are handled.
            for (var phone = 1; phone <= 5; phone++)
            {
                importSerializer.Add(CreatePhoneTypeSerializer(phone));
                importSerializer.Add(CreateContactPhoneSerializer(phone));
            }

            return importSerializer;
        }

        private static CsvImportSerializer<PhoneType> CreatePhoneTypeSerializer(int phone)
        {
            var columnName = "Phone " + phone;
            // The phone type key and name both come from GetParentheticalSecond. A row is skipped
            // when that part is empty.
            var phoneType = new CsvImportSerializer<PhoneType>(r => r.GetParentheticalSecond(columnName, string.Empty),
                r => !string.IsNullOrEmpty(r.GetParentheticalSecond(columnName)),
                new[] { new CsvImportColumnMapping<PhoneType, string>(r => r.GetParentheticalSecond(columnName), (m, v) => m.Name = v) });
            return phoneType;
        }

        private static CsvImportSerializer<ContactPhone> CreateContactPhoneSerializer(int phone)
        {
            var columnName = "Phone " + phone;
            return new CsvImportSerializer<ContactPhone>(
                    r => r.Get("Name", string.Empty) + " " + r.GetParentheticalSecond(columnName, string.Empty),
                    r => !string.IsNullOrEmpty(r.GetParentheticalFirst(columnName)),
                    new[] { new CsvImportColumnMapping<ContactPhone, string>(r => r.GetParentheticalFirst(columnName), (m, v) => m.Phone = v) },
                    new CsvImportReferenceMapping[] {
                        new CsvImportReferenceMapping<ContactPhone, Contact>(r => r["Name"], (m, v) => m.ContactId = v),
                        new CsvImportReferenceMapping<ContactPhone, PhoneType>(r => r.GetParentheticalSecond(columnName), (m, v) => m.TypeId = v)
                    }
                );
        }
    }
}

/*
 * Builds the list of CSV import serializers that turn one spreadsheet row into a Person and the
 * records it points to: organization, status, up to three position qualifications, two locations,
 * and two contacts with up to five phones each. Each serializer is given a key lambda that builds
 * a string from the row, an optional lambda that returns false when the row lacks the needed
 * cells, column mappings that copy cells onto model properties, and reference mappings that read a
 * cell and assign an id property. A reference mapping and the serializer for its target type read
 * the same column text, such as "Organization" for Person, Location and Contact.
 */
using System;
using System.Collections.Generic;
using Miroro.Common.Core.Infrastructure;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Position;
using Tier = Belrelin.Core.Model.Tier;

namespace Iris.Core.Model
{
    public class PersonCsvImportSerializerBuilder : ICsvImportSerializerBuilder<Person>
    {
        /// <summary>
        /// Shared by the Person reference, the Org serializer, and the Org references on Location
        /// and Contact, so renaming it changes all of them together.
        /// </summary>
        private const string ColumnOrg = "Organization";

        private const string ColumnPersonName = "Person Name";

        private const string ColumnStatus = "Status";

        /// <summary>
        /// Fallback name used only by the AssetStatus column mapping. The AssetStatus key still
        /// falls back to an empty string.
        /// </summary>
        private const string DefaultStatus = "Available";

        /// <summary>
        /// Returns 39 serializers: Person, Org and AssetStatus, 4 for each of 3 positions, 2
        /// locations, and 11 for each of 2 contact roles.
        /// </summary>
        public IEnumerable<CsvImportSerializer> Build()
        {
            var serializers = new List<CsvImportSerializer>();
            // The second lambda returns false for rows whose "Person Name" cell is empty. Each
            // reference mapping names a target type that has its own serializer further down,
            // keyed on the same column.
            serializers.Add(new CsvImportSerializer<Person>(
                r => r.Get(ColumnPersonName, string.Empty),
                r => !string.IsNullOrEmpty(r[ColumnPersonName]),
                new CsvImportColumnMapping[]
                {
                    new CsvImportColumnMapping<Person, string>(r => r[ColumnPersonName], (m, v) => m.Name = v),
                    new CsvImportColumnMapping<Person, int?>(r => r.Get("Minimum Lead Time (hours)", (int?) null),
                        (m, v) => m.MinimumLeadTime = v),
                    new CsvImportColumnMapping<Person, int?>(r => r.Get("Maximum Deployment Time (days)", (int?) null),
                        (m, v) => m.MaximumDeploymentTime = v),
                },
                new CsvImportReferenceMapping[]
                {
                    new CsvImportReferenceMapping<Person, Org>(r => r[ColumnOrg], (m, v) => m.OrgId = v),
                    new CsvImportReferenceMapping<Person, AssetStatus>(r => r[ColumnStatus], (m, v) => m.StatusId = v),
                    new CsvImportReferenceMapping<Person, Contact>(r => r["Contact Name"], (m, v) => m.ContactId = v),
                    new CsvImportReferenceMapping<Person, Contact>(r => r["Supervisor Name"],
                        (m, v) => m.SupervisorId = v),
                    new CsvImportReferenceMapping<Person, Location>(r => r["Duty Station Name"],
                        (m, v) => m.HomeLocationId = v),
                    new CsvImportReferenceMapping<Person, Location>(r => r["Deployed Location Name"],
                        (m, v) => m.PresentLocationId = v)
                }));
            // Unlike the Person serializer, this one and the AssetStatus one are built without a
            // row filter lambda.
            serializers.Add(new CsvImportSerializer<Org>(
                r => r.Get(ColumnOrg, string.Empty),
                new[]
                {
                    new CsvImportColumnMapping<Org, string>(r => r[ColumnOrg], (m, v) => m.Name = v),
                }));
            // A blank Status cell gives an empty key, but the Name mapping falls back to
            // "Available" through Get's second argument.
            serializers.Add(new CsvImportSerializer<AssetStatus>(
                r => r.Get(ColumnStatus, string.Empty),
                new[]
                {
                    new CsvImportColumnMapping<AssetStatus, string>(r => r.Get(ColumnStatus, DefaultStatus),
                        (m, v) => m.Name = v),
                }));
            // Positions are numbered 1 to 3, so columns run from "Position Qualification 1 ..." to
            // "Position Qualification 3 ...".
            for (int i = 1; i <= 3; i++)
            {
                // Adds four serializers per call straight into the list rather than returning one.
                CreatePositionSerializer(serializers, i);
            }

            // The prefix produces columns such as "Duty Station Name", which the Person mapping to
            // HomeLocationId also reads.
            serializers.Add(CreateLocationSerializer("Duty Station"));
            // Produces columns such as "Deployed Location Name", which the Person mapping to
            // PresentLocationId reads.
            serializers.Add(CreateLocationSerializer("Deployed Location"));
            // Each role prefix matches the Person references "Contact Name" and "Supervisor Name".
            foreach (var contact in new[] { "Contact", "Supervisor" })
            {
                serializers.Add(CreateContactSerializer(contact));
                // Phone slots 1 to 5 give columns such as "Supervisor Phone 3".
                for (int j = 1; j <= 5; j++)
                {
                    // The PhoneType serializer is added before the ContactPhone one for the same
                    // slot, and ContactPhone references that type.
                    serializers.Add(CreatePhoneTypeSerializer(contact, j));
                    serializers.Add(CreateContactPhoneSerializer(contact, j));
                }
            }

            return serializers;
        }

        /// <summary>
        /// Adds Category, CoreCapability, DefinitionPosition and DefinitionType serializers for one
        /// position number. Each call has its own columnName local, so the lambdas for positions 1,
        /// 2 and 3 each read their own columns.
        /// </summary>
        private static void CreatePositionSerializer(List<CsvImportSerializer> serializers, int position)
        {
            string columnName = "Position Qualification " + position;
            // Gated on both the position being present and its own Category cell, so an empty
            // category gives no Category record even when the position has an ID.
            serializers.Add(new CsvImportSerializer<Category>(
                r => r.Get(columnName + " Category", string.Empty),
                r => ShouldSerializePosition(r, position) && !string.IsNullOrEmpty(r[columnName + " Category"]),
                new[]
                {
                    new CsvImportColumnMapping<Category, string>(r => r[columnName + " Category"],
                        (m, v) => m.Name = v),
                }));
            // Same two-part filter as Category, applied to the "Primary Core Capability" column.
            serializers.Add(new CsvImportSerializer<CoreCapability>(
                r => r.Get(columnName + " Primary Core Capability", string.Empty),
                r => ShouldSerializePosition(r, position) &&
                     !string.IsNullOrEmpty(r[columnName + " Primary Core Capability"]),
                new[]
                {
                    new CsvImportColumnMapping<CoreCapability, string>(r => r[columnName + " Primary Core Capability"],
                        (m, v) => m.Name = v),
                }));
            // Key joins ID and Name with a space. For example, ID "A1" and Name "Planner" give "A1
            // Planner". When both are empty, ShouldSerializePosition returns false.
            serializers.Add(new CsvImportSerializer<DefinitionPosition>(
                r => r.Get(columnName + " ID", string.Empty) + " " + r.Get(columnName + " Name", string.Empty),
                r => ShouldSerializePosition(r, position),
                new CsvImportColumnMapping[]
                {
                    new CsvImportColumnMapping<DefinitionPosition, string>(r => r[columnName + " ID"],
                        (m, v) => m.FemaId = v),
                    new CsvImportColumnMapping<DefinitionPosition, string>(r => r[columnName + " Name"],
                        (m, v) => m.Name = v),
                    new CsvImportColumnMapping<DefinitionPosition, Tier>(
                        r => (Tier) r.Get(columnName + " Tier", 2), (m, v) => m.Tier = v),
                },
                new CsvImportReferenceMapping[]
                {
                    new CsvImportReferenceMapping<DefinitionPosition, Category>(r => r[columnName + " Category"],
                        (m, v) => m.CategoryId = v),
                    new CsvImportReferenceMapping<DefinitionPosition, CoreCapability>(
                        r => r[columnName + " Primary Core Capability"],
                        (m, v) => m.CoreCapabilityPrimaryId = v),
                }));
            // DefinitionType is not referenced by the DefinitionPosition mappings above; it only
            // shares the position gate and needs its own Type cell.
            serializers.Add(new CsvImportSerializer<DefinitionType>(
                r => r.Get(columnName + " Type", string.Empty),
                r => ShouldSerializePosition(r, position) && !string.IsNullOrEmpty(r[columnName + " Type"]),
                new[]
                {
                    new CsvImportColumnMapping<DefinitionType, string>(r => r[columnName + " Type"],
                        (m, v) => m.Name = v),
                }));
        }

        /// <summary>
        /// A position counts as present when either its ID or its Name cell is non-empty. Category,
        /// Type or Tier alone do not qualify it.
        /// </summary>
        private static bool ShouldSerializePosition(CsvImportRow r, int position)
        {
            string columnName = "Position Qualification " + position;
            return !string.IsNullOrEmpty(r[columnName + " ID"]) ||
                   !string.IsNullOrEmpty(r[columnName + " Name"]);
        }

        /// <summary>
        /// Builds a Location serializer for one column prefix. Only the Name cell is required; the
        /// other cells fall back to null, so blank address fields map as null rather than an empty
        /// string.
        /// </summary>
        private static CsvImportSerializer<Location> CreateLocationSerializer(string type)
        {
            string indexColumnName = type + " Name";
            return new CsvImportSerializer<Location>(
                r => r.Get(indexColumnName, string.Empty), r => !string.IsNullOrEmpty(r[indexColumnName]),
                new CsvImportColumnMapping[]
                {
                    new CsvImportColumnMapping<Location, string>(r => r[indexColumnName], (m, v) => m.Name = v),
                    new CsvImportColumnMapping<Location, string>(r => r.Get(type + " Description", (string) null),
                        (m, v) => m.Description = v),
                    new CsvImportColumnMapping<Location, string>(r => r.Get(type + " Address", (string) null),
                        (m, v) => m.Address = v),
                    new CsvImportColumnMapping<Location, string>(r => r.Get(type + " City", (string) null),
                        (m, v) => m.City = v),
                    new CsvImportColumnMapping<Location, string>(r => r.Get(type + " County", (string) null),
                        (m, v) => m.County = v),
                    new CsvImportColumnMapping<Location, string>(
                        r => r.Get(type + " State/Province", (string) null), (m, v) => m.StateOrProvince = v),
                    new CsvImportColumnMapping<Location, string>(
                        r => r.Get(type + " Postal Code", (string) null), (m, v) => m.PostalCode = v),
                    new CsvImportColumnMapping<Location, string>(
                        r => r.Get(type + " Response Region", (string) null), (m, v) => m.ResponseRegion = v),
                    new CsvImportColumnMapping<Location, double?>(r => r.Get(type + " Latitude", (double?) null),
                        (m, v) => m.Latitude = v),
                    new CsvImportColumnMapping<Location, double?>(r => r.Get(type + " Longitude", (double?) null),
                        (m, v) => m.Longitude = v),
                    new CsvImportColumnMapping<Location, string>(
                        r => r.Get(type + " U.S. National Grid (USNG)", (string) null), (m, v) => m.NationalGrid = v),
                },
                new[] { new CsvImportReferenceMapping<Location, Org>(r => r[ColumnOrg], (m, v) => m.OrgId = v) });
        }

        /// <summary>
        /// Builds a Contact serializer for one role prefix, keyed and filtered on "&lt;role&gt;
        /// Name". Title, affiliation, e-mail and notes fall back to null.
        /// </summary>
        private static CsvImportSerializer<Contact> CreateContactSerializer(string contact)
        {
            return new CsvImportSerializer<Contact>(r => r.Get(contact + " Name", string.Empty),
                r => !string.IsNullOrEmpty(r[contact + " Name"]),
                new[]
                {
                    new CsvImportColumnMapping<Contact, string>(r => r[contact + " Name"], (m, v) => m.Name = v),
                    new CsvImportColumnMapping<Contact, string>(r => r.Get(contact + " Title", (string) null),
                        (m, v) => m.Title = v),
                    new CsvImportColumnMapping<Contact, string>(r => r.Get(contact + " Affiliation", (string) null),
                        (m, v) => m.Affiliation = v),
                    new CsvImportColumnMapping<Contact, string>(r => r.Get(contact + " E-mail", (string) null),
                        (m, v) => m.Email = v),
                    new CsvImportColumnMapping<Contact, string>(r => r.Get(contact + " Notes", (string) null),
                        (m, v) => m.Notes = v),
                },
                new[] { new CsvImportReferenceMapping<Contact, Org>(r => r[ColumnOrg], (m, v) => m.OrgId = v) });
        }

        /// <summary>
        /// Takes the second part of a phone cell, as returned by GetParentheticalSecond, as the
        /// PhoneType name. Cells whose second part is empty are filtered out.
        /// </summary>
        private static CsvImportSerializer<PhoneType> CreatePhoneTypeSerializer(string contact, int phone)
        {
            string columnName = contact + " Phone " + phone;
            return new CsvImportSerializer<PhoneType>(
                r => r.GetParentheticalSecond(columnName, string.Empty),
                r => !string.IsNullOrEmpty(r.GetParentheticalSecond(columnName)),
                new[]
                {
                    new CsvImportColumnMapping<PhoneType, string>(r => r.GetParentheticalSecond(columnName),
                        (m, v) => m.Name = v),
                });
        }

        /// <summary>
        /// Key is the contact name, a space, then the phone type. For example, Contact Name "Lee"
        /// with a phone cell whose second part is "Mobile" gives "Lee Mobile".
        /// </summary>
        private static CsvImportSerializer<ContactPhone> CreateContactPhoneSerializer(string contact, int phone)
        {
            string phoneColumnName = contact + " Phone " + phone;
            return new CsvImportSerializer<ContactPhone>(
                r => r.Get(contact + " Name", string.Empty) + " " + r.GetParentheticalSecond(phoneColumnName,
                    string.Empty),
                r => !string.IsNullOrEmpty(r.GetParentheticalFirst(phoneColumnName)),
                new[]
                {
                    new CsvImportColumnMapping<ContactPhone, string>(r => r.GetParentheticalFirst(phoneColumnName),
                        (m, v) => m.Phone = v),
                },
                new CsvImportReferenceMapping[]
                {
                    new CsvImportReferenceMapping<ContactPhone, Contact>(r => r[contact + " Name"],
                        (m, v) => m.ContactId = v),
                    new CsvImportReferenceMapping<ContactPhone, PhoneType>(
                        r => r.GetParentheticalSecond(phoneColumnName), (m, v) => m.TypeId = v),
                });
        }
    }
}

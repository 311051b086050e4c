/*
 * Assembles the list of CSV import serializers that turn each row of a resource spreadsheet into a
 * Resource and the records it points to: organization, status, typing definition with its
 * category, core capability, kind and type, home and present locations, owner, manufacturer,
 * model, contacts, contact groups, their phones and the links between them. Each serializer pairs
 * an index expression, an optional row filter, column mappings that copy cell values onto
 * properties, and reference mappings that fill id properties. Every reference mapping builds its
 * lookup key from the row in the same shape as the index expression of the serializer for the
 * referenced type, so the two must change together. Build is the only public entry; the private
 * helpers only create serializers for it or add them to its list.
 */
using System.Collections.Generic;
using Miroro.Common.Core.Infrastructure;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Resource;
using belrelinCategory = Belrelin.Core.Model.Category;
using belrelinCoreCapability = Belrelin.Core.Model.CoreCapability;
using belrelinDefinitionType = Belrelin.Core.Model.DefinitionType;

namespace Iris.Core.Model
{
    /// <summary>
    /// Holds no state beyond constants: Build creates a fresh list on each call and every helper is
    /// static, so one instance can be reused.
    /// </summary>
    public class ResourceCsvImportSerializerBuilder : ICsvImportSerializerBuilder<Resource>
    {
        #region Fields

        /// <summary>
        /// Headers read in more than one place; Organization keys the Org serializer and every
        /// reference to Org, and Resource Name keys Resource and both resource link records.
        /// </summary>
        const string ColumnOrg = "Organization";
        const string ColumnResourceName = "Resource Name";
        const string ColumnStatus = "Status";
        /// <summary>
        /// Fallback passed to Get for the AssetStatus name only.
        /// </summary>
        const string DefaultStatus = "Available";

        #endregion

        #region Methods

        /// <summary>
        /// Returns 265 serializers: 13 added directly here, 26 from AddContactSerializers and 226
        /// from AddContactGroupSerializers. The Resource serializer is first, and the rest follow
        /// in the order of the Add calls.
        /// </summary>
        public IEnumerable<CsvImportSerializer> Build()
        {
            var serializers = new List<CsvImportSerializer>();


            #region Resource

            // Rows with an empty Resource Name produce no Resource; name, alias and the two
            // nullable integer columns are copied, and nine reference mappings fill ids. The
            // definition key is ID, a space, then Name, the same shape DefinitionResource uses for
            // its index, so a row with ID 'A1' and Name 'Pump' looks up 'A1 Pump'.
            serializers.Add(new CsvImportSerializer<Resource>
            (
                getIndexValue: r => r.Get(ColumnResourceName, string.Empty),
                shouldSerialize: r => !string.IsNullOrEmpty(r[ColumnResourceName]),
                columnMappings: new CsvImportColumnMapping[]
                {
                    new CsvImportColumnMapping<Resource, string>
                    (
                        getRowValue: r => r[ColumnResourceName],
                        setPropertyValue: (m, v) => m.Name = v
                    ),
                    new CsvImportColumnMapping<Resource, string>
                    (
                        getRowValue: r => r.Get("Resource Alias"),
                        setPropertyValue: (m, v) => m.Alias = v
                    ),
                    new CsvImportColumnMapping<Resource, int?>
                    (
                        getRowValue: r => r.Get("Minimum Lead Time (hours)", default(int?)),
                        setPropertyValue: (m, v) => m.MinimumLeadTime = v
                    ),
                    new CsvImportColumnMapping<Resource, int?>
                    (
                        getRowValue: r => r.Get("Maximum Deployment Time (days)", default(int?)),
                        setPropertyValue: (m, v) => m.MaximumDeploymentTime = v
                    )
                },
                referenceMappings: new CsvImportReferenceMapping[]
                {
                    new CsvImportReferenceMapping<Resource, Org>
                    (
                        getIndexValue: r => r[ColumnOrg],
                        setReferenceId: (m, v) => m.OrgId = v
                    ),
                    new CsvImportReferenceMapping<Resource, AssetStatus>
                    (
                        getIndexValue: r => r[ColumnStatus],
                        setReferenceId: (m, v) => m.StatusId = v
                    ),
                    new CsvImportReferenceMapping<Resource, DefinitionResource>
                    (
                        getIndexValue: r => $"{r["Resource Typing Definition ID"]} {r["Resource Typing Definition Name"]}",
                        setReferenceId: (m, v) => m.DefinitionId = v
                    ),
                    new CsvImportReferenceMapping<Resource, belrelinDefinitionType>
                    (
                        getIndexValue: r => r["Resource Typing Definition Type"],
                        setReferenceId: (m, v) => m.TypeId = v
                    ),
                    new CsvImportReferenceMapping<Resource, Location>
                    (
                        getIndexValue: r => r["Home Location Name"],
                        setReferenceId: (m, v) => m.HomeLocationId = v
                    ),
                    new CsvImportReferenceMapping<Resource, Location>
                    (
                        getIndexValue: r => r["Present Location Name"],
                        setReferenceId: (m, v) => m.PresentLocationId = v
                    ),
                    new CsvImportReferenceMapping<Resource, Owner>
                    (
                        getIndexValue: r => r["Owner"],
                        setReferenceId: (m, v) => m.OwnerId = v
                    ),
                    new CsvImportReferenceMapping<Resource, Manufacturer>
                    (
                        getIndexValue: r => r["Manufacturer"],
                        setReferenceId: (m, v) => m.ManufacturerId = v
                    ),
                    new CsvImportReferenceMapping<Resource, ManufacturerModel>
                    (
                        getIndexValue: r => r["Model"],
                        setReferenceId: (m, v) => m.ModelId = v
                    )
                }
            ));

            #endregion


            #region Resource

            // Org gets no row filter argument; its name and index both come from the Organization
            // column, the key every Org reference mapping in this builder reads.
            serializers.Add(new CsvImportSerializer<Org>
            (
                getIndexValue: r => r.Get(ColumnOrg, string.Empty),
                columnMappings: new[]
                {
                    new CsvImportColumnMapping<Org, string>
                    (
                        getRowValue: r => r[ColumnOrg],
                        setPropertyValue: (m, v) => m.Name = v
                    )
                }
            ));

            // Like Org, no row filter argument is given. The index falls back to an empty string
            // while the name falls back to DefaultStatus, so for a row where both fallbacks apply
            // the record is indexed by an empty string but named Available.
            serializers.Add(new CsvImportSerializer<AssetStatus>
            (
                getIndexValue: r => r.Get(ColumnStatus, string.Empty),
                columnMappings: new[]
                {
                    new CsvImportColumnMapping<AssetStatus, string>
                    (
                        getRowValue: r => r.Get(ColumnStatus, DefaultStatus),
                        setPropertyValue: (m, v) => m.Name = v
                    )
                }
            ));

            // Category, core capability, kind and type are each created only when the row has a
            // typing definition ID or name and the matching definition column is non-empty; the
            // cell value is both index and name, and the referencing serializer reads the same
            // column.
            serializers.Add(new CsvImportSerializer<belrelinCategory>
            (
                getIndexValue: r => r.Get("Resource Typing Definition Category", string.Empty),
                shouldSerialize: r => ShouldSerializeDefinitionResource(r) && !string.IsNullOrEmpty(r["Resource Typing Definition Category"]),
                columnMappings: new[]
                {
                    new CsvImportColumnMapping<belrelinCategory, string>
                    (
                        getRowValue: r => r["Resource Typing Definition Category"],
                        setPropertyValue: (m, v) => m.Name = v
                    )
                }
            ));

            // Same pattern as Category, keyed on the primary core capability column that
            // DefinitionResource reads for CoreCapabilityPrimaryId.
            serializers.Add(new CsvImportSerializer<belrelinCoreCapability>
            (
                getIndexValue: r => r.Get("Resource Typing Definition Primary Core Capability", string.Empty),
                shouldSerialize: r => ShouldSerializeDefinitionResource(r) && !string.IsNullOrEmpty(r["Resource Typing Definition Primary Core Capability"]),
                columnMappings: new[]
                {
                    new CsvImportColumnMapping<belrelinCoreCapability, string>
                    (
                        getRowValue: r => r["Resource Typing Definition Primary Core Capability"],
                        setPropertyValue: (m, v) => m.Name = v
                    )
                }
            ));

            // Same pattern, keyed on the kind column that DefinitionResource reads for KindId.
            serializers.Add(new CsvImportSerializer<Kind>
            (
                getIndexValue: r => r.Get("Resource Typing Definition Kind", string.Empty),
                shouldSerialize: r => ShouldSerializeDefinitionResource(r) && !string.IsNullOrEmpty(r["Resource Typing Definition Kind"]),
                columnMappings: new[]
                {
                    new CsvImportColumnMapping<Kind, string>
                    (
                        getRowValue: r => r["Resource Typing Definition Kind"],
                        setPropertyValue: (m, v) => m.Name = v
                    )
                }
            ));

            // Index joins ID and Name with a space, matching the key the Resource serializer
            // builds; with only one present the key keeps the space, so an empty ID and Name
            // 'Pump' give ' Pump'. Tier is read with the fallback 2 and cast to Tier. The three
            // references reuse the columns that key Category, CoreCapability and Kind.
            serializers.Add(new CsvImportSerializer<DefinitionResource>
            (
                getIndexValue: r => r.Get("Resource Typing Definition ID", string.Empty) + " " + r.Get("Resource Typing Definition Name", string.Empty),
                shouldSerialize: r => ShouldSerializeDefinitionResource(r),
                columnMappings: new CsvImportColumnMapping[]
                {
                    new CsvImportColumnMapping<DefinitionResource, string>
                    (
                        getRowValue: r => r["Resource Typing Definition ID"],
                        setPropertyValue: (m, v) => m.FemaId = v
                    ),
                    new CsvImportColumnMapping<DefinitionResource, string>
                    (
                        getRowValue: r => r["Resource Typing Definition Name"],
                        setPropertyValue: (m, v) => m.Name = v
                    ),
                    new CsvImportColumnMapping<DefinitionResource, Tier>
                    (
                        getRowValue: r => (Tier)r.Get("Resource Typing Definition Tier", 2),
                        setPropertyValue: (m, v) => m.Tier = v
                    )
                },
                referenceMappings: new CsvImportReferenceMapping[]
                {
                    new CsvImportReferenceMapping<DefinitionResource, belrelinCategory>
                    (
                        getIndexValue: r => r["Resource Typing Definition Category"],
                        setReferenceId: (m, v) => m.CategoryId = v
                    ),
                    new CsvImportReferenceMapping<DefinitionResource, belrelinCoreCapability>
                    (
                        getIndexValue: r => r["Resource Typing Definition Primary Core Capability"],
                        setReferenceId: (m, v) => m.CoreCapabilityPrimaryId = v
                    ),
                    new CsvImportReferenceMapping<DefinitionResource, Kind>
                    (
                        getIndexValue: r => r["Resource Typing Definition Kind"],
                        setReferenceId: (m, v) => m.KindId = v
                    )
                }
            ));

            // DefinitionType is referenced by Resource through TypeId, not by DefinitionResource,
            // yet it still requires a row that passes ShouldSerializeDefinitionResource.
            serializers.Add(new CsvImportSerializer<belrelinDefinitionType>
            (
                getIndexValue: r => r.Get("Resource Typing Definition Type", string.Empty),
                shouldSerialize: r => ShouldSerializeDefinitionResource(r) && !string.IsNullOrEmpty(r["Resource Typing Definition Type"]),
                columnMappings: new[]
                {
                    new CsvImportColumnMapping<belrelinDefinitionType, string>
                    (
                        getRowValue: r => r["Resource Typing Definition Type"],
                        setPropertyValue: (m, v) => m.Name = v
                    )
                }
            ));

            // Two Location serializers from one helper, one keyed on Home Location Name and one on
            // Present Location Name, matching the HomeLocationId and PresentLocationId references
            // of Resource.
            serializers.Add(CreateLocationSerializer("Home"));
            serializers.Add(CreateLocationSerializer("Present"));

            // Owner is skipped for rows with an empty Owner cell, and its OrgId comes from the
            // Organization column of the same row.
            serializers.Add(new CsvImportSerializer<Owner>
            (
                getIndexValue: r => r.Get("Owner", string.Empty),
                shouldSerialize: r => !string.IsNullOrEmpty(r["Owner"]),
                columnMappings: new[]
                {
                    new CsvImportColumnMapping<Owner, string>
                    (
                        getRowValue: r => r["Owner"],
                        setPropertyValue: (m, v) => m.Name = v
                    )
                },
                referenceMappings: new[]
                {
                    new CsvImportReferenceMapping<Owner, Org>
                    (
                        getIndexValue: r => r[ColumnOrg],
                        setReferenceId: (m, v) => m.OrgId = v
                    )
                }
            ));

            // Same shape as Owner, keyed on the Manufacturer column that both Resource and
            // ManufacturerModel reference.
            serializers.Add(new CsvImportSerializer<Manufacturer>
            (
                getIndexValue: r => r.Get("Manufacturer", string.Empty),
                shouldSerialize: r => !string.IsNullOrEmpty(r["Manufacturer"]),
                columnMappings: new[]
                {
                    new CsvImportColumnMapping<Manufacturer, string>
                    (
                        getRowValue: r => r["Manufacturer"],
                        setPropertyValue: (m, v) => m.Name = v
                    )
                },
                referenceMappings: new[]
                {
                    new CsvImportReferenceMapping<Manufacturer, Org>
                    (
                        getIndexValue: r => r[ColumnOrg],
                        setReferenceId: (m, v) => m.OrgId = v
                    )
                }
            ));

            // Index is the Model cell alone, while the record points at its manufacturer through
            // the Manufacturer column; the filter requires both cells, so a model is created only
            // for rows where the Manufacturer filter also passes.
            serializers.Add(new CsvImportSerializer<ManufacturerModel>
            (
                getIndexValue: r => r.Get("Model", string.Empty),
                shouldSerialize: r => !string.IsNullOrEmpty(r["Manufacturer"]) && !string.IsNullOrEmpty(r["Model"]),
                columnMappings: new[]
                {
                    new CsvImportColumnMapping<ManufacturerModel, string>
                    (
                        getRowValue: r => r["Model"],
                        setPropertyValue: (m, v) => m.Name = v
                    )
                },
                referenceMappings: new[]
                {
                    new CsvImportReferenceMapping<ManufacturerModel, Manufacturer>
                    (
                        getIndexValue: r => r["Manufacturer"],
                        setReferenceId: (m, v) => m.ManufacturerId = v
                    )
                }
            ));


            // Contact and contact group serializers are added after every Org and Resource
            // serializer they reference.
            AddContactSerializers(serializers);

            AddContactGroupSerializers(serializers);


            #endregion


            return serializers;
        }

        /// <summary>
        /// Gates DefinitionResource and the category, core capability, kind and type serializers;
        /// true when either cell is non-empty, e.g. ID empty and Name 'Pump' gives true.
        /// </summary>
        private static bool ShouldSerializeDefinitionResource(CsvImportRow r)
        {
            // Don't serialize rows where both the ID and Name are NULL
            return !string.IsNullOrEmpty(r["Resource Typing Definition ID"]) || !string.IsNullOrEmpty(r["Resource Typing Definition Name"]);
        }

        /// <summary>
        /// Builds a Location serializer for a column prefix such as Home or Present: every column
        /// read is the prefix plus a fixed suffix, e.g. 'Present' reads 'Present Location City' and
        /// 'Present Location Latitude'. Rows with an empty name column are skipped; latitude and
        /// longitude are nullable doubles with a null fallback, the other fields are strings, and
        /// OrgId comes from the Organization column.
        /// </summary>
        private static CsvImportSerializer<Location> CreateLocationSerializer(string type)
        {
            // Captured by the lambdas below, so each returned serializer keeps its own prefix.
            string indexColumnName = type + " Location Name";

            return new CsvImportSerializer<Location>
            (
                getIndexValue: r => r.Get(indexColumnName, string.Empty),
                shouldSerialize: r => !string.IsNullOrEmpty(r[indexColumnName]),
                columnMappings: new CsvImportColumnMapping[]
                {
                    new CsvImportColumnMapping<Location, string>
                    (
                        getRowValue: r => r[indexColumnName],
                        setPropertyValue: (m, v) => m.Name = v
                    ),
                    new CsvImportColumnMapping<Location, string>
                    (
                        getRowValue: r => r.Get(type + " Location Description"),
                        setPropertyValue: (m, v) => m.Description = v
                    ),
                    new CsvImportColumnMapping<Location, string>
                    (
                        getRowValue: r => r.Get(type + " Location Address"),
                        setPropertyValue: (m, v) => m.Address = v
                    ),
                    new CsvImportColumnMapping<Location, string>
                    (
                        getRowValue: r => r.Get(type + " Location City"),
                        setPropertyValue: (m, v) => m.City = v
                    ),
                    new CsvImportColumnMapping<Location, string>
                    (
                        getRowValue: r => r.Get(type + " Location County"),
                        setPropertyValue: (m, v) => m.County = v
                    ),
                    new CsvImportColumnMapping<Location, string>
                    (
                        getRowValue: r => r.Get(type + " Location State/Province"),
                        setPropertyValue: (m, v) => m.StateOrProvince = v
                    ),
                    new CsvImportColumnMapping<Location, string>
                    (
                        getRowValue: r => r.Get(type + " Location Postal Code"),
                        setPropertyValue: (m, v) => m.PostalCode = v
                    ),
                    new CsvImportColumnMapping<Location, string>
                    (
                        getRowValue: r => r.Get(type + " Location Response Region"),
                        setPropertyValue: (m, v) => m.ResponseRegion = v
                    ),
                    new CsvImportColumnMapping<Location, double?>
                    (
                        getRowValue: r => r.Get(type + " Location Latitude", default(double?)),
                        setPropertyValue: (m, v) => m.Latitude = v
                    ),
                    new CsvImportColumnMapping<Location, double?>
                    (
                        getRowValue: r => r.Get(type + " Location Longitude", default(double?)),
                        setPropertyValue: (m, v) => m.Longitude = v
                    ),
                    new CsvImportColumnMapping<Location, string>
                    (
                        getRowValue: r => r.Get(type + " Location U.S. National Grid (USNG)"),
                        setPropertyValue: (m, v) => m.NationalGrid = v
                    )
                },
                referenceMappings: new[]
                {
                    new CsvImportReferenceMapping<Location, Org>
                    (
                        getIndexValue: r => r[ColumnOrg],
                        setReferenceId: (m, v) => m.OrgId = v
                    )
                }
            );
        }

        #endregion


        #region Contact

        /// <summary>
        /// Adds 26 serializers for the two resource contact columns: per contact a ContactType, a
        /// Contact and a ResourceContact link, then a PhoneType and a ContactPhone for each of five
        /// phone columns, so 2 × (3 + 5 × 2) = 26.
        /// </summary>
        private static void AddContactSerializers(List<CsvImportSerializer> serializers)
        {
            // Fixed bounds of two contacts with five phones each; a 'Contact 3' or 'Contact 1
            // Phone 6' column is not read by any serializer built here.
            for (int i = 1; i <= 2; i++)
            {
                string contactColumn = "Contact " + i;

                serializers.Add(CreateContactTypeSerializer(contactColumn));
                serializers.Add(CreateContactSerializer(contactColumn));
                serializers.Add(CreateResourceContactSerializer(contactColumn));

                for (int j = 1; j <= 5; j++)
                {
                    // Phone columns nest under the contact prefix, e.g. i = 2 and j = 3 give
                    // 'Contact 2 Phone 3'; the contact prefix is also passed on so each phone is
                    // keyed by and linked to the contact in the same row.
                    string phoneColumn = contactColumn + " Phone " + j;

                    serializers.Add(CreatePhoneTypeSerializer(phoneColumn));
                    serializers.Add(CreateContactPhoneSerializer(contactColumn, phoneColumn));
                }
            }
        }

        /// <summary>
        /// One column yields two values through the GetParenthetical helpers: the second is used
        /// here as the ContactType name and index, the first by the Contact or ContactGroup
        /// serializer for the same column. This helper is reused for both contact and contact group
        /// columns.
        /// </summary>
        private static CsvImportSerializer<ContactType> CreateContactTypeSerializer(string column)
        {
            return new CsvImportSerializer<ContactType>
            (
                getIndexValue: r => r.GetParentheticalSecond(column, string.Empty),
                shouldSerialize: r => !string.IsNullOrEmpty(r.GetParentheticalSecond(column)),
                columnMappings: new[]
                {
                    new CsvImportColumnMapping<ContactType, string>
                    (
                        getRowValue: r => r.GetParentheticalSecond(column),
                        setPropertyValue: (m, v) => m.Name = v
                    )
                }
            );
        }

        /// <summary>
        /// Contact is keyed and named by the first part of the column and skipped when that part is
        /// empty; title, affiliation, e-mail and notes come from sibling columns formed by
        /// appending a suffix, e.g. 'Contact 1 E-mail' or 'Contact Group 1 Contact 4 Notes'. OrgId
        /// comes from the Organization column.
        /// </summary>
        private static CsvImportSerializer<Contact> CreateContactSerializer(string column)
        {
            return new CsvImportSerializer<Contact>
            (
                getIndexValue: r => r.GetParentheticalFirst(column, string.Empty),
                shouldSerialize: r => !string.IsNullOrEmpty(r.GetParentheticalFirst(column)),
                columnMappings: new[]
                {
                    new CsvImportColumnMapping<Contact, string>
                    (
                        getRowValue: r => r.GetParentheticalFirst(column),
                        setPropertyValue: (m, v) => m.Name = v
                    ),
                    new CsvImportColumnMapping<Contact, string>
                    (
                        getRowValue: r => r.Get(column + " Title"),
                        setPropertyValue: (m, v) => m.Title = v
                    ),
                    new CsvImportColumnMapping<Contact, string>
                    (
                        getRowValue: r => r.Get(column + " Affiliation"),
                        setPropertyValue: (m, v) => m.Affiliation = v
                    ),
                    new CsvImportColumnMapping<Contact, string>
                    (
                        getRowValue: r => r.Get(column + " E-mail"),
                        setPropertyValue: (m, v) => m.Email = v
                    ),
                    new CsvImportColumnMapping<Contact, string>
                    (
                        getRowValue: r => r.Get(column + " Notes"),
                        setPropertyValue: (m, v) => m.Notes = v
                    )
                },
                referenceMappings: new[]
                {
                    new CsvImportReferenceMapping<Contact, Org>
                    (
                        getIndexValue: r => r[ColumnOrg],
                        setReferenceId: (m, v) => m.OrgId = v
                    )
                }
            );
        }

        /// <summary>
        /// Mirrors ContactType on a phone column: the second part is the type name and index, while
        /// the first part is left for ContactPhone to store as the phone value.
        /// </summary>
        private static CsvImportSerializer<PhoneType> CreatePhoneTypeSerializer(string column)
        {
            return new CsvImportSerializer<PhoneType>
            (
                getIndexValue: r => r.GetParentheticalSecond(column, string.Empty),
                shouldSerialize: r => !string.IsNullOrEmpty(r.GetParentheticalSecond(column)),
                columnMappings: new[]
                {
                    new CsvImportColumnMapping<PhoneType, string>
                    (
                        getRowValue: r => r.GetParentheticalSecond(column),
                        setPropertyValue: (m, v) => m.Name = v
                    )
                }
            );
        }

        /// <summary>
        /// Index joins the contact column's first part and the phone type with a space, e.g.
        /// 'Dispatch' with a 'Mobile' phone gives 'Dispatch Mobile'. The filter checks only the
        /// phone value, not the contact or type part. The contact reference uses the same
        /// first-part key CreateContactSerializer indexes on, and the type reference the same
        /// second-part key CreatePhoneTypeSerializer uses.
        /// </summary>
        private static CsvImportSerializer<ContactPhone> CreateContactPhoneSerializer(string contactColumn, string phoneColumn)
        {
            return new CsvImportSerializer<ContactPhone>
            (
                getIndexValue: r => r.GetParentheticalFirst(contactColumn, string.Empty) + " " + r.GetParentheticalSecond(phoneColumn, string.Empty),
                shouldSerialize: r => !string.IsNullOrEmpty(r.GetParentheticalFirst(phoneColumn)),
                columnMappings: new[]
                {
                    new CsvImportColumnMapping<ContactPhone, string>
                    (
                        getRowValue: r => r.GetParentheticalFirst(phoneColumn),
                        setPropertyValue: (m, v) => m.Phone = v
                    )
                },
                referenceMappings: new CsvImportReferenceMapping[]
                {
                    new CsvImportReferenceMapping<ContactPhone, Contact>
                    (
                        getIndexValue: r => r.GetParentheticalFirst(contactColumn),
                        setReferenceId: (m, v) => m.ContactId = v
                    ),
                    new CsvImportReferenceMapping<ContactPhone, PhoneType>
                    (
                        getIndexValue: r => r.GetParentheticalSecond(phoneColumn),
                        setReferenceId: (m, v) => m.TypeId = v
                    )
                }
            );
        }

        /// <summary>
        /// Link record with no column mappings, only ids: the resource by Resource Name, the
        /// contact by the column's first part and the contact type by its second. The filter and
        /// index use the whole contact cell, so the key is the resource name, a space, then that
        /// cell.
        /// </summary>
        private static CsvImportSerializer<ResourceContact> CreateResourceContactSerializer(string column)
        {
            return new CsvImportSerializer<ResourceContact>
            (
                getIndexValue: r => r.Get(ColumnResourceName, string.Empty) + " " + r.Get(column, string.Empty),
                shouldSerialize: r => !string.IsNullOrEmpty(r[column]),
                referenceMappings: new CsvImportReferenceMapping[]
                {
                    new CsvImportReferenceMapping<ResourceContact, Resource>
                    (
                        getIndexValue: r => r[ColumnResourceName],
                        setReferenceId: (m, v) => m.ResourceId = v
                    ),
                    new CsvImportReferenceMapping<ResourceContact, ContactType>
                    (
                        getIndexValue: r => r.GetParentheticalSecond(column),
                        setReferenceId: (m, v) => m.TypeId = v
                    ),
                    new CsvImportReferenceMapping<ResourceContact, Contact>
                    (
                        getIndexValue: r => r.GetParentheticalFirst(column),
                        setReferenceId: (m, v) => m.ContactId = v
                    )
                }
            );
        }

        #endregion


        #region Contact Group

        /// <summary>
        /// Adds 226 serializers: for each of two group columns a ContactType, a ContactGroup and a
        /// ResourceContactGroup link, then ten member contacts, each with five phone columns of
        /// PhoneType and ContactPhone; per group that is 3 + 10 × (1 + 5 × 2) = 113.
        /// </summary>
        private static void AddContactGroupSerializers(List<CsvImportSerializer> serializers)
        {
            // Fixed bounds of two groups, ten contacts per group and five phones per contact;
            // columns beyond these counts are not read by any serializer built here.
            for (int i = 1; i <= 2; i++)
            {
                string contactGroupColumn = "Contact Group " + i;

                serializers.Add(CreateContactTypeSerializer(contactGroupColumn));
                serializers.Add(CreateContactGroupSerializer(contactGroupColumn));
                serializers.Add(CreateResourceContactGroupSerializer(contactGroupColumn));

                for (int j = 1; j <= 10; j++)
                {
                    // Member columns nest under the group prefix, e.g. 'Contact Group 1 Contact
                    // 10', and use the same Contact and phone helpers as resource contacts, which
                    // read further suffixed columns such as 'Contact Group 1 Contact 10 Phone 5'.
                    string contactColumn = contactGroupColumn + " Contact " + j;

                    serializers.Add(CreateContactSerializer(contactColumn));

                    for (int k = 1; k <= 5; k++)
                    {
                        string phoneColumn = contactColumn + " Phone " + k;

                        serializers.Add(CreatePhoneTypeSerializer(phoneColumn));
                        serializers.Add(CreateContactPhoneSerializer(contactColumn, phoneColumn));
                    }
                }
            }
        }

        /// <summary>
        /// Group is keyed and named by the column's first part and skipped when it is empty; the
        /// second part of the same column feeds the ContactType created in the same loop. OrgId
        /// comes from the Organization column.
        /// </summary>
        private static CsvImportSerializer<ContactGroup> CreateContactGroupSerializer(string column)
        {
            return new CsvImportSerializer<ContactGroup>
            (
                getIndexValue: r => r.GetParentheticalFirst(column, string.Empty),
                shouldSerialize: r => !string.IsNullOrEmpty(r.GetParentheticalFirst(column)),
                columnMappings: new[]
                {
                    new CsvImportColumnMapping<ContactGroup, string>
                    (
                        getRowValue: r => r.GetParentheticalFirst(column),
                        setPropertyValue: (m, v) => m.Name = v
                    )
                },
                referenceMappings: new[]
                {
                    new CsvImportReferenceMapping<ContactGroup, Org>
                    (
                        getIndexValue: r => r[ColumnOrg],
                        setReferenceId: (m, v) => m.OrgId = v
                    )
                }
            );
        }

        /// <summary>
        /// Same shape as ResourceContact: it links the resource by Resource Name to the group by
        /// the column's first part and to its contact type by the second, and its index is the
        /// resource name, a space and the whole group cell.
        /// </summary>
        private static CsvImportSerializer<ResourceContactGroup> CreateResourceContactGroupSerializer(string column)
        {
            return new CsvImportSerializer<ResourceContactGroup>
            (
                getIndexValue: r => r.Get(ColumnResourceName, string.Empty) + " " + r.Get(column, string.Empty),
                shouldSerialize: r => !string.IsNullOrEmpty(r[column]),
                referenceMappings: new CsvImportReferenceMapping[]
                {
                    new CsvImportReferenceMapping<ResourceContactGroup, Resource>
                    (
                        getIndexValue: r => r[ColumnResourceName],
                        setReferenceId: (m, v) => m.ResourceId = v
                    ),
                    new CsvImportReferenceMapping<ResourceContactGroup, ContactType>
                    (
                        getIndexValue: r => r.GetParentheticalSecond(column),
                        setReferenceId: (m, v) => m.TypeId = v
                    ),
                    new CsvImportReferenceMapping<ResourceContactGroup, ContactGroup>
                    (
                        getIndexValue: r => r.GetParentheticalFirst(column),
                        setReferenceId: (m, v) => m.GroupId = v
                    )
                }
            );
        }

        #endregion
    }
}

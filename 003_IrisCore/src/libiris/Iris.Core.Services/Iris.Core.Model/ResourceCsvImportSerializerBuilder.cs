using System.Collections.Generic;
using Miroro.Common.Core.Infrastructure;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Resource;
using Belrelin.Core.Model.Manager.Data;
using belrelinCategory = Belrelin.Core.Model.Category;
using belrelinCoreCapability = Belrelin.Core.Model.CoreCapability;
using belrelinDefinitionType = Belrelin.Core.Model.DefinitionType;

namespace Iris.Core.Model
{
    public class ResourceCsvImportSerializerBuilder : ICsvImportSerializerBuilder<Resource>
    {
        #region Fields

        const string ColumnOrg = "Organization";
        const string ColumnResourceName = "Resource Name";
        const string ColumnStatus = "Status";
        const string DefaultStatus = "Available";

        #endregion

        #region Methods

        public IEnumerable<CsvImportSerializer> Build()
        {
            var serializers = new List<CsvImportSerializer>();


            #region Resource

            serializers.Add(new CsvImportSerializer<Resource>
            (
                indexPrimary: r => r.Get<string>(ColumnResourceName, string.Empty),
                indexPredicate: r => !string.IsNullOrEmpty(r[ColumnResourceName]),
                columns: new CsvImportColumnMapping[]
                {
                    new CsvImportColumnMapping<Resource, string>
                    (
                        source: r => r[ColumnResourceName],
                        destination: (m, v) => m.Name = v
                    ),
                    new CsvImportColumnMapping<Resource, string>
                    (
                        source: r => r.Get<string>("Resource Alias"),
                        destination: (m, v) => m.Alias = v
                    ),
                    new CsvImportColumnMapping<Resource, int?>
                    (
                        source: r => r.Get<int?>("Minimum Lead Time (hours)"),
                        destination: (m, v) => m.MinimumLeadTime = v
                    ),
                    new CsvImportColumnMapping<Resource, int?>
                    (
                        source: r => r.Get<int?>("Maximum Deployment Time (days)"),
                        destination: (m, v) => m.MaximumDeploymentTime = v
                    )
                },
                references: new CsvImportReferenceMapping[]
                {
                    new CsvImportReferenceMapping<Resource, Org>
                    (
                        source: r => r[ColumnOrg],
                        destination: (m, v) => m.OrgId = v
                    ),
                    new CsvImportReferenceMapping<Resource, AssetStatus>
                    (
                        source: r => r[ColumnStatus],
                        destination: (m, v) => m.StatusId = v
                    ),
                    new CsvImportReferenceMapping<Resource, DefinitionResource>
                    (
                        source: r => $"{r["Resource Typing Definition ID"]} {r["Resource Typing Definition Name"]}",
                        destination: (m, v) => m.DefinitionId = v
                    ),
                    new CsvImportReferenceMapping<Resource, belrelinDefinitionType>
                    (
                        source: r => r["Resource Typing Definition Type"],
                        destination: (m, v) => m.TypeId = v
                    ),
                    new CsvImportReferenceMapping<Resource, Location>
                    (
                        source: r => r["Home Location Name"],
                        destination: (m, v) => m.HomeLocationId = v
                    ),
                    new CsvImportReferenceMapping<Resource, Location>
                    (
                        source: r => r["Present Location Name"],
                        destination: (m, v) => m.PresentLocationId = v
                    ),
                    new CsvImportReferenceMapping<Resource, Owner>
                    (
                        source: r => r["Owner"],
                        destination: (m, v) => m.OwnerId = v
                    ),
                    new CsvImportReferenceMapping<Resource, Manufacturer>
                    (
                        source: r => r["Manufacturer"],
                        destination: (m, v) => m.ManufacturerId = v
                    ),
                    new CsvImportReferenceMapping<Resource, ManufacturerModel>
                    (
                        source: r => r["Model"],
                        destination: (m, v) => m.ModelId = v
                    )
                }
            ));

            #endregion


            #region Resource

            serializers.Add(new CsvImportSerializer<Org>
            (
                indexPrimary: r => r.Get<string>(ColumnOrg, string.Empty),
                columns: new[]
                {
                    new CsvImportColumnMapping<Org, string>
                    (
                        source: r => r[ColumnOrg],
                        destination: (m, v) => m.Name = v
                    )
                }
            ));

            serializers.Add(new CsvImportSerializer<AssetStatus>
            (
                indexPrimary: r => r.Get<string>(ColumnStatus, string.Empty),
                columns: new[]
                {
                    new CsvImportColumnMapping<AssetStatus, string>
                    (
                        source: r => r.Get<string>(ColumnStatus, DefaultStatus),
                        destination: (m, v) => m.Name = v
                    )
                }
            ));

            serializers.Add(new CsvImportSerializer<belrelinCategory>
            (
                indexPrimary: r => r.Get<string>("Resource Typing Definition Category", string.Empty),
                indexPredicate: r => ShouldSerializeDefinitionResource(r) && !string.IsNullOrEmpty(r["Resource Typing Definition Category"]),
                columns: new[]
                {
                    new CsvImportColumnMapping<belrelinCategory, string>
                    (
                        source: r => r["Resource Typing Definition Category"],
                        destination: (m, v) => m.Name = v
                    )
                }
            ));

            serializers.Add(new CsvImportSerializer<belrelinCoreCapability>
            (
                indexPrimary: r => r.Get<string>("Resource Typing Definition Primary Core Capability", string.Empty),
                indexPredicate: r => ShouldSerializeDefinitionResource(r) && !string.IsNullOrEmpty(r["Resource Typing Definition Primary Core Capability"]),
                columns: new[]
                {
                    new CsvImportColumnMapping<belrelinCoreCapability, string>
                    (
                        source: r => r["Resource Typing Definition Primary Core Capability"],
                        destination: (m, v) => m.Name = v
                    )
                }
            ));

            serializers.Add(new CsvImportSerializer<Kind>
            (
                indexPrimary: r => r.Get<string>("Resource Typing Definition Kind", string.Empty),
                indexPredicate: r => ShouldSerializeDefinitionResource(r) && !string.IsNullOrEmpty(r["Resource Typing Definition Kind"]),
                columns: new[]
                {
                    new CsvImportColumnMapping<Kind, string>
                    (
                        source: r => r["Resource Typing Definition Kind"],
                        destination: (m, v) => m.Name = v
                    )
                }
            ));

            serializers.Add(new CsvImportSerializer<DefinitionResource>
            (
                indexPrimary: r => r.Get<string>("Resource Typing Definition ID", string.Empty) + " " + r.Get<string>("Resource Typing Definition Name", string.Empty),
                indexPredicate: r => ShouldSerializeDefinitionResource(r),
                columns: new CsvImportColumnMapping[]
                {
                    new CsvImportColumnMapping<DefinitionResource, string>
                    (
                        source: r => r["Resource Typing Definition ID"],
                        destination: (m, v) => m.FemaId = v
                    ),
                    new CsvImportColumnMapping<DefinitionResource, string>
                    (
                        source: r => r["Resource Typing Definition Name"],
                        destination: (m, v) => m.Name = v
                    ),
                    new CsvImportColumnMapping<DefinitionResource, Tier>
                    (
                        source: r => (Tier)r.Get<int>("Resource Typing Definition Tier", 2),
                        destination: (m, v) => m.Tier = v
                    )
                },
                references: new CsvImportReferenceMapping[]
                {
                    new CsvImportReferenceMapping<DefinitionResource, belrelinCategory>
                    (
                        source: r => r["Resource Typing Definition Category"],
                        destination: (m, v) => m.CategoryId = v
                    ),
                    new CsvImportReferenceMapping<DefinitionResource, belrelinCoreCapability>
                    (
                        source: r => r["Resource Typing Definition Primary Core Capability"],
                        destination: (m, v) => m.CoreCapabilityPrimaryId = v
                    ),
                    new CsvImportReferenceMapping<DefinitionResource, Kind>
                    (
                        source: r => r["Resource Typing Definition Kind"],
                        destination: (m, v) => m.KindId = v
                    )
                }
            ));

            serializers.Add(new CsvImportSerializer<belrelinDefinitionType>
            (
                indexPrimary: r => r.Get<string>("Resource Typing Definition Type", string.Empty),
                indexPredicate: r => ShouldSerializeDefinitionResource(r) && !string.IsNullOrEmpty(r["Resource Typing Definition Type"]),
                columns: new[]
                {
                    new CsvImportColumnMapping<belrelinDefinitionType, string>
                    (
                        source: r => r["Resource Typing Definition Type"],
                        destination: (m, v) => m.Name = v
                    )
                }
            ));

            serializers.Add(CreateLocationSerializer("Home"));
            serializers.Add(CreateLocationSerializer("Present"));

            serializers.Add(new CsvImportSerializer<Owner>
            (
                indexPrimary: r => r.Get<string>("Owner", string.Empty),
                indexPredicate: r => !string.IsNullOrEmpty(r["Owner"]),
                columns: new[]
                {
                    new CsvImportColumnMapping<Owner, string>
                    (
                        source: r => r["Owner"],
                        destination: (m, v) => m.Name = v
                    )
                },
                references: new[]
                {
                    new CsvImportReferenceMapping<Owner, Org>
                    (
                        source: r => r[ColumnOrg],
                        destination: (m, v) => m.OrgId = v
                    )
                }
            ));

            serializers.Add(new CsvImportSerializer<Manufacturer>
            (
                indexPrimary: r => r.Get<string>("Manufacturer", string.Empty),
                indexPredicate: r => !string.IsNullOrEmpty(r["Manufacturer"]),
                columns: new[]
                {
                    new CsvImportColumnMapping<Manufacturer, string>
                    (
                        source: r => r["Manufacturer"],
                        destination: (m, v) => m.Name = v
                    )
                },
                references: new[]
                {
                    new CsvImportReferenceMapping<Manufacturer, Org>
                    (
                        source: r => r[ColumnOrg],
                        destination: (m, v) => m.OrgId = v
                    )
                }
            ));

            serializers.Add(new CsvImportSerializer<ManufacturerModel>
            (
                indexPrimary: r => r.Get<string>("Model", string.Empty),
                indexPredicate: r => !string.IsNullOrEmpty(r["Manufacturer"]) && !string.IsNullOrEmpty(r["Model"]),
                columns: new[]
                {
                    new CsvImportColumnMapping<ManufacturerModel, string>
                    (
                        source: r => r["Model"],
                        destination: (m, v) => m.Name = v
                    )
                },
                references: new[]
                {
                    new CsvImportReferenceMapping<ManufacturerModel, Manufacturer>
                    (
                        source: r => r["Manufacturer"],
                        destination: (m, v) => m.ManufacturerId = v
                    )
                }
            ));


            AddContactSerializers(serializers);

            AddContactGroupSerializers(serializers);


            #endregion


            return serializers;
        }

        private static bool ShouldSerializeDefinitionResource(CsvImportRow r)
        {
            // Don't serialize rows where both the ID and Name are NULL
            return !string.IsNullOrEmpty(r["Resource Typing Definition ID"]) || !string.IsNullOrEmpty(r["Resource Typing Definition Name"]);
        }

        private static CsvImportSerializer<Location> CreateLocationSerializer(string type)
        {
            string indexColumnName = type + " Location Name";

            return new CsvImportSerializer<Location>
            (
                indexPrimary: r => r.Get<string>(indexColumnName, string.Empty),
                indexPredicate: r => !string.IsNullOrEmpty(r[indexColumnName]),
                columns: new CsvImportColumnMapping[]
                {
                    new CsvImportColumnMapping<Location, string>
                    (
                        source: r => r[indexColumnName],
                        destination: (m, v) => m.Name = v
                    ),
                    new CsvImportColumnMapping<Location, string>
                    (
                        source: r => r.Get<string>(type + " Location Description"),
                        destination: (m, v) => m.Description = v
                    ),
                    new CsvImportColumnMapping<Location, string>
                    (
                        source: r => r.Get<string>(type + " Location Address"),
                        destination: (m, v) => m.Address = v
                    ),
                    new CsvImportColumnMapping<Location, string>
                    (
                        source: r => r.Get<string>(type + " Location City"),
                        destination: (m, v) => m.City = v
                    ),
                    new CsvImportColumnMapping<Location, string>
                    (
                        source: r => r.Get<string>(type + " Location County"),
                        destination: (m, v) => m.County = v
                    ),
                    new CsvImportColumnMapping<Location, string>
                    (
                        source: r => r.Get<string>(type + " Location State/Province"),
                        destination: (m, v) => m.StateOrProvince = v
                    ),
                    new CsvImportColumnMapping<Location, string>
                    (
                        source: r => r.Get<string>(type + " Location Postal Code"),
                        destination: (m, v) => m.PostalCode = v
                    ),
                    new CsvImportColumnMapping<Location, string>
                    (
                        source: r => r.Get<string>(type + " Location Response Region"),
                        destination: (m, v) => m.ResponseRegion = v
                    ),
                    new CsvImportColumnMapping<Location, double?>
                    (
                        source: r => r.Get<double?>(type + " Location Latitude"),
                        destination: (m, v) => m.Latitude = v
                    ),
                    new CsvImportColumnMapping<Location, double?>
                    (
                        source: r => r.Get<double?>(type + " Location Longitude"),
                        destination: (m, v) => m.Longitude = v
                    ),
                    new CsvImportColumnMapping<Location, string>
                    (
                        source: r => r.Get<string>(type + " Location U.S. National Grid (USNG)"),
                        destination: (m, v) => m.NationalGrid = v
                    )
                },
                references: new[]
                {
                    new CsvImportReferenceMapping<Location, Org>
                    (
                        source: r => r[ColumnOrg],
                        destination: (m, v) => m.OrgId = v
                    )
                }
            );
        }

        #endregion


        #region Contact

        private static void AddContactSerializers(List<CsvImportSerializer> serializers)
        {
            for (int i = 1; i <= 2; i++)
            {
                string contactColumn = "Contact " + i;

                serializers.Add(CreateContactTypeSerializer(contactColumn));
                serializers.Add(CreateContactSerializer(contactColumn));
                serializers.Add(CreateResourceContactSerializer(contactColumn));

                for (int j = 1; j <= 5; j++)
                {
                    string phoneColumn = contactColumn + " Phone " + j;

                    serializers.Add(CreatePhoneTypeSerializer(phoneColumn));
                    serializers.Add(CreateContactPhoneSerializer(contactColumn, phoneColumn));
                }
            }
        }

        private static CsvImportSerializer<ContactType> CreateContactTypeSerializer(string column)
        {
            return new CsvImportSerializer<ContactType>
            (
                indexPrimary: r => r.GetParentheticalSecond(column, string.Empty),
                indexPredicate: r => !string.IsNullOrEmpty(r.GetParentheticalSecond(column)),
                columns: new[]
                {
                    new CsvImportColumnMapping<ContactType, string>
                    (
                        source: r => r.GetParentheticalSecond(column),
                        destination: (m, v) => m.Name = v
                    )
                }
            );
        }

        private static CsvImportSerializer<Contact> CreateContactSerializer(string column)
        {
            return new CsvImportSerializer<Contact>
            (
                indexPrimary: r => r.GetParentheticalFirst(column, string.Empty),
                indexPredicate: r => !string.IsNullOrEmpty(r.GetParentheticalFirst(column)),
                columns: new[]
                {
                    new CsvImportColumnMapping<Contact, string>
                    (
                        source: r => r.GetParentheticalFirst(column),
                        destination: (m, v) => m.Name = v
                    ),
                    new CsvImportColumnMapping<Contact, string>
                    (
                        source: r => r.Get<string>(column + " Title"),
                        destination: (m, v) => m.Title = v
                    ),
                    new CsvImportColumnMapping<Contact, string>
                    (
                        source: r => r.Get<string>(column + " Affiliation"),
                        destination: (m, v) => m.Affiliation = v
                    ),
                    new CsvImportColumnMapping<Contact, string>
                    (
                        source: r => r.Get<string>(column + " E-mail"),
                        destination: (m, v) => m.Email = v
                    ),
                    new CsvImportColumnMapping<Contact, string>
                    (
                        source: r => r.Get<string>(column + " Notes"),
                        destination: (m, v) => m.Notes = v
                    )
                },
                references: new[]
                {
                    new CsvImportReferenceMapping<Contact, Org>
                    (
                        source: r => r[ColumnOrg],
                        destination: (m, v) => m.OrgId = v
                    )
                }
            );
        }

        private static CsvImportSerializer<PhoneType> CreatePhoneTypeSerializer(string column)
        {
            return new CsvImportSerializer<PhoneType>
            (
                indexPrimary: r => r.GetParentheticalSecond(column, string.Empty),
                indexPredicate: r => !string.IsNullOrEmpty(r.GetParentheticalSecond(column)),
                columns: new[]
                {
                    new CsvImportColumnMapping<PhoneType, string>
                    (
                        source: r => r.GetParentheticalSecond(column),
                        destination: (m, v) => m.Name = v
                    )
                }
            );
        }

        private static CsvImportSerializer<ContactPhone> CreateContactPhoneSerializer(string contactColumn, string phoneColumn)
        {
            return new CsvImportSerializer<ContactPhone>
            (
                indexPrimary: r => r.GetParentheticalFirst(contactColumn, string.Empty) + " " + r.GetParentheticalSecond(phoneColumn, string.Empty),
                indexPredicate: r => !string.IsNullOrEmpty(r.GetParentheticalFirst(phoneColumn)),
                columns: new[]
                {
                    new CsvImportColumnMapping<ContactPhone, string>
                    (
                        source: r => r.GetParentheticalFirst(phoneColumn),
                        destination: (m, v) => m.Phone = v
                    )
                },
                references: new CsvImportReferenceMapping[]
                {
                    new CsvImportReferenceMapping<ContactPhone, Contact>
                    (
                        source: r => r.GetParentheticalFirst(contactColumn),
                        destination: (m, v) => m.ContactId = v
                    ),
                    new CsvImportReferenceMapping<ContactPhone, PhoneType>
                    (
                        source: r => r.GetParentheticalSecond(phoneColumn),
                        destination: (m, v) => m.TypeId = v
                    )
                }
            );
        }

        private static CsvImportSerializer<ResourceContact> CreateResourceContactSerializer(string column)
        {
            return new CsvImportSerializer<ResourceContact>
            (
                indexPrimary: r => r.Get<string>(ColumnResourceName, string.Empty) + " " + r.Get<string>(column, string.Empty),
                indexPredicate: r => !string.IsNullOrEmpty(r[column]),
                references: new CsvImportReferenceMapping[]
                {
                    new CsvImportReferenceMapping<ResourceContact, Resource>
                    (
                        source: r => r[ColumnResourceName],
                        destination: (m, v) => m.ResourceId = v
                    ),
                    new CsvImportReferenceMapping<ResourceContact, ContactType>
                    (
                        source: r => r.GetParentheticalSecond(column),
                        destination: (m, v) => m.TypeId = v
                    ),
                    new CsvImportReferenceMapping<ResourceContact, Contact>
                    (
                        source: r => r.GetParentheticalFirst(column),
                        destination: (m, v) => m.ContactId = v
                    )
                }
            );
        }

        #endregion


        #region Contact Group

        private static void AddContactGroupSerializers(List<CsvImportSerializer> serializers)
        {
            for (int i = 1; i <= 2; i++)
            {
                string contactGroupColumn = "Contact Group " + i;

                serializers.Add(CreateContactTypeSerializer(contactGroupColumn));
                serializers.Add(CreateContactGroupSerializer(contactGroupColumn));
                serializers.Add(CreateResourceContactGroupSerializer(contactGroupColumn));

                for (int j = 1; j <= 10; j++)
                {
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

        private static CsvImportSerializer<ContactGroup> CreateContactGroupSerializer(string column)
        {
            return new CsvImportSerializer<ContactGroup>
            (
                indexPrimary: r => r.GetParentheticalFirst(column, string.Empty),
                indexPredicate: r => !string.IsNullOrEmpty(r.GetParentheticalFirst(column)),
                columns: new[]
                {
                    new CsvImportColumnMapping<ContactGroup, string>
                    (
                        source: r => r.GetParentheticalFirst(column),
                        destination: (m, v) => m.Name = v
                    )
                },
                references: new[]
                {
                    new CsvImportReferenceMapping<ContactGroup, Org>
                    (
                        source: r => r[ColumnOrg],
                        destination: (m, v) => m.OrgId = v
                    )
                }
            );
        }

        private static CsvImportSerializer<ResourceContactGroup> CreateResourceContactGroupSerializer(string column)
        {
            return new CsvImportSerializer<ResourceContactGroup>
            (
                indexPrimary: r => r.Get<string>(ColumnResourceName, string.Empty) + " " + r.Get<string>(column, string.Empty),
                indexPredicate: r => !string.IsNullOrEmpty(r[column]),
                references: new CsvImportReferenceMapping[]
                {
                    new CsvImportReferenceMapping<ResourceContactGroup, Resource>
                    (
                        source: r => r[ColumnResourceName],
                        destination: (m, v) => m.ResourceId = v
                    ),
                    new CsvImportReferenceMapping<ResourceContactGroup, ContactType>
                    (
                        source: r => r.GetParentheticalSecond(column),
                        destination: (m, v) => m.TypeId = v
                    ),
                    new CsvImportReferenceMapping<ResourceContactGroup, ContactGroup>
                    (
                        source: r => r.GetParentheticalFirst(column),
                        destination: (m, v) => m.GroupId = v
                    )
                }
            );
        }

        #endregion
    }
}

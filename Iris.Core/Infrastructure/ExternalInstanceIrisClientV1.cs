/*
 * Adapts one remote instance's version-one web service to the instance client contract declared by
 * the base class. Each public call makes one request through a single `WebServiceClient`, then
 * maps the returned proxy objects into the local Hub and Core model types through the overloaded
 * `ConvertProxyModel` methods. The base class supplies `_instance`, `_apiUser`, the org id
 * translation helpers and the text type lookup. The client is built in the constructor from those
 * base fields and released by `Dispose`. Person searches and lookups return no data here: an empty
 * sequence and null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Iris.Core.IrisWebServiceV1;
using Iris.Core.Model;
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Utility;

namespace Iris.Core.Infrastructure
{
    /// <summary>
    /// One client per remote instance. It is configured from the instance record and API user that
    /// are handed to the base constructor.
    /// </summary>
    internal class ExternalInstanceIrisClientV1 : ExternalInstanceIrisClientBase
    {
        /// <summary>
        /// Created once in the constructor and used by every remote call. It lives until `Dispose`,
        /// so calls made after disposal reach a disposed client.
        /// </summary>
        private readonly WebServiceClient _client;

        /// <summary>
        /// In C# the base constructor runs before this body. `_instance` and `_apiUser` are
        /// therefore already set when `GetWebServiceClient` reads them.
        /// </summary>
        public ExternalInstanceIrisClientV1(Iris.Hub.Core.Model.Instance instance, InstanceApiUser apiUser, IEnumerable<InstanceOrg> instanceOrgs) : base(instance, apiUser, instanceOrgs)
        {
            _client = GetWebServiceClient();
        }

        /// <summary>
        /// Probes the remote instance by requesting its instance record. Returns true if the call
        /// completes. A failure returns false, or is rethrown when `throwException` is true.
        /// </summary>
        public override bool Check(bool throwException = false)
		{
            try
            {
                // The result is discarded. Only whether the call throws matters for the probe.
                _client.GetInstance();
                return true;
            }
            catch (Exception)
            {
                // A bare `throw` rethrows the original exception with its stack trace intact.
                // Every exception type is caught, so the false result covers transport,
                // authentication and service faults alike.
                if (throwException)
                    throw;
                else
                    return false;
            }
        }

        /// <summary>
        /// Fetches the remote instance description and maps it to the Hub model. The mapping copies
        /// identity, version, contact and organization fields.
        /// </summary>
        public override Iris.Hub.Core.Model.Instance GetInstance()
        {
            var proxyModel = _client.GetInstance();
            return ConvertProxyModel(proxyModel);
        }

        /// <summary>
        /// Lists the orgs the remote instance exposes. Each is mapped to an `InstanceOrg` whose
        /// `Id` is translated to the internal id.
        /// </summary>
        public override IEnumerable<InstanceOrg> GetInstanceOrgs()
        {
            var proxyModels = _client.GetOrgs();
            // `Select` is deferred, so the conversion runs on each enumeration of the result
            // rather than here.
            return proxyModels.Select(m => ConvertProxyModel(m));
        }

        /// <summary>
        /// Runs a paged resource search on the remote instance and writes the server's paging
        /// figures back into `orderedOffset`. Every query filter is passed positionally, so the
        /// argument order must match the proxy method's parameter order exactly.
        /// </summary>
        public override IEnumerable<InstanceResourceHeader> SearchResourceHeaders(ResourceQuery query, OrderedOffset orderedOffset)
        {
            // The internal org ids are translated to the remote instance's ids and joined with
            // commas. For example, two orgs that map to remote ids 7 and 12 become "7,12", and an
            // empty list gives an empty string.
            string externalOrgIds = string.Join(",", ConvertToExternalOrgIds(query.OrgIds));
            // The caller's order property text is mapped to the name the remote service
            // understands by the base class helper.
            var orderBy = TranslateOrder(orderedOffset.OrderPropertyText);
            // Optional values become strings. Nullable booleans are formatted and lowercased, so
            // `true` is sent as "true". The tier is cast to its integer value before formatting.
            // The expiry dates are formatted and lowercased. Any missing value is sent as an empty
            // string. The sort direction and requested offset come from `orderedOffset`.
            var resourceHeaderSet = _client.SearchResourceHeadersAdvanced(externalOrgIds, query.Name, query.StatusNameExact, query.StatusName,
                query.IsMutualAidReady.HasValue ? String.Format("{0}", query.IsMutualAidReady).ToLower() : string.Empty,
                query.HomeLocationName, query.HomeLocationDescription, query.HomeLocationAddress, query.HomeLocationCity, query.HomeLocationCounty,
                query.HomeLocationStateOrProvince, query.HomeLocationPostalCode, query.HomeLocationResponseRegion, query.PresentLocationName,
                query.PresentLocationDescription, query.PresentLocationAddress, query.PresentLocationCity, query.PresentLocationCounty,
                query.PresentLocationStateOrProvince, query.PresentLocationPostalCode, query.PresentLocationResponseRegion,
                query.SerialNumber, query.OwnerName, query.OwnerDescription,
                query.ManufacturerName, query.ManufacturerDescription, query.ModelName, query.ModelDescription, 
                query.HasDefinition.HasValue ? String.Format("{0}", query.HasDefinition).ToLower() : string.Empty, query.DefinitionName,
                query.DefinitionFemaId, query.DefinitionTier.HasValue ? String.Format("{0}", (int)query.DefinitionTier) : string.Empty,
                query.DefinitionCategoryNameExact, query.DefinitionCategoryName, query.DefinitionMissionAreaNameExact, query.DefinitionMissionAreaName,
                query.DefinitionCoreCapabilityNameExact, query.DefinitionCoreCapabilityName, query.DefinitionKindNameExact, query.DefinitionKindName,
                query.DefinitionTypeNameExact, query.DefinitionTypeName, query.CertificationName, query.CertificationDescription, query.CertificationNumber,
                query.CertificationExpiresFrom.HasValue ? String.Format("{0}", query.CertificationExpiresFrom).ToLower() : string.Empty,
                query.CertificationExpiresTo.HasValue ? String.Format("{0}", query.CertificationExpiresTo).ToLower() : string.Empty,
                query.ContactName, query.ContactTitle, query.ContactAffiliation, query.ContactEmail, query.ContactNotes,
                query.ContractName, query.ContractDescription, query.Text, query.CustomAttributeValue,
                orderBy, orderedOffset.IsAscending, orderedOffset.Offset, 0);

            // The server's offset and counts replace the request values. The caller reads the
            // actual page position and totals from the same `orderedOffset` object it passed in.
            orderedOffset.Offset = resourceHeaderSet.Offset;
            orderedOffset.ItemCount = resourceHeaderSet.ItemCount;
            orderedOffset.PageCount = resourceHeaderSet.PageCount;
            orderedOffset.PageItemCount = resourceHeaderSet.PageItemCount;

            // Headers are converted lazily. A null header in the set maps to a null entry rather
            // than being skipped.
            var models = resourceHeaderSet.Headers.Select(m => ConvertProxyModel(m));
            return models;
        }

        /// <summary>
        /// The remote service takes resource ids as strings, so the int id is formatted. A null
        /// response yields null from the converter.
        /// </summary>
        public override InstanceResource GetResource(int resourceId)
        {
            var proxyModel = _client.GetResource(resourceId.ToString());
            return ConvertProxyModel(proxyModel);
        }

        /// <summary>
        /// Fetches a resource's definition by resource id. The returned model carries `resourceId`
        /// as its `AssetId`.
        /// </summary>
        public override InstanceResourceDefinition GetResourceDefinition(int resourceId, int definitionId)
        {
            // The request is made with the resource id alone. The definition is looked up through
            // its resource.
            var proxyModel = _client.GetResourceDefinition(resourceId.ToString());
            return ConvertProxyModel(resourceId, proxyModel);
        }

        /// <summary>
        /// Returns an empty sequence for any query. Before returning, it zeroes the item, page and
        /// page item counts in `orderedOffset`; the offset itself is left untouched.
        /// </summary>
        public override IEnumerable<InstancePersonHeader> SearchPersonHeaders(PersonQuery query, OrderedOffset orderedOffset)
        {
            orderedOffset.ItemCount = 0;
            orderedOffset.PageCount = 0;
            orderedOffset.PageItemCount = 0;
            return Enumerable.Empty<InstancePersonHeader>();
        }

        /// <summary>
        /// Returns null for any person id.
        /// </summary>
        public override InstancePerson GetPerson(int personId)
        {
            return null;
        }

        /// <summary>
        /// Returns null for any person and definition id pair.
        /// </summary>
        public override InstancePersonDefinition GetPersonDefinition(int personId, int definitionId)
        {
            return null;
        }

        /// <summary>
        /// The cast reaches the client's `IDisposable` implementation. Once this runs, `_client`
        /// must not be used again.
        /// </summary>
        public override void Dispose()
        {
            ((IDisposable)_client).Dispose();
        }

        /// <summary>
        /// Builds the client with basic username and password credentials taken from the instance's
        /// API user.
        /// </summary>
        private WebServiceClient GetWebServiceClient()
        {
            // `GetType().Name` is the runtime type name and is passed to the client alongside the
            // instance's application API URL. A subclass would pass its own name.
            var client = new WebServiceClient(GetType().Name, _instance.ApplicationApiUrl);
            client.ClientCredentials.UserName.UserName = _apiUser.Username;
            client.ClientCredentials.UserName.Password = _apiUser.Password;
            return client;
        }

        /// <summary>
        /// Maps the remote instance record field by field. `InstanceName` is copied into `Name`,
        /// and the other fields keep matching names.
        /// </summary>
        private Iris.Hub.Core.Model.Instance ConvertProxyModel(Iris.Core.IrisWebServiceV1.Instance proxyModel)
        {
            return new Iris.Hub.Core.Model.Instance()
            {
                InstanceId = proxyModel.InstanceId,
                Name = proxyModel.InstanceName,
                Version = proxyModel.Version,
                ContactName = proxyModel.ContactName,
                ContactEmail = proxyModel.ContactEmail,
                ContactPhone = proxyModel.ContactPhone,
                OrganizationName = proxyModel.OrganizationName,
                OrganizationCity = proxyModel.OrganizationCity,
                OrganizationStateOrProvince = proxyModel.OrganizationStateOrProvince
            };
        }

        /// <summary>
        /// Keeps both ids. `ExternalId` holds the remote org id and `Id` holds its internal
        /// translation, which ties the org to the current instance through `InstanceId`.
        /// </summary>
        private InstanceOrg ConvertProxyModel(Iris.Core.IrisWebServiceV1.Org proxyModel)
        {
            return new InstanceOrg()
            {
                Id = ConvertToInternalOrgId(proxyModel.Id),
                InstanceId = _instance.Id,
                ExternalId = proxyModel.Id,
                Name = proxyModel.Name
            };
        }

        /// <summary>
        /// Maps a contract with its name, description and links. `Links` is always a list, empty
        /// when the proxy has none.
        /// </summary>
        private Iris.Core.Model.Contract ConvertProxyModel(Iris.Core.IrisWebServiceV1.Contract proxyModel, Iris.Core.Model.Org org)
        {
            var model = new Iris.Core.Model.Contract()
            {
                Id = proxyModel.Id,
                Name = proxyModel.Name,
                Description = proxyModel.Description
            };
            // The list is created before the null check, so callers never see a null `Links`
            // collection even when the proxy omits links.
            model.Links = new List<Iris.Core.Model.ContractLink>();
            if (proxyModel.Links != null)
            {
                foreach (var proxyLink in proxyModel.Links)
                {
                    model.Links.Add(new Iris.Core.Model.ContractLink() { Link = ConvertProxyModel(proxyLink) });
                }
            }

            return model;
        }

        /// <summary>
        /// Copies a link's id, name and address into the shared common `Link` model. Contracts,
        /// certifications and resources all use it.
        /// </summary>
        private Miroro.Common.Core.Model.Link ConvertProxyModel(Iris.Core.IrisWebServiceV1.Link proxyModel)
        {
            return new Miroro.Common.Core.Model.Link()
            {
                Id = proxyModel.Id,
                Name = proxyModel.Name,
                Address = proxyModel.Address
            };
        }

        /// <summary>
        /// Same pattern as the contract mapping. Scalar fields are copied, and each proxy link is
        /// wrapped in a `CertificationLink`. `Links` is empty rather than null when there are none.
        /// </summary>
        private Iris.Core.Model.Certification ConvertProxyModel(Iris.Core.IrisWebServiceV1.Certification proxyModel, Iris.Core.Model.Org org)
        {
            var model = new Iris.Core.Model.Certification()
            {
                Id = proxyModel.Id,
                Name = proxyModel.Name,
                Description = proxyModel.Description
            };
            model.Links = new List<Iris.Core.Model.CertificationLink>();
            if (proxyModel.Links != null)
            {
                foreach (var proxyLink in proxyModel.Links)
                {
                    model.Links.Add(new Iris.Core.Model.CertificationLink() { Link = ConvertProxyModel(proxyLink) });
                }
            }

            return model;
        }

        /// <summary>
        /// Maps a contact and its phones. `Phones` is always a list, empty when the proxy has none.
        /// </summary>
        private Iris.Core.Model.Contact ConvertProxyModel(Iris.Core.IrisWebServiceV1.Contact proxyModel, Iris.Core.Model.Org org)
        {
            var model = new Iris.Core.Model.Contact()
            {
                Id = proxyModel.Id,
                Name = proxyModel.Name,
                Title = proxyModel.Title,
                Affiliation = proxyModel.Affiliation,
                Email = proxyModel.Email,
                Notes = proxyModel.Notes
            };
            model.Phones = new List<Iris.Core.Model.ContactPhone>();
            if (proxyModel.Phones != null)
            {
                foreach (var proxyPhone in proxyModel.Phones)
                {
                    // A phone type is rebuilt from its name only, and its id is not set.
                    model.Phones.Add(new Iris.Core.Model.ContactPhone() { Type = new Iris.Core.Model.PhoneType() { Name = proxyPhone.Type }, Phone = proxyPhone.Phone });
                }
            }

            return model;
        }

        /// <summary>
        /// Maps a contact group by converting each member with the contact mapping. A group with no
        /// contacts gets an empty list.
        /// </summary>
        private Iris.Core.Model.ContactGroup ConvertProxyModel(Iris.Core.IrisWebServiceV1.ContactGroup proxyModel, Iris.Core.Model.Org org)
        {
            var model = new Iris.Core.Model.ContactGroup()
            {
                Id = proxyModel.Id,
                Name = proxyModel.Name,
                Description = proxyModel.Description
            };

            model.Contacts = new List<Iris.Core.Model.ContactGroupContact>();
            if (proxyModel.Contacts != null)
            {
                foreach (var proxyContact in proxyModel.Contacts)
                {
                    // The org is passed down unchanged, so nested contacts receive the same org as
                    // the group.
                    model.Contacts.Add(new Iris.Core.Model.ContactGroupContact() { Contact = ConvertProxyModel(proxyContact, org) });
                }
            }

            return model;
        }

        /// <summary>
        /// Builds a search result row stamped with the current instance's id and name. The remote
        /// org id is translated to its internal form, and the remote resource id is stored as
        /// `AssetId`.
        /// </summary>
        private InstanceResourceHeader ConvertProxyModel(Iris.Core.IrisWebServiceV1.ResourceHeader proxyModel)
        {
            // A null proxy header yields null instead of throwing.
            if (proxyModel == null)
                return null;

            return new InstanceResourceHeader()
            {
                InstanceId = _instance.Id,
                InstanceName = _instance.Name,
                OrgId = ConvertToInternalOrgId(proxyModel.OrgId),
                OrgName = proxyModel.OrgName,
                AssetId = proxyModel.Id,
                AssetName = proxyModel.Name,
                Status = proxyModel.Status,
                Alias = proxyModel.Alias
            };
        }

        /// <summary>
        /// Builds a full resource model from the remote record. Referenced entities such as status,
        /// type, definition, owner and locations are rebuilt from the values the proxy carries,
        /// often only a name. Every collection starts empty and is filled only when the proxy
        /// supplies it.
        /// </summary>
        private InstanceResource ConvertProxyModel(Iris.Core.IrisWebServiceV1.Resource proxyModel)
        {
            if (proxyModel == null)
                return null;

            // One org object is built and shared by the resource and every nested certification,
            // contact, group and contract conversion.
            var org = new Iris.Core.Model.Org() { Id = ConvertToInternalOrgId(proxyModel.OrgId), Name = proxyModel.OrgName };
            // `StatusId` is fixed at -1 and the status is carried by name only. All collection
            // properties are initialised here so the loops below can add to them unconditionally.
            var model = new InstanceResource()
            {
                Instance = _instance,
                Id = proxyModel.Id,
                Name = proxyModel.Name,
                OrgId = org.Id,
                Org = org,
                Alias = proxyModel.Alias,
                StatusId = -1,
                Status = new Iris.Core.Model.AssetStatus() { Name = proxyModel.Status },
                Type = new Belrelin.Core.Model.DefinitionType() { Name = proxyModel.Type },
                SerialNumber = proxyModel.SerialNumber,
                MinimumLeadTime = proxyModel.MinimumLeadTime,
                MaximumDeploymentTime = proxyModel.MaximumDeploymentTime,
                Certifications = new List<Iris.Core.Model.ResourceCertification>(),
                Contacts = new List<Iris.Core.Model.ResourceContact>(),
                ContactGroups = new List<Iris.Core.Model.ResourceContactGroup>(),
                Contracts = new List<Iris.Core.Model.ResourceContract>(),
                Text = new List<Iris.Core.Model.ResourceText>(),
                CustomAttributeValues = new List<Iris.Core.Model.ResourceCustomAttributeValue>(),
                Links = new List<Iris.Core.Model.ResourceLink>(),
            };

            // Only when a definition is present are `DefinitionId` and a summary definition set.
            // The tier is cast directly from the proxy's value, and the category, capabilities,
            // kind and status hold names only.
            if (proxyModel.Definition != null)
            {
                model.DefinitionId = proxyModel.Definition.Id;
                model.Definition = new Belrelin.Core.Model.Resource.DefinitionResource()
                {
                    Id = proxyModel.Definition.Id,
                    Name = proxyModel.Definition.Name,
                    FemaId = proxyModel.Definition.FemaId,
                    Tier = (Belrelin.Core.Model.Tier)proxyModel.Definition.Tier,
                    Status = new Belrelin.Core.Model.DefinitionStatus() { Name = proxyModel.Definition.Status },
                    Category = new Belrelin.Core.Model.Category() { Name = proxyModel.Definition.Category },
                    CoreCapabilityPrimary = new Belrelin.Core.Model.CoreCapability() { Name = proxyModel.Definition.PrimaryCoreCapability },
                    CoreCapabilitySecondary = new Belrelin.Core.Model.CoreCapability() { Name = proxyModel.Definition.SecondaryCoreCapability },
                    Description = proxyModel.Definition.Description,
                    Kind = new Belrelin.Core.Model.Resource.Kind() { Name = proxyModel.Definition.Kind }
                };
            }

            if (proxyModel.Owner != null)
            {
                model.OwnerId = proxyModel.Owner.Id;
                model.Owner = new Iris.Core.Model.Owner()
                {
                    Id = proxyModel.Owner.Id,
                    Name = proxyModel.Owner.Name,
                    Description = proxyModel.Owner.Description
                };
            }

            if (proxyModel.HomeLocation != null)
            {
                model.HomeLocationId = proxyModel.HomeLocation.Id;
                model.HomeLocation = new Iris.Core.Model.Location()
                {
                    Id = proxyModel.HomeLocation.Id,
                    Name = proxyModel.HomeLocation.Name,
                    Description = proxyModel.HomeLocation.Description,
                    Address = proxyModel.HomeLocation.Address,
                    City = proxyModel.HomeLocation.City,
                    County = proxyModel.HomeLocation.County,
                    StateOrProvince = proxyModel.HomeLocation.StateOrProvince,
                    PostalCode = proxyModel.HomeLocation.PostalCode,
                    ResponseRegion = proxyModel.HomeLocation.ResponseRegion,
                    Latitude = proxyModel.HomeLocation.Latitude,
                    Longitude = proxyModel.HomeLocation.Longitude,
                    NationalGrid = proxyModel.HomeLocation.NationalGrid
                };
            }

            if (proxyModel.PresentLocation != null)
            {
                model.PresentLocationId = proxyModel.PresentLocation.Id;
                model.PresentLocation = new Iris.Core.Model.Location()
                {
                    Id = proxyModel.PresentLocation.Id,
                    Name = proxyModel.PresentLocation.Name,
                    Description = proxyModel.PresentLocation.Description,
                    Address = proxyModel.PresentLocation.Address,
                    City = proxyModel.PresentLocation.City,
                    County = proxyModel.PresentLocation.County,
                    StateOrProvince = proxyModel.PresentLocation.StateOrProvince,
                    PostalCode = proxyModel.PresentLocation.PostalCode,
                    ResponseRegion = proxyModel.PresentLocation.ResponseRegion,
                    Latitude = proxyModel.PresentLocation.Latitude,
                    Longitude = proxyModel.PresentLocation.Longitude,
                    NationalGrid = proxyModel.PresentLocation.NationalGrid
                };
            }

            if (proxyModel.Manufacturer != null)
            {
                model.ManufacturerId = proxyModel.Manufacturer.Id;
                model.Manufacturer = new Iris.Core.Model.Manufacturer()
                {
                    Id = proxyModel.Manufacturer.Id,
                    Name = proxyModel.Manufacturer.Name,
                    Description = proxyModel.Manufacturer.Description
                };
            }

            if (proxyModel.Model != null)
            {
                model.ModelId = proxyModel.Model.Id;
                model.Model = new Iris.Core.Model.ManufacturerModel()
                {
                    Id = proxyModel.Model.Id,
                    Name = proxyModel.Model.Name,
                    Description = proxyModel.Model.Description,
                    Length = proxyModel.Model.Length,
                    Width = proxyModel.Model.Width,
                    Height = proxyModel.Model.Height,
                    Weight = proxyModel.Model.Weight
                };
            }

            // Each certification entry keeps its per-resource number and expiry beside the
            // converted certification.
            if (proxyModel.Certifications != null)
            {
                foreach (var proxyCertification in proxyModel.Certifications)
                {
                    model.Certifications.Add(new Iris.Core.Model.ResourceCertification()
                    {
                        Certification = ConvertProxyModel(proxyCertification.Certification, org),
                        Number = proxyCertification.Number,
                        Expires = proxyCertification.Expires
                    });
                }
            }

            if (proxyModel.Contacts != null)
            {
                foreach (var proxyResourceContact in proxyModel.Contacts)
                {
                    model.Contacts.Add(new Iris.Core.Model.ResourceContact()
                    {
                        Type = new Iris.Core.Model.ContactType() { Name = proxyResourceContact.Type },
                        Contact = ConvertProxyModel(proxyResourceContact.Contact, org)
                    });
                }
            }

            if (proxyModel.ContactGroups != null)
            {
                foreach (var proxyResourceContactGroup in proxyModel.ContactGroups)
                {
                    model.ContactGroups.Add(new Iris.Core.Model.ResourceContactGroup()
                    {
                        Type = new Iris.Core.Model.ContactType() { Name = proxyResourceContactGroup.Type },
                        Group = ConvertProxyModel(proxyResourceContactGroup.Group, org)
                    });
                }
            }

            if (proxyModel.Contracts != null)
            {
                foreach (var proxyResourceContract in proxyModel.Contracts)
                {
                    model.Contracts.Add(new Iris.Core.Model.ResourceContract()
                    {
                        Contract = ConvertProxyModel(proxyResourceContract.Contract, org),
                        CostPerDay = proxyResourceContract.CostPerDay
                    });
                }
            }

            // The text type is resolved from the proxy's type description by the base class
            // helper.
            if (proxyModel.Text != null)
            {
                foreach (var proxyText in proxyModel.Text)
                {
                    model.Text.Add(new ResourceText()
                    {
                        Type = GetTextTypeFromDescription<ResourceTextType>(proxyText.Type),
                        Text = proxyText.TextMember
                    });
                }
            }

            // The proxy's attribute name becomes the custom attribute's `Name`, and its value
            // becomes the value's `Name`.
            if (proxyModel.CustomAttributeValues != null)
            {
                foreach (var proxyCustomAttributeValue in proxyModel.CustomAttributeValues)
                {
                    model.CustomAttributeValues.Add(new ResourceCustomAttributeValue()
                    {
                        CustomAttributeValue = new Iris.Core.Model.CustomAttributeValue()
                        {
                            CustomAttribute = new Iris.Core.Model.CustomAttribute()
                            {
                                Name = proxyCustomAttributeValue.Name
                            },
                            Name = proxyCustomAttributeValue.Value
                        }
                    });
                }
            }

            if (proxyModel.Links != null)
            {
                foreach (var proxyLink in proxyModel.Links)
                {
                    model.Links.Add(new Iris.Core.Model.ResourceLink() { Link = ConvertProxyModel(proxyLink) });
                }
            }

            // This is called only after every field and collection above has been populated, so
            // the readiness is computed from the complete converted model.
            model.CalculateMutualAidReadiness();

            return model;
        }

        /// <summary>
        /// Maps a definition record to a published instance definition tied to `resourceId`. The
        /// record's `Id` is stored as `FemaId`, and `IsPublished` is always true.
        /// </summary>
        private InstanceResourceDefinition ConvertProxyModel(int resourceId, Belrelin.Core.Api.V2.DefinitionResourceDto proxyModel)
        {
            if (proxyModel == null)
                return null;

            var model = new InstanceResourceDefinition()
            {
                Instance = _instance,
                AssetId = resourceId,
                FemaId = proxyModel.Id,
                Name = proxyModel.Name,
                Tier = (Belrelin.Core.Model.Tier)proxyModel.Tier,
                IsPublished = true,
                Description = proxyModel.Description,
                Status = new Belrelin.Core.Model.DefinitionStatus() { Name = proxyModel.Status, Description = proxyModel.StatusDescription },
                Updated = proxyModel.Updated,
                Category = new Belrelin.Core.Model.Category() { Name = proxyModel.Category, Number = proxyModel.CategoryNumber },
                CoreCapabilityPrimary = new Belrelin.Core.Model.CoreCapability() { Name = proxyModel.PrimaryCoreCapability },
                Kind = new Belrelin.Core.Model.Resource.Kind() { Name = proxyModel.Kind },
                OverallFunction = proxyModel.OverallFunction,
                CompositionOrdering = proxyModel.CompositionOrdering,
                CoreCapabilities = new List<Belrelin.Core.Model.Resource.DefinitionResourceCoreCapability>(),
                Capabilities = new List<Belrelin.Core.Model.Resource.DefinitionResourceCapability>(),
                Comments = new List<Belrelin.Core.Model.Resource.DefinitionResourceComment>(),
                References = new List<Belrelin.Core.Model.Resource.DefinitionResourceReference>(),
                Notes = new List<Belrelin.Core.Model.Resource.DefinitionResourceNote>(),
                Files = new List<Belrelin.Core.Model.Resource.DefinitionResourceFile>(),
                Links = new List<Belrelin.Core.Model.Resource.DefinitionResourceLink>()
            };

            // The secondary core capability is set only when its name is non-empty, so it stays
            // unset for a null or empty value.
            if (!string.IsNullOrEmpty(proxyModel.SecondaryCoreCapability))
            {
                model.CoreCapabilitySecondary = new Belrelin.Core.Model.CoreCapability() { Name = proxyModel.SecondaryCoreCapability };
            }

            // Supporting core capabilities become join entries that wrap a capability holding only
            // its name.
            foreach (var coreCapabilityDto in proxyModel.SupportingCoreCapabilities)
            {
                var definitionResourceCoreCapability = new Belrelin.Core.Model.Resource.DefinitionResourceCoreCapability() { CoreCapability = new Belrelin.Core.Model.CoreCapability() { Name = coreCapabilityDto.Name } };
                model.CoreCapabilities.Add(definitionResourceCoreCapability);
            }

            // Each capability keeps its component, metric, ability, order and notes. Its types are
            // collected into a new list per capability.
            foreach (var capabilityDto in proxyModel.Capabilities)
            {
                var definitionResourceCapability = new Belrelin.Core.Model.Resource.DefinitionResourceCapability()
                {
                    Capability = new Belrelin.Core.Model.Resource.Capability()
                    {
                        Component = new Belrelin.Core.Model.Resource.Component() { Name = capabilityDto.Component },
                        Metric = new Belrelin.Core.Model.Resource.Metric() { Name = capabilityDto.Metric },
                        Ability = capabilityDto.Ability
                    },
                    Order = capabilityDto.Order,
                    Notes = capabilityDto.Notes,
                    Types = new List<Belrelin.Core.Model.Resource.DefinitionResourceCapabilityType>()
                };

                // Each type's `Order` is used as the `TypeId`, as the `Type`'s `Id` and as its
                // `Order`. For example, a type with `Order` 3 gets `TypeId` 3 and `Type.Id` 3.
                foreach (var typeDto in capabilityDto.Types)
                {
                    definitionResourceCapability.Types.Add(new Belrelin.Core.Model.Resource.DefinitionResourceCapabilityType()
                    {
                        TypeId = typeDto.Order,
                        Type = new Belrelin.Core.Model.DefinitionType() { Id = typeDto.Order, Name = typeDto.Type, Order = typeDto.Order },
                        Attribute = typeDto.Attribute
                    });
                }

                model.Capabilities.Add(definitionResourceCapability);
            }

            // Comments, references and notes are copied with their `Order` values preserved.
            // Entries keep the order in which the proxy returned them.
            foreach (var commentDto in proxyModel.Comments)
            {
                model.Comments.Add(new Belrelin.Core.Model.Resource.DefinitionResourceComment()
                {
                    Order = commentDto.Order,
                    Comment = commentDto.Comment
                });
            }

            foreach (var referenceDto in proxyModel.References)
            {
                model.References.Add(new Belrelin.Core.Model.Resource.DefinitionResourceReference()
                {
                    Order = referenceDto.Order,
                    Reference = referenceDto.Reference
                });
            }

            foreach (var noteDto in proxyModel.Notes)
            {
                model.Notes.Add(new Belrelin.Core.Model.Resource.DefinitionResourceNote()
                {
                    Order = noteDto.Order,
                    Note = noteDto.Note
                });
            }

            // The definition's `Files` and `Links` lists are returned empty, because none of the
            // loops above fill them.
            return model;
        }
    }
}

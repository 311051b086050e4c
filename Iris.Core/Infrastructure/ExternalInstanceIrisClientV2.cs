/*
 * Connects to a remote instance's V2 web service and turns the service's proxy objects into this
 * program's own models. The constructor builds one client from the instance's API URL and the API
 * user's credentials, and every public override reuses that client for a single service call. Each
 * result then goes through one of the overloaded ConvertProxyModel methods. The search methods
 * flatten a query object into a long positional argument list, encode nullable values as strings,
 * and write the returned paging figures back into the caller's OrderedOffset. Full resources and
 * persons share one Org object across all nested models and call CalculateMutualAidReadiness once
 * assembly is finished.
 */
using Iris.Core.Model;
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Utility;
using Belrelin.Core.Api.V2;
using Belrelin.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Iris.Core.Infrastructure
{
    /// <summary>
    /// Fills in the base client's operations for the V2 service. Each object holds one client for
    /// its whole lifetime, so it should be disposed when the caller is done with it.
    /// </summary>
    internal class ExternalInstanceIrisClientV2 : ExternalInstanceIrisClientBase
    {
        /// <summary>
        /// Created once in the constructor and shared by every operation; because it is readonly it
        /// can't be swapped for another endpoint later.
        /// </summary>
        private readonly IrisWebServiceV2.WebServiceClient _client = null;
        
        /// <summary>
        /// The base constructor runs before this body, so _instance and _apiUser are already set
        /// when GetWebServiceClient reads them.
        /// </summary>
        public ExternalInstanceIrisClientV2(Instance instance, InstanceApiUser apiUser, IEnumerable<InstanceOrg> instanceOrgs) : base(instance, apiUser, instanceOrgs)
        {
            _client = GetWebServiceClient();
        }

        /// <summary>
        /// Reachability probe: it returns true only if a real GetInstance round trip succeeds, and
        /// it ignores the data that comes back.
        /// </summary>
        public override bool Check(bool throwException = false)
        {
            try
            {
                // The result is discarded; only whether the call throws matters.
                var proxyModel = _client.GetInstance();

                return true;
            }
            catch (Exception exception)
            {
                // A bare throw rethrows the caught exception with its original stack trace;
                // otherwise any failure, whatever its type, is reported as false.
                if (throwException) throw;

                return false;
            }
        }

        /// <summary>
        /// Fetches the remote instance's descriptive data and maps it with the static Instance
        /// converter.
        /// </summary>
        public override Hub.Core.Model.Instance GetInstance()
        {
            var proxyModel = _client.GetInstance();

            return ConvertProxyModel(proxyModel);
        }

        /// <summary>
        /// The Select is deferred, so each Org proxy is converted only when the caller enumerates
        /// the result.
        /// </summary>
        public override IEnumerable<InstanceOrg> GetInstanceOrgs()
        {
            var headerProxies = _client.GetOrgs();

            return headerProxies.Select(m => ConvertProxyModel(m));
        }

        /// <summary>
        /// Sends one paged search to the service and returns converted headers; orderedOffset is
        /// both input (order, direction, offset) and output (paging figures).
        /// </summary>
        public override IEnumerable<InstanceResourceHeader> SearchResourceHeaders(ResourceQuery query, OrderedOffset orderedOffset)
        {
            // External org ids are comma-joined into one string; for example, ids 4 and 9 become
            // "4,9", and an empty sequence becomes an empty string.
            var orgIds = string.Join(",", ConvertToExternalOrgIds(query.OrgIds));
            // Arguments are positional and must stay in the service's parameter order. Nullable
            // bools become "true", "false" or an empty string when null. DefinitionTier is sent as
            // its integer value, so a tier whose value is 2 is sent as "2". Nullable dates use the
            // current culture's ToString and are then lowercased. The sort property passes through
            // TranslateOrder before it is sent.
            var pageProxy = _client.SearchResourceHeadersAdvanced(orgIds, query.Name, query.StatusNameExact, query.StatusName, query.IsMutualAidReady == null ? string.Empty : query.IsMutualAidReady.ToString().ToLower(), query.HomeLocationName, query.HomeLocationDescription, query.HomeLocationAddress, query.HomeLocationCity, query.HomeLocationCounty, query.HomeLocationStateOrProvince, query.HomeLocationPostalCode, query.HomeLocationResponseRegion, query.PresentLocationName, query.PresentLocationDescription, query.PresentLocationAddress, query.PresentLocationCity, query.PresentLocationCounty, query.PresentLocationStateOrProvince, query.PresentLocationPostalCode, query.PresentLocationResponseRegion, query.SerialNumber, query.OwnerName, query.OwnerDescription, query.ManufacturerName, query.ManufacturerDescription, query.ModelName, query.ModelDescription, query.HasDefinition == null ? string.Empty : query.HasDefinition.ToString().ToLower(), query.DefinitionName, query.DefinitionFemaId, query.DefinitionTier == null ? string.Empty : ((int)query.DefinitionTier).ToString(), query.DefinitionCategoryNameExact, query.DefinitionCategoryName, query.DefinitionMissionAreaNameExact, query.DefinitionMissionAreaName, query.DefinitionCoreCapabilityNameExact, query.DefinitionCoreCapabilityName, query.DefinitionKindNameExact, query.DefinitionKindName, query.DefinitionTypeNameExact, query.DefinitionTypeName, query.CertificationName, query.CertificationDescription, query.CertificationNumber, query.CertificationExpiresFrom == null ? string.Empty : query.CertificationExpiresFrom.ToString().ToLower(), query.CertificationExpiresTo == null ? string.Empty : query.CertificationExpiresTo.ToString().ToLower(), query.ContactName, query.ContactTitle, query.ContactAffiliation, query.ContactEmail, query.ContactNotes, query.ContractName, query.ContractDescription, query.Text, query.CustomAttributeValue, TranslateOrder(orderedOffset.OrderPropertyText), orderedOffset.IsAscending, orderedOffset.Offset, 0);
            
            // The server's paging figures replace the caller's, so after the call orderedOffset
            // describes the page that was actually returned, which may differ from the one
            // requested.
            orderedOffset.Offset = pageProxy.Offset;
            orderedOffset.ItemCount = pageProxy.ItemCount;
            orderedOffset.PageCount = pageProxy.PageCount;
            orderedOffset.PageItemCount = pageProxy.PageItemCount;

            // Conversion is deferred until enumeration, and a null header proxy becomes a null
            // entry rather than being skipped.
            return (pageProxy.Headers.Select(m => ConvertProxyModel(m)));
        }

        /// <summary>
        /// The service takes ids as strings, so the int id is formatted with ToString before the
        /// call.
        /// </summary>
        public override InstanceResource GetResource(int resourceId)
        {
            var modelProxy = _client.GetResource(resourceId.ToString());
            
            return ConvertProxyModel(modelProxy);
        }

        /// <summary>
        /// Both ids go to the service as strings; a null proxy result converts to null.
        /// </summary>
        public override InstanceResourceDefinition GetResourceDefinition(int resourceId, int definitionId)
        {
            var modelProxy = _client.GetResourceDefinition(resourceId.ToString(), definitionId.ToString());

            return ConvertProxyModel(modelProxy);
        }

        /// <summary>
        /// Same flow as the resource search, but the person query adds supervisor and training
        /// filters and has no serial, owner, manufacturer, model, kind or certification filters.
        /// </summary>
        public override IEnumerable<InstancePersonHeader> SearchPersonHeaders(PersonQuery query, OrderedOffset orderedOffset)
        {
            // Org ids are joined in the same comma-separated form as in the resource search.
            var orgIds = string.Join(",", ConvertToExternalOrgIds(query.OrgIds));
            // Encoding follows the resource search: lowercase booleans, the tier as an integer,
            // culture-formatted and lowercased training expiry dates, and empty strings for nulls.
            var pageProxy = _client.SearchPersonHeadersAdvanced(orgIds, query.Name, query.StatusNameExact, query.StatusName, query.IsMutualAidReady == null ? string.Empty : query.IsMutualAidReady.ToString().ToLower(), query.HomeLocationName, query.HomeLocationDescription, query.HomeLocationAddress, query.HomeLocationCity, query.HomeLocationCounty, query.HomeLocationStateOrProvince, query.HomeLocationPostalCode, query.HomeLocationResponseRegion, query.PresentLocationName, query.PresentLocationDescription, query.PresentLocationAddress, query.PresentLocationCity, query.PresentLocationCounty, query.PresentLocationStateOrProvince, query.PresentLocationPostalCode, query.PresentLocationResponseRegion, query.ContactTitle, query.ContactAffiliation, query.ContactEmail, query.SupervisorName, query.SupervisorTitle, query.SupervisorAffiliation, query.SupervisorEmail, query.SupervisorNotes, query.HasDefinition == null ? string.Empty : query.HasDefinition.ToString().ToLower(), query.DefinitionName, query.DefinitionFemaId, query.DefinitionTier == null ? string.Empty : ((int)query.DefinitionTier).ToString(), query.DefinitionCategoryNameExact, query.DefinitionCategoryName, query.DefinitionMissionAreaNameExact, query.DefinitionMissionAreaName, query.DefinitionCoreCapabilityNameExact, query.DefinitionCoreCapabilityName, query.DefinitionTypeNameExact, query.DefinitionTypeName, query.ContractName, query.ContractDescription, query.TrainingTypeExact, query.TrainingType, query.TrainingName, query.TrainingDescription, query.TrainingNumber, query.TrainingExpiresFrom == null ? string.Empty : query.TrainingExpiresFrom.ToString().ToLower(), query.TrainingExpiresTo == null ? string.Empty : query.TrainingExpiresTo.ToString().ToLower(), query.Text, query.CustomAttributeValue, TranslateOrder(orderedOffset.OrderPropertyText), orderedOffset.IsAscending, orderedOffset.Offset, 0);

            // Writes the server's paging figures back into the caller's object, as the resource
            // search does.
            orderedOffset.Offset = pageProxy.Offset;
            orderedOffset.ItemCount = pageProxy.ItemCount;
            orderedOffset.PageCount = pageProxy.PageCount;
            orderedOffset.PageItemCount = pageProxy.PageItemCount;

            // Deferred conversion; null header proxies come through as null entries.
            return (pageProxy.Headers.Select(m => ConvertProxyModel(m)));
        }

        /// <summary>
        /// Fetches one person by id and converts it, including every nested section the service
        /// supplies.
        /// </summary>
        public override InstancePerson GetPerson(int personId)
        {
            var modelProxy = _client.GetPerson(personId.ToString());

            return ConvertProxyModel(modelProxy);
        }

        /// <summary>
        /// The service operation used here is GetPersonPosition; its result is mapped as a
        /// PersonDefinition proxy.
        /// </summary>
        public override InstancePersonDefinition GetPersonDefinition(int personId, int definitionId)
        {
            var modelProxy = _client.GetPersonPosition(personId.ToString(), definitionId.ToString());

            return ConvertProxyModel(modelProxy);
        }

        /// <summary>
        /// Releases the single client; after this no other operation on the object can be used.
        /// </summary>
        public override void Dispose()
        {
            ((IDisposable)_client).Dispose();
        }

        /// <summary>
        /// Builds the service client from an endpoint configuration whose name is the runtime type
        /// name, pointed at the instance's ApplicationApiUrl.
        /// </summary>
        private IrisWebServiceV2.WebServiceClient GetWebServiceClient()
        {
            // GetType().Name makes the configuration lookup follow the concrete type, so a derived
            // class would need its own endpoint entry.
            var client = new IrisWebServiceV2.WebServiceClient(GetType().Name, _instance.ApplicationApiUrl);
            
            // Username credentials are set here, before any call opens the channel, because every
            // operation relies on them.
            client.ClientCredentials.UserName.UserName = _apiUser.Username;
            client.ClientCredentials.UserName.Password = _apiUser.Password;
            
            return client;
        }

        /// <summary>
        /// Static because it needs no per-instance state; the proxy's InstanceName becomes Name,
        /// and the other fields copy across one to one.
        /// </summary>
        private static Hub.Core.Model.Instance ConvertProxyModel(IrisWebServiceV2.Instance proxyModel)
        {
            return (new Hub.Core.Model.Instance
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
            });
        }

        /// <summary>
        /// Keeps the raw service id as ExternalId and stores the ConvertToInternalOrgId result as
        /// Id, tagging the org with the local instance id.
        /// </summary>
        private InstanceOrg ConvertProxyModel(IrisWebServiceV2.Org proxyModel)
        {
            return (new InstanceOrg
            {
                Id = ConvertToInternalOrgId(proxyModel.Id),
                InstanceId = _instance.Id,
                ExternalId = proxyModel.Id,
                Name = proxyModel.Name
            });
        }

        /// <summary>
        /// The contact takes the org passed in by the caller, so every contact of one resource or
        /// person points at the same Org object.
        /// </summary>
        private static Iris.Core.Model.Contact ConvertProxyModel(IrisWebServiceV2.Contact proxyModel, Org org)
        {
            var model = new Iris.Core.Model.Contact
            {
                Id = proxyModel.Id,
                OrgId = org.Id,
                Org = org,
                Name = proxyModel.Name,
                Title = proxyModel.Title,
                Affiliation = proxyModel.Affiliation,
                Email = proxyModel.Email,
                Notes = proxyModel.Notes,
                Phones = new List<ContactPhone>()
            };

            // Phones are optional; when the proxy has none, the model keeps an empty list instead
            // of null.
            if (proxyModel.Phones != null)
            {
                // Each phone type is built with a name only; no id is looked up.
                foreach (var phoneProxy in proxyModel.Phones)
                    model.Phones.Add(new ContactPhone { Type = new PhoneType { Name = phoneProxy.Type }, Phone = phoneProxy.Phone });
            }

            return model;
        }

        /// <summary>
        /// Nested contacts are converted with the same org, so the group and its members share one
        /// Org reference.
        /// </summary>
        private static Iris.Core.Model.ContactGroup ConvertProxyModel(IrisWebServiceV2.ContactGroup proxyModel, Org org)
        {
            var model = new Iris.Core.Model.ContactGroup
            {
                Id = proxyModel.Id,
                OrgId = org.Id,
                Org = org,
                Name = proxyModel.Name,
                Description = proxyModel.Description,
                Contacts = new List<ContactGroupContact>()
            };

            // A null contact list leaves the group's Contacts list empty.
            if (proxyModel.Contacts != null)
            {
                foreach (var contactProxy in proxyModel.Contacts)
                    model.Contacts.Add(new ContactGroupContact { Contact = ConvertProxyModel(contactProxy, org) });
            }

            return model;
        }

        /// <summary>
        /// Returns null for a null proxy. Callers check for null first anyway, so they can copy the
        /// location id before converting.
        /// </summary>
        private static Iris.Core.Model.Location ConvertProxyModel(IrisWebServiceV2.Location proxyModel, Org org)
        {
            if (proxyModel == null) return null;

            return (new Iris.Core.Model.Location
            {
                Id = proxyModel.Id,
                OrgId = org.Id,
                Org = org,
                Name = proxyModel.Name,
                Description = proxyModel.Description,
                Address = proxyModel.Address,
                City = proxyModel.City,
                County = proxyModel.County,
                StateOrProvince = proxyModel.StateOrProvince,
                PostalCode = proxyModel.PostalCode,
                ResponseRegion = proxyModel.ResponseRegion,
                Latitude = proxyModel.Latitude, 
                Longitude = proxyModel.Longitude,
                NationalGrid = proxyModel.NationalGrid
            });
        }

        /// <summary>
        /// Copies id, name and description and converts each link with the static Link converter; a
        /// null link list leaves Links empty.
        /// </summary>
        private static Iris.Core.Model.Contract ConvertProxyModel(IrisWebServiceV2.Contract proxyModel, Org org)
        {
            var model = new Iris.Core.Model.Contract
            {
                Id = proxyModel.Id,
                Name = proxyModel.Name,
                Description = proxyModel.Description,
                Links = new List<ContractLink>()
            };

            if (proxyModel.Links != null)
            {
                foreach (var linkProxy in proxyModel.Links)
                    model.Links.Add(new ContractLink { Link = ConvertProxyModel(linkProxy) });
            }

            return model;
        }

        /// <summary>
        /// Returns null for a null proxy. The proxy's Name becomes the attribute's name, and its
        /// Value is stored in the value model's Name property.
        /// </summary>
        private static CustomAttributeValue ConvertProxyModel(IrisWebServiceV2.CustomAttributeValue proxyModel, Org org)
        {
            if (proxyModel == null) return null;

            return (new CustomAttributeValue
            {
                CustomAttribute = new CustomAttribute
                {
                    OrgId = org.Id,
                    Org = org,
                    Name = proxyModel.Name
                },
                Name = proxyModel.Value
            });
        }

        /// <summary>
        /// Plain field copy with no null check, so it expects a non-null link proxy.
        /// </summary>
        private static Miroro.Common.Core.Model.Link ConvertProxyModel(IrisWebServiceV2.Link proxyModel)
        {
            return (new Miroro.Common.Core.Model.Link
            {
                Id = proxyModel.Id,
                Name = proxyModel.Name,
                Address = proxyModel.Address
            });
        }

        /// <summary>
        /// Builds a search header for this instance. The proxy's Id and Name become AssetId and
        /// AssetName, and its org id goes through ConvertToInternalOrgId.
        /// </summary>
        private InstanceResourceHeader ConvertProxyModel(IrisWebServiceV2.ResourceHeader proxyModel)
        {
            if (proxyModel == null) return null;

            return (new InstanceResourceHeader
            {
                InstanceId = _instance.Id,
                InstanceName = _instance.Name,
                OrgId = ConvertToInternalOrgId(proxyModel.OrgId),
                OrgName = proxyModel.OrgName,
                AssetId = proxyModel.Id,
                AssetName = proxyModel.Name,
                Status = proxyModel.Status,
                Alias = proxyModel.Alias
            });
        }

        /// <summary>
        /// Assembles a full resource. The scalar fields are mapped first, then each optional
        /// section is added only if the proxy supplied it, and the readiness calculation runs last.
        /// </summary>
        private InstanceResource ConvertProxyModel(IrisWebServiceV2.Resource proxyModel)
        {
            if (proxyModel == null) return null;

            // One Org object is built from the converted id and the org name, then handed to every
            // nested converter so they all share the same reference.
            var org = new Org { Id = ConvertToInternalOrgId(proxyModel.OrgId), Name = proxyModel.OrgName };
            // StatusId is set to -1 while the status is carried only by name in a new AssetStatus.
            // Every collection starts as an empty list, so missing sections come out empty instead
            // of null.
            var resource = new InstanceResource
            {
                Instance = _instance,
                Id = proxyModel.Id,
                Name = proxyModel.Name,
                OrgId = org.Id,
                Org = org,
                Alias = proxyModel.Alias,
                StatusId = -1,
                Status = new AssetStatus { Name = proxyModel.Status },
                Type = new Belrelin.Core.Model.DefinitionType { Name = proxyModel.Type },
                SerialNumber = proxyModel.SerialNumber,
                MinimumLeadTime = proxyModel.MinimumLeadTime,
                MaximumDeploymentTime = proxyModel.MaximumDeploymentTime,
                Certifications = new List<ResourceCertification>(),
                Contacts = new List<ResourceContact>(),
                ContactGroups = new List<ResourceContactGroup>(),
                Contracts = new List<ResourceContract>(),
                Text = new List<ResourceText>(),
                CustomAttributeValues = new List<ResourceCustomAttributeValue>(),
                Links = new List<ResourceLink>()
            };

            // DefinitionId is copied separately from the converted Definition, so both are set
            // only when the proxy has a definition.
            if (proxyModel.Definition != null)
            {
                resource.DefinitionId = proxyModel.Definition.DefinitionId;
                resource.Definition = ConvertProxyModel(proxyModel.Definition);
            }

            // The owner id is stored twice, as resource.OwnerId and as the owner's own Id, and the
            // owner is bound to the shared org.
            if (proxyModel.Owner != null)
            {
                resource.OwnerId = proxyModel.Owner.Id;
                resource.Owner = new Iris.Core.Model.Owner
                {
                    Id = proxyModel.Owner.Id,
                    OrgId = org.Id,
                    Org = org,
                    Name = proxyModel.Owner.Name,
                    Description = proxyModel.Owner.Description
                };
            }

            // Home and present locations follow the same pattern: copy the id, then convert with
            // the shared org.
            if (proxyModel.HomeLocation != null)
            {
                resource.HomeLocationId = proxyModel.HomeLocation.Id;
                resource.HomeLocation = ConvertProxyModel(proxyModel.HomeLocation, org);
            }

            if (proxyModel.PresentLocation != null)
            {
                resource.PresentLocationId = proxyModel.PresentLocation.Id;
                resource.PresentLocation = ConvertProxyModel(proxyModel.PresentLocation, org);
            }

            // Manufacturer is built inline like Owner and is bound to the shared org.
            if (proxyModel.Manufacturer != null)
            {
                resource.ManufacturerId = proxyModel.Manufacturer.Id;
                resource.Manufacturer = new Iris.Core.Model.Manufacturer
                {
                    Id = proxyModel.Manufacturer.Id,
                    OrgId = org.Id,
                    Org = org,
                    Name = proxyModel.Manufacturer.Name,
                    Description = proxyModel.Manufacturer.Description
                };
            }

            // The manufacturer model gets no org and keeps its dimensions and weight as the
            // service sends them.
            if (proxyModel.Model != null)
            {
                resource.ModelId = proxyModel.Model.Id;
                resource.Model = new ManufacturerModel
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

            // Each certification entry wraps a converted Certification and keeps its own number
            // and expiry.
            if (proxyModel.Certifications != null)
            {
                foreach (var certificationProxy in proxyModel.Certifications)
                    resource.Certifications.Add(new ResourceCertification { Certification = ConvertProxyModel(certificationProxy.Certification, org), Number = certificationProxy.Number, Expires = certificationProxy.Expires });
            }

            // The contact type is carried by name only; the contact itself is converted with the
            // shared org.
            if (proxyModel.Contacts != null)
            {
                foreach (var contactProxy in proxyModel.Contacts)
                    resource.Contacts.Add(new ResourceContact { Type = new ContactType { Name = contactProxy.Type }, Contact = ConvertProxyModel(contactProxy.Contact, org) });
            }

            // Contact groups are converted with their nested contacts, all bound to the shared
            // org.
            if (proxyModel.ContactGroups != null)
            {
                foreach (var contactGroupProxy in proxyModel.ContactGroups)
                    resource.ContactGroups.Add(new ResourceContactGroup { Type = new ContactType { Name = contactGroupProxy.Type }, Group = ConvertProxyModel(contactGroupProxy.Group, org) });
            }

            // Contracts are converted with their links, and the resource-specific CostPerDay is
            // kept on the wrapper.
            if (proxyModel.Contracts != null)
            {
                foreach (var contractProxy in proxyModel.Contracts)
                    resource.Contracts.Add(new ResourceContract { Contract = ConvertProxyModel(contractProxy.Contract, org), CostPerDay = contractProxy.CostPerDay });
            }

            // The proxy's text type string is mapped to ResourceTextType by
            // GetTextTypeFromDescription, and the text comes from TextMember.
            if (proxyModel.Text != null)
            {
                foreach (var textProxy in proxyModel.Text)
                    resource.Text.Add(new ResourceText { Type = GetTextTypeFromDescription<ResourceTextType>(textProxy.Type), Text = textProxy.TextMember });
            }

            // A null element here converts to null and is still wrapped and added, because the
            // null check happens inside the converter.
            if (proxyModel.CustomAttributeValues != null)
            {
                foreach (var customAttributeValueProxy in proxyModel.CustomAttributeValues)
                    resource.CustomAttributeValues.Add(new ResourceCustomAttributeValue { CustomAttributeValue = ConvertProxyModel(customAttributeValueProxy, org) });
            }

            // Link proxies are copied into new link models wrapped in ResourceLink.
            if (proxyModel.Links != null)
            {
                foreach (var linkProxy in proxyModel.Links)
                    resource.Links.Add(new ResourceLink { Link = ConvertProxyModel(linkProxy) });
            }

            // Runs after every section is filled, so the calculation sees the fully assembled
            // resource.
            resource.CalculateMutualAidReadiness();

            return (resource);
        }

        /// <summary>
        /// Returns null for a null proxy. Otherwise it maps scalar fields and builds nested
        /// definition collections, with names and orders taken from the proxy.
        /// </summary>
        private InstanceResourceDefinition ConvertProxyModel(IrisWebServiceV2.ResourceDefinition proxyModel)
        {
            if (proxyModel == null) return null;

            var definition = new InstanceResourceDefinition
            {
                Instance = _instance,
                AssetId = proxyModel.AssetId
            };

            // The proxy's Id goes to FemaId, while the AssetId set above ties the definition to
            // its resource.
            definition.FemaId = proxyModel.Id;
            definition.Name = proxyModel.Name;
            // A numeric cast to an enum does no range check, so a tier value the enum doesn't
            // define is stored as it is.
            definition.Tier = (Tier)proxyModel.Tier;
            // Every definition converted here is marked as published, whatever the service
            // reports.
            definition.IsPublished = true;
            definition.Description = proxyModel.Description;
            definition.Status = new DefinitionStatus { Name = proxyModel.Status, Description = proxyModel.StatusDescription };
            definition.Updated = proxyModel.Updated;
            definition.Category = new Category { Name = proxyModel.Category, Number = proxyModel.CategoryNumber };
            definition.CoreCapabilityPrimary = new CoreCapability { Name = proxyModel.PrimaryCoreCapability };
            definition.Kind = new Belrelin.Core.Model.Resource.Kind { Name = proxyModel.Kind };
            definition.OverallFunction = proxyModel.OverallFunction;
            definition.CompositionOrdering = proxyModel.CompositionOrdering;
            // All list properties start empty; the ones not filled below stay empty for callers.
            definition.CoreCapabilities = new List<Belrelin.Core.Model.Resource.DefinitionResourceCoreCapability>();
            definition.Capabilities = new List<Belrelin.Core.Model.Resource.DefinitionResourceCapability>();
            definition.Comments = new List<Belrelin.Core.Model.Resource.DefinitionResourceComment>();
            definition.References = new List<Belrelin.Core.Model.Resource.DefinitionResourceReference>();
            definition.Notes = new List<Belrelin.Core.Model.Resource.DefinitionResourceNote>();
            definition.Files = new List<Belrelin.Core.Model.Resource.DefinitionResourceFile>();
            definition.Links = new List<Belrelin.Core.Model.Resource.DefinitionResourceLink>();

            // The secondary core capability is set only for a non-empty name; otherwise it keeps
            // its default.
            if(!string.IsNullOrEmpty(proxyModel.SecondaryCoreCapability))
            {
                definition.CoreCapabilitySecondary = new CoreCapability { Name = proxyModel.SecondaryCoreCapability };
            }

            // Unlike the optional resource sections, these collections are enumerated directly, so
            // the proxy must supply them non-null, even if empty.
            foreach (var coreCapabilityProxy in proxyModel.SupportingCoreCapabilities)
            {
                definition.CoreCapabilities.Add(new Belrelin.Core.Model.Resource.DefinitionResourceCoreCapability { CoreCapability = new CoreCapability { Name = coreCapabilityProxy.Name } });
            }

            foreach (var capabilityProxy in proxyModel.Capabilities)
            {
                // Component and metric are wrapped as name-only objects, while Ability, Order and
                // Notes are copied directly.
                var capability = new Belrelin.Core.Model.Resource.DefinitionResourceCapability
                {
                    Order = capabilityProxy.Order,
                    Capability = new Belrelin.Core.Model.Resource.Capability { Component = new Belrelin.Core.Model.Resource.Component { Name = capabilityProxy.Component },  Metric = new Belrelin.Core.Model.Resource.Metric { Name = capabilityProxy.Metric }, Ability = capabilityProxy.Ability },
                    Notes = capabilityProxy.Notes,
                    Types = new List<Belrelin.Core.Model.Resource.DefinitionResourceCapabilityType>()
                };
                
                foreach (var typeProxy in capabilityProxy.Types)
                {
                    // Both TypeId and the type's Id reuse the proxy's Order; for example, a type
                    // with Order 3 gets TypeId 3, Id 3 and Order 3.
                    capability.Types.Add(new Belrelin.Core.Model.Resource.DefinitionResourceCapabilityType { TypeId = typeProxy.Order, Type = new Belrelin.Core.Model.DefinitionType { Id = typeProxy.Order, Name = typeProxy.Type, Order = typeProxy.Order }, Attribute = typeProxy.Attribute });
                }
                
                definition.Capabilities.Add(capability);
            }

            // Comments, references and notes keep the service's Order value alongside their text.
            foreach (var commentProxy in proxyModel.Comments)
            {
                definition.Comments.Add(new  Belrelin.Core.Model.Resource.DefinitionResourceComment { Order = commentProxy.Order, Comment = commentProxy.Comment });
            }

            foreach (var referenceProxy in proxyModel.References)
            {
                definition.References.Add(new Belrelin.Core.Model.Resource.DefinitionResourceReference { Order = referenceProxy.Order, Reference = referenceProxy.Reference });
            }

            foreach (var noteProxy in proxyModel.Notes)
            {
                definition.Notes.Add(new Belrelin.Core.Model.Resource.DefinitionResourceNote { Order = noteProxy.Order, Note = noteProxy.Note });
            }

            return (definition);
        }

        /// <summary>
        /// Copies the certification fields with the shared org; a null link list leaves Links
        /// empty.
        /// </summary>
        private static Certification ConvertProxyModel(IrisWebServiceV2.Certification proxyModel, Org org)
        {
            var model = new Iris.Core.Model.Certification
            {
                Id = proxyModel.Id,
                OrgId = org.Id,
                Org = org,
                Name = proxyModel.Name,
                Description = proxyModel.Description,
                Links = new List<CertificationLink>()
            };

            if (proxyModel.Links != null)
            {
                foreach (var linkProxy in proxyModel.Links)
                    model.Links.Add(new CertificationLink { Link = ConvertProxyModel(linkProxy) });
            }

            return model;
        }

        /// <summary>
        /// Like the resource header but without Alias; it returns null for a null proxy.
        /// </summary>
        private InstancePersonHeader ConvertProxyModel(IrisWebServiceV2.PersonHeader proxyModel)
        {
            if (proxyModel == null) return null;

            return (new InstancePersonHeader
            {
                InstanceId = _instance.Id,
                InstanceName = _instance.Name,
                OrgId = ConvertToInternalOrgId(proxyModel.OrgId),
                OrgName = proxyModel.OrgName,
                AssetId = proxyModel.Id,
                AssetName = proxyModel.Name,
                Status = proxyModel.Status
            });
        }

        /// <summary>
        /// Assembles a full person in the same order as a resource: scalars, then optional
        /// sections, then readiness.
        /// </summary>
        private InstancePerson ConvertProxyModel(IrisWebServiceV2.Person proxyModel)
        {
            if (proxyModel == null) return null;

            // A single Org is shared by the contact, supervisor, locations, training and custom
            // attributes converted below.
            var org = new Org { Id = ConvertToInternalOrgId(proxyModel.OrgId), Name = proxyModel.OrgName };
            // StatusId is -1 while the status name comes from the proxy, and every collection
            // starts as an empty list.
            var person = new InstancePerson
            {
                Instance = _instance,
                Id = proxyModel.Id,
                Name = proxyModel.Name,
                OrgId = org.Id,
                Org = org,
                StatusId = -1,
                Status = new AssetStatus { Name = proxyModel.Status },
                MinimumLeadTime = proxyModel.MinimumLeadTime,
                MaximumDeploymentTime = proxyModel.MaximumDeploymentTime,
                Positions = new List<PersonPosition>(),
                Training = new List<PersonTraining>(),
                Contracts = new List<PersonContract>(),
                Text = new List<PersonText>(),
                CustomAttributeValues = new List<PersonCustomAttributeValue>(),
                Links = new List<PersonLink>()
            };

            // Contact and supervisor both use the Contact converter, and each id is copied before
            // conversion.
            if (proxyModel.Contact != null)
            {
                person.ContactId = proxyModel.Contact.Id;
                person.Contact = ConvertProxyModel(proxyModel.Contact, org);
            }

            if (proxyModel.Supervisor != null)
            {
                person.SupervisorId = proxyModel.Supervisor.Id;
                person.Supervisor = ConvertProxyModel(proxyModel.Supervisor, org);
            }

            // Locations are converted with the shared org only when present, as for resources.
            if (proxyModel.HomeLocation != null)
            {
                person.HomeLocationId = proxyModel.HomeLocation.Id;
                person.HomeLocation = ConvertProxyModel(proxyModel.HomeLocation, org);
            }

            if (proxyModel.PresentLocation != null)
            {
                person.PresentLocationId = proxyModel.PresentLocation.Id;
                person.PresentLocation = ConvertProxyModel(proxyModel.PresentLocation, org);
            }

            if (proxyModel.Positions != null)
            {
                // Each position reads Definition.DefinitionId directly, so every position proxy
                // must carry a definition. The position type is carried by name only.
                foreach (var positionProxy in proxyModel.Positions)
                    person.Positions.Add(new PersonPosition { DefinitionId = positionProxy.Definition.DefinitionId, Definition = ConvertProxyModel(positionProxy.Definition), Type = new Belrelin.Core.Model.DefinitionType { Name = positionProxy.Type } });
            }

            if (proxyModel.Training != null)
            {
                // Training entries keep their own number and expiry around the converted Training.
                foreach (var trainingProxy in proxyModel.Training)
                    person.Training.Add(new PersonTraining { Training = ConvertProxyModel(trainingProxy.Training, org), Number = trainingProxy.Number, Expires = trainingProxy.Expires });
            }

            // Person contracts keep CostPerDay on the wrapper, as resource contracts do.
            if (proxyModel.Contracts != null)
            {
                foreach (var contractProxy in proxyModel.Contracts)
                    person.Contracts.Add(new PersonContract { Contract = ConvertProxyModel(contractProxy.Contract, org), CostPerDay = contractProxy.CostPerDay });
            }

            if (proxyModel.Text != null)
            {
                // Text types are mapped through GetTextTypeFromDescription with PersonTextType.
                foreach (var textProxy in proxyModel.Text)
                    person.Text.Add(new PersonText { Type = GetTextTypeFromDescription<PersonTextType>(textProxy.Type), Text = textProxy.TextMember });
            }

            // A null custom attribute proxy still produces a wrapper holding null.
            if (proxyModel.CustomAttributeValues != null)
            {
                foreach (var customAttributeValueProxy in proxyModel.CustomAttributeValues)
                    person.CustomAttributeValues.Add(new PersonCustomAttributeValue { CustomAttributeValue = ConvertProxyModel(customAttributeValueProxy, org) });
            }

            if (proxyModel.Links != null)
            {
                foreach (var linkProxy in proxyModel.Links)
                    person.Links.Add(new PersonLink { Link = ConvertProxyModel(linkProxy) });
            }

            // Called last so it sees every position, training and other section already attached.
            person.CalculateMutualAidReadiness();

            return (person);
        }

        /// <summary>
        /// Enum.Parse turns the type string into TrainingType. It is case-sensitive here, so a name
        /// that doesn't match throws ArgumentException and the whole person conversion fails.
        /// </summary>
        private static Training ConvertProxyModel(IrisWebServiceV2.Training proxyModel, Org org)
        {
            var model = new Iris.Core.Model.Training
            {
                Id = proxyModel.Id,
                OrgId = org.Id,
                Org = org,
                Type = (TrainingType)Enum.Parse(typeof(TrainingType), proxyModel.Type),
                Name = proxyModel.Name,
                Description = proxyModel.Description,
                Links = new List<TrainingLink>()
            };

            if (proxyModel.Links != null)
            {
                foreach (var linkProxy in proxyModel.Links)
                    model.Links.Add(new TrainingLink { Link = ConvertProxyModel(linkProxy) });
            }

            return model;
        }

        /// <summary>
        /// Mirrors the resource definition converter but adds team, unit and individual flags and
        /// builds types, categories and ordering specifications instead of capabilities.
        /// </summary>
        private InstancePersonDefinition ConvertProxyModel(IrisWebServiceV2.PersonDefinition proxyModel)
        {
            if (proxyModel == null) return null;

            var definition = new InstancePersonDefinition
            {
                Instance = _instance,
                AssetId = proxyModel.AssetId
            };

            definition.FemaId = proxyModel.Id;
            definition.Name = proxyModel.Name;
            // The unchecked enum cast here matches the resource definition's.
            definition.Tier = (Tier)proxyModel.Tier;
            // Always marked as published.
            definition.IsPublished = true;
            definition.Status = new DefinitionStatus { Name = proxyModel.Status, Description = proxyModel.StatusDescription };
            definition.Updated = proxyModel.Updated;
            definition.Category = new Category { Name = proxyModel.Category, Number = proxyModel.CategoryNumber };
            definition.CoreCapabilityPrimary = new CoreCapability { Name = proxyModel.PrimaryCoreCapability };
            definition.IsIndividual = proxyModel.IsIndividual;
            definition.IsWithTeam = proxyModel.IsWithTeam;
            definition.Team = proxyModel.Team;
            definition.IsWithUnit = proxyModel.IsWithUnit;
            definition.Unit = proxyModel.Unit;
            definition.CoreCapabilities = new List<Belrelin.Core.Model.Position.DefinitionPositionCoreCapability>();
            definition.Types = new List<Belrelin.Core.Model.Position.DefinitionPositionType>();
            definition.Categories = new List<Belrelin.Core.Model.Position.DefinitionPositionCategory>();
            definition.OrderingSpecifications =  new List<Belrelin.Core.Model.Position.DefinitionPositionOrdering>();
            definition.References = new List<Belrelin.Core.Model.Position.DefinitionPositionReference>();
            definition.Notes = new List<Belrelin.Core.Model.Position.DefinitionPositionNote>();
            definition.Files = new List<Belrelin.Core.Model.Position.DefinitionPositionFile>();
            definition.Links = new List<Belrelin.Core.Model.Position.DefinitionPositionLink>();

            // Sets the secondary core capability only when the name is non-empty.
            if(!string.IsNullOrEmpty(proxyModel.SecondaryCoreCapability))
            {
                definition.CoreCapabilitySecondary = new CoreCapability { Name = proxyModel.SecondaryCoreCapability };
            }

            // These collections are enumerated without null checks, so the service must send them,
            // even if empty.
            foreach (var coreCapabilityProxy in proxyModel.SupportingCoreCapabilities)
            {
                definition.CoreCapabilities.Add(new Belrelin.Core.Model.Position.DefinitionPositionCoreCapability { CoreCapability = new CoreCapability { Name = coreCapabilityProxy.Name } });
            }

            foreach (var typeProxy in proxyModel.Types)
            {
                // TypeId and the type's Id again reuse the Order value, and Description is copied
                // directly.
                definition.Types.Add(new Belrelin.Core.Model.Position.DefinitionPositionType { TypeId = typeProxy.Order, Type = new Belrelin.Core.Model.DefinitionType { Id = typeProxy.Order, Name = typeProxy.Type, Order = typeProxy.Order }, Description = typeProxy.Description });
            }

            foreach (var categoryProxy in proxyModel.Categories)
            {
                // Each category gets its own list of per-type criteria, with type ids taken from
                // each type's Order.
                var category = new Belrelin.Core.Model.Position.DefinitionPositionCategory
                {
                    Order = categoryProxy.Order,
                    Category = new Belrelin.Core.Model.Position.CriteriaCategory { Name = categoryProxy.Category },
                    Notes = categoryProxy.Notes,
                    Types = new List<Belrelin.Core.Model.Position.DefinitionPositionCategoryType>()
                };
                
                foreach (var typeProxy in categoryProxy.Types)
                {
                    category.Types.Add(new Belrelin.Core.Model.Position.DefinitionPositionCategoryType { TypeId = typeProxy.Order, Type = new Belrelin.Core.Model.DefinitionType { Id = typeProxy.Order, Name = typeProxy.Type, Order = typeProxy.Order }, Criteria = typeProxy.Criteria });
                }
                
                definition.Categories.Add(category);
            }

            // Ordering specifications, references and notes are copied with their service-given
            // Order.
            foreach (var orderingProxy in proxyModel.OrderingSpecifications)
            {
                definition.OrderingSpecifications.Add(new Belrelin.Core.Model.Position.DefinitionPositionOrdering { Order = orderingProxy.Order, Specification = orderingProxy.Specification });
            }

            foreach (var referenceProxy in proxyModel.References)
            {
                definition.References.Add(new Belrelin.Core.Model.Position.DefinitionPositionReference { Order = referenceProxy.Order, Reference = referenceProxy.Reference });
            }

            foreach (var noteProxy in proxyModel.Notes)
            {
                definition.Notes.Add(new Belrelin.Core.Model.Position.DefinitionPositionNote { Order = noteProxy.Order, Note = noteProxy.Note });
            }

            return (definition);
        }
    }
}

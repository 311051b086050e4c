/*
 * Builds the WebEOC data operations for one WebEOC instance from the records in the local
 * repository. InitializeDataOperations fetches one set of operations and passes it to every
 * registration call. It registers delete operations first, then add operations, then update
 * operations. Most calls send the keys or entities currently held locally for a given WebEocType.
 * Join records are keyed by comma-joined id strings, and the same key format is reused across the
 * delete, add and update registrations for each type.
 */
using LinqKit;
using Miroro.Common.Core.Infrastructure;
using Iris.Hub.Core.Model;
using Iris.Core.Model;
using RestSharp;
using System.Data.SqlTypes;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using ModelEntity = Miroro.Common.Core.Model.ModelEntity;
using Link = Miroro.Common.Core.Model.Link;
using CoreCapability = Belrelin.Core.Model.CoreCapability;
using DefinitionResource = Belrelin.Core.Model.Resource.DefinitionResource;

namespace Iris.Core.Infrastructure
{
    using WebEoc = Iris.Core.Model.WebEoc;

    public partial class WebEocClient : InfrastructureService, IWebEocClient, IScheduledTask
    {
        /// <summary>
        /// Fills the operations for every WebEocType this client syncs, handling each type in turn
        /// within each of the three phases. Each registration takes a LINQ projection over
        /// _repository.GetAll, so what it sends depends on what the repository returns when the
        /// query runs.
        /// </summary>
        private void InitializeDataOperations(WebEoc webEoc)
        {
            // Fetched once; every delete, add and update registration below receives this same
            // object. The delete helpers get only this object and no webEoc.
            var data = GetDataOperations(webEoc);
            // Keys are taken only from certifications reached through a resource, as strings.
            // Distinct drops repeats when several resources share one certification.
            InitializeDeleteOperations(WebEocType.Certification, data,
                _repository.GetAll<Resource>().SelectMany(r => r.Certifications.Select(rc => rc.CertificationId.ToString())).Distinct());
            // A contact can belong to a resource directly or through one of its contact groups, so
            // both paths are merged before Distinct. A contact that is linked both ways, or shared
            // by many resources, yields one key.
            InitializeDeleteOperations(WebEocType.Contact, data,
                _repository.GetAll<Resource>()
                    .SelectMany(r => r.Contacts.Select(rc => rc.ContactId.ToString())
                        .Concat(r.ContactGroups.SelectMany(cg => cg.Group.Contacts.Select(cgc => cgc.JoinId.ToString()))))
                    .Distinct());
            // Only groups attached to at least one resource contribute keys.
            InitializeDeleteOperations(WebEocType.ContactGroup, data, _repository.GetAll<Resource>()
                .SelectMany(r => r.ContactGroups.Select(rc => rc.GroupId.ToString())).Distinct());
            InitializeDeleteOperations(WebEocType.Contract, data,
                _repository.GetAll<Resource>().SelectMany(r => r.Contracts.Select(rc => rc.JoinId.ToString()))
                    .Distinct());
            InitializeDeleteOperations(WebEocType.CustomAttributeValue, data,
                _repository.GetAll<Resource>()
                    .SelectMany(r => r.CustomAttributeValues.Select(rc => rc.JoinId.ToString())).Distinct());
            // With only a type argument and no key list, the keys for this type are left to the
            // generic helper.
            InitializeDeleteOperations<Resource>(WebEocType.Resource, data);
            // Composite key in the form "ParentId,CertificationId,Id". For example, resource 5,
            // certification 12 and join row 40 give "5,12,40". The update at 141 builds the same
            // format from the resource side.
            InitializeDeleteOperations(WebEocType.ResourceCertification, data, _repository.GetAll<ResourceCertification>().Select(m => m.ParentId + "," + m.CertificationId + "," + m.Id));
            // The resource-to-child join types here and at 43, 47, 48 and 51 go through a generic
            // helper keyed only by the join type.
            InitializeChildJoinDeleteOperations<ResourceContact>(WebEocType.ResourceContact, data);
            InitializeChildJoinDeleteOperations<ResourceContactGroup>(WebEocType.ResourceContactGroup, data);
            // Three-part key of resource id, the group join's JoinId and the membership's JoinId.
            // One contact in two groups of the same resource therefore yields two different keys.
            InitializeDeleteOperations(WebEocType.ResourceContactGroupContact, data,
                _repository.GetAll<Resource>()
                    .SelectMany(r => r.ContactGroups.SelectMany(cg => cg.Group.Contacts.Select(cgc => r.Id + "," + cg.JoinId + "," + cgc.JoinId))));
            InitializeChildJoinDeleteOperations<ResourceContract>(WebEocType.ResourceContract, data);
            InitializeChildJoinDeleteOperations<ResourceCustomAttributeValue>(WebEocType.ResourceCustomAttributeValue, data);
            // Two-part key of resource id and capability JoinId, one per capability of the
            // resource's definition.
            InitializeDeleteOperations(WebEocType.ResourceDefinitionCoreCapability, data,
                _repository.GetAll<Resource>().SelectMany(r => r.Definition.CoreCapabilities.Select(rc => r.Id + "," + rc.JoinId)));
            InitializeChildJoinDeleteOperations<ResourceLink>(WebEocType.ResourceLink, data);
            // The add phase mirrors the delete phase, but it passes entities or org-tagged keys
            // instead of bare id strings, along with webEoc.
            InitializeAddOperations(WebEocType.Certification, webEoc, data, _repository.GetAll<Resource>()
                .SelectMany(r => r.Certifications.Select(rc => rc.Certification)).Distinct());
            // Entities from both contact paths are merged and de-duplicated, matching the key
            // sources used for Contact deletes at 27.
            InitializeAddOperations(WebEocType.Contact, webEoc, data, _repository.GetAll<Resource>()
                .SelectMany(r =>
                    r.Contacts.Select(rc => rc.Contact).Concat(
                        r.ContactGroups.SelectMany(cg => cg.Group.Contacts.Select(cgc => cgc.Join))))
                .Distinct());
            InitializeAddOperations(WebEocType.ContactGroup, webEoc, data,
                _repository.GetAll<Resource>()
                    .SelectMany(r => r.ContactGroups.Select(rc => rc.Group)).Distinct());
            InitializeAddOperations(WebEocType.Contract, webEoc, data, _repository.GetAll<Resource>()
                .SelectMany(r => r.Contracts.Select(rc => rc.Join)).Distinct());
            // Each value is wrapped with the org of its parent resource, so the org travels with
            // the key.
            InitializeAddOperations(WebEocType.CustomAttributeValue, webEoc, data, _repository.GetAll<Resource>()
                .SelectMany(r => r.CustomAttributeValues.Select(rc => new ModelOrgJoin
                {
                    OrgId = rc.Parent.OrgId,
                    InternalIds = rc.JoinId.ToString(),
                }
                )).Distinct());
            InitializeAddOperations<Resource>(WebEocType.Resource, webEoc, data);
            // Same "ParentId,CertificationId,Id" key as at 41, tagged with the parent resource's
            // OrgId.
            InitializeAddOperations(WebEocType.ResourceCertification, webEoc, data, _repository.GetAll<ResourceCertification>().Select(m => new ModelOrgJoin
            {
                OrgId = m.Parent.OrgId,
                InternalIds = m.ParentId + "," + m.CertificationId + "," + m.Id,
            }));
            // The three type arguments name the join, its parent (always Resource) and the joined
            // target type.
            InitializeChildAddOperations<ResourceContact, Resource, ContactType>(WebEocType.ResourceContact, webEoc, data);
            InitializeChildAddOperations<ResourceContactGroup, Resource, ContactType>(WebEocType.ResourceContactGroup, webEoc, data);
            // Same three-part key as at 44; OrgId comes from the owning resource, not from the
            // group or the contact.
            InitializeAddOperations(WebEocType.ResourceContactGroupContact, webEoc, data, _repository.GetAll<Resource>()
                .SelectMany(r => r.ContactGroups.SelectMany(cg => cg.Group.Contacts.Select(cgc => new ModelOrgJoin
                {
                    OrgId = r.OrgId,
                    InternalIds = r.Id + "," + cg.JoinId + "," + cgc.JoinId,
                }))));
            InitializeChildAddOperations<ResourceContract, Resource, Contract>(WebEocType.ResourceContract, webEoc, data);
            InitializeChildAddOperations<ResourceCustomAttributeValue, Resource, CustomAttributeValue>(WebEocType.ResourceCustomAttributeValue, webEoc, data);
            // Same key as at 49, tagged with the resource's org.
            InitializeAddOperations(WebEocType.ResourceDefinitionCoreCapability, webEoc, data, _repository.GetAll<Resource>()
                .SelectMany(r => r.Definition.CoreCapabilities.Select(rc => new ModelOrgJoin
                {
                    OrgId = r.OrgId,
                    InternalIds = r.Id + "," + rc.JoinId,
                })));
            InitializeChildAddOperations<ResourceLink, Resource, Link>(WebEocType.ResourceLink, webEoc, data);
            // Plain update registrations for the standalone entity types, driven only by the type
            // argument.
            InitializeUpdateOperations<Certification>(WebEocType.Certification, webEoc, data);
            InitializeUpdateOperations<Contact>(WebEocType.Contact, webEoc, data);
            InitializeUpdateOperations<ContactGroup>(WebEocType.ContactGroup, webEoc, data);
            InitializeUpdateOperations<Contract>(WebEocType.Contract, webEoc, data);
            InitializeUpdateOperations<Resource>(WebEocType.Resource, webEoc, data);
            // ModelOrgLogJoin adds a target: here each custom attribute value points at its parent
            // CustomAttribute by ParentId.
            InitializeUpdateOperations(WebEocType.CustomAttributeValue, webEoc, data, _repository.GetAll<CustomAttributeValue>().Select(m => new ModelOrgLogJoin
            {
                OrgId = m.Parent.OrgId,
                InternalIds = m.Id.ToString(),
                TargetType = typeof(CustomAttribute).Name,
                TargetKeys = m.ParentId.ToString()
            }));
            // Resource is registered for updates several times, once per related entity. This one
            // links to the definition, and the Where drops resources without one, so TargetKeys
            // always holds an id.
            InitializeUpdateOperations(WebEocType.Resource, webEoc, data, _repository.GetAll<Resource>().Where(r => r.DefinitionId != null).Select(r => new ModelOrgLogJoin
            {
                OrgId = r.OrgId,
                InternalIds = r.Id.ToString(),
                TargetType = typeof(DefinitionResource).Name,
                TargetKeys = r.DefinitionId.ToString()
            }));
            // Links each resource to its owner. Resources without an owner are skipped.
            InitializeUpdateOperations(WebEocType.Resource, webEoc, data, _repository.GetAll<Resource>().Where(r => r.OwnerId != null).Select(r => new ModelOrgLogJoin
            {
                OrgId = r.OrgId,
                InternalIds = r.Id.ToString(),
                TargetType = typeof(Owner).Name,
                TargetKeys = r.OwnerId.ToString()
            }));
            // Home and present locations (120, 127) both use the Location type name. A resource
            // with both set produces two entries that differ only in TargetKeys.
            InitializeUpdateOperations(WebEocType.Resource, webEoc, data, _repository.GetAll<Resource>().Where(r => r.HomeLocationId != null).Select(r => new ModelOrgLogJoin
            {
                OrgId = r.OrgId,
                InternalIds = r.Id.ToString(),
                TargetType = typeof(Location).Name,
                TargetKeys = r.HomeLocationId.ToString()
            }));
            InitializeUpdateOperations(WebEocType.Resource, webEoc, data, _repository.GetAll<Resource>().Where(r => r.PresentLocationId != null).Select(r => new ModelOrgLogJoin
            {
                OrgId = r.OrgId,
                InternalIds = r.Id.ToString(),
                TargetType = typeof(Location).Name,
                TargetKeys = r.PresentLocationId.ToString()
            }));
            // Links each resource to its manufacturer, skipping resources without one.
            InitializeUpdateOperations(WebEocType.Resource, webEoc, data, _repository.GetAll<Resource>().Where(r => r.ManufacturerId != null).Select(r => new ModelOrgLogJoin
            {
                OrgId = r.OrgId,
                InternalIds = r.Id.ToString(),
                TargetType = typeof(Manufacturer).Name,
                TargetKeys = r.ManufacturerId.ToString()
            }));
            // Key matches the format at 41; the target is the resource itself, identified by its
            // own id.
            InitializeUpdateOperations(WebEocType.ResourceCertification, webEoc, data, _repository.GetAll<Resource>().SelectMany(r => r.Certifications.Select(rc => new ModelOrgLogJoin
            {
                OrgId = r.OrgId,
                InternalIds = r.Id + "," + rc.CertificationId + "," + rc.Id,
                TargetType = typeof(Resource).Name,
                TargetKeys = r.Id.ToString(),
            })));
            // Two-part key of resource id and ContactId. The target is the contact, so TargetKeys
            // repeats the second part of the key.
            InitializeUpdateOperations(WebEocType.ResourceContact, webEoc, data, _repository.GetAll<Resource>().SelectMany(r => r.Contacts.Select(rc => new ModelOrgLogJoin
            {
                OrgId = r.OrgId,
                InternalIds = r.Id + "," + rc.ContactId,
                TargetType = typeof(Contact).Name,
                TargetKeys = rc.ContactId.ToString(),
            })));
            // Same pattern as for contacts: the group id is both the second key part and the
            // target key.
            InitializeUpdateOperations(WebEocType.ResourceContactGroup, webEoc, data, _repository.GetAll<Resource>().SelectMany(r => r.ContactGroups.Select(rc => new ModelOrgLogJoin
            {
                OrgId = r.OrgId,
                InternalIds = r.Id + "," + rc.GroupId,
                TargetType = typeof(ContactGroup).Name,
                TargetKeys = rc.GroupId.ToString(),
            })));
            // Same three-part key as at 44 and 79, but the target is the containing group, not the
            // individual contact.
            InitializeUpdateOperations(WebEocType.ResourceContactGroupContact, webEoc, data, _repository.GetAll<Resource>().SelectMany(r => r.ContactGroups.SelectMany(cg => cg.Group.Contacts.Select(cgc => new ModelOrgLogJoin
            {
                OrgId = r.OrgId,
                InternalIds = r.Id + "," + cg.JoinId + "," + cgc.JoinId,
                TargetType = typeof(ContactGroup).Name,
                TargetKeys = cg.GroupId.ToString(),
            }))));
            // Contract joins target their own resource rather than the contract.
            InitializeUpdateOperations(WebEocType.ResourceContract, webEoc, data, _repository.GetAll<Resource>().SelectMany(r => r.Contracts.Select(rc => new ModelOrgLogJoin
            {
                OrgId = r.OrgId,
                InternalIds = r.Id + "," + rc.JoinId,
                TargetType = typeof(Resource).Name,
                TargetKeys = r.Id.ToString(),
            })));
            // TargetKeys reuses the capability JoinId that already forms the second part of
            // InternalIds.
            InitializeUpdateOperations(WebEocType.ResourceDefinitionCoreCapability, webEoc, data, _repository.GetAll<Resource>().SelectMany(r => r.Definition.CoreCapabilities.Select(rc => new ModelOrgLogJoin
            {
                OrgId = r.OrgId,
                InternalIds = r.Id + "," + rc.JoinId,
                TargetType = typeof(CoreCapability).Name,
                TargetKeys = rc.JoinId.ToString(),
            })));
            // Link joins, like certifications and contracts, target their own resource by its id.
            InitializeUpdateOperations(WebEocType.ResourceLink, webEoc, data, _repository.GetAll<Resource>().SelectMany(r => r.Links.Select(rc => new ModelOrgLogJoin
            {
                OrgId = r.OrgId,
                InternalIds = r.Id + "," + rc.JoinId,
                TargetType = typeof(Resource).Name,
                TargetKeys = r.Id.ToString(),
            })));
        }
    }
}

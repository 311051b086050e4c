/*
 * Supplies a table that maps each importable model type to the type that imports it. Most entries
 * map to a generic handler closed over the model type, some to a dedicated handler class, a few to
 * a service interface, and a block of file and password types to null. Build returns a new
 * dictionary on each call, so a caller may change its copy without affecting later calls.
 */
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Position;
using Belrelin.Core.Model.Resource;
using System.Collections.Generic;

namespace Iris.Mvc.Infrastructure
{
    /// <summary>
    /// Implements IImportHandlerBuilder; the class declares no state, so every Build call yields an
    /// equal table.
    /// </summary>
    class ImportHandlerBuilder : IImportHandlerBuilder
    {
        /// <summary>
        /// Keys must be unique: listing a model type twice in the initializer makes Build throw
        /// ArgumentException at run time rather than overriding the earlier entry. Values are
        /// types, not instances, so nothing is constructed here; whatever reads the table decides
        /// how to create or resolve each handler.
        /// </summary>
        public IDictionary<System.Type, System.Type> Build()
        {
            // To change how a model type is imported, swap its value for another handler type,
            // keeping generic handlers closed over the same type as their key, as
            // ImportModelEntityReuseHandler<Target> is for Target. A null entry keeps a type
            // present as a key while giving it no handler type, which differs from leaving the
            // type out of the table.
            return new Dictionary<System.Type, System.Type>
            {
                { typeof(Link), typeof(ImportHandler<Link>)},
                { typeof(Certification), typeof(ImportModelOrgEntityReuseOrAddHandler<Certification>)},
                { typeof(Contact), typeof(ImportModelOrgEntityReuseOrAddHandler<Contact>)},
                { typeof(ContactGroup), typeof(ImportModelOrgEntityReusePartialOrAddHandler<ContactGroup>)},
                { typeof(Contract), typeof(ImportModelOrgEntityReuseOrAddHandler<Contract>)},
                { typeof(CustomAttribute), typeof(ImportModelOrgEntityReuseOrAddHandler<CustomAttribute>)},
                { typeof(CustomAttributeValue), typeof(ImportModelChildEntityReuseOrAddHandler<CustomAttributeValue>)},
                { typeof(Location), typeof(ImportModelOrgEntityReuseOrAddHandler<Location>)},
                { typeof(Manufacturer), typeof(ImportModelOrgEntityReusePartialOrAddHandler<Manufacturer>)},
                { typeof(ManufacturerModel), typeof(ImportModelChildEntityReuseOrAddHandler<ManufacturerModel>)},
                { typeof(Owner), typeof(ImportModelOrgEntityReusePartialOrAddHandler<Owner>)},
                { typeof(ResetQuestion), typeof(ImportModelEntityReuseOrAddHandler<ResetQuestion>)},
                { typeof(Role), typeof(ImportModelEntityReuseOrAddHandler<Role>)},
                { typeof(WebEoc), typeof(ImportModelEntityReuseOrAddHandler<WebEoc>)},
                { typeof(MissionArea), typeof(ImportModelEntityReuseOrAddHandler<MissionArea>)},
                { typeof(CoreCapability), typeof(ImportModelEntityReuseOrAddHandler<CoreCapability>)},
                { typeof(Category), typeof(CategoryImportHandler)},
                { typeof(DefinitionType), typeof(DefinitionTypeImportHandler)},
                { typeof(Kind), typeof(ImportModelEntityReuseOrAddHandler<Kind>)},
                { typeof(Component), typeof(ImportModelEntityReuseOrAddHandler<Component>)},
                { typeof(Metric), typeof(ImportModelEntityReuseOrAddHandler<Metric>)},
                { typeof(CriteriaCategory), typeof(ImportModelEntityReuseOrAddHandler<CriteriaCategory>)},
                { typeof(Target), typeof(ImportModelEntityReuseHandler<Target>)},
                { typeof(Operation), typeof(ImportModelEntityReuseHandler<Operation>)},
                { typeof(ContactType), typeof(ImportModelEntityReuseHandler<ContactType>)},
                { typeof(PhoneType), typeof(ImportModelEntityReuseHandler<PhoneType>)},
                { typeof(DefinitionStatus), typeof(ImportModelEntityReuseHandler<DefinitionStatus>)},
                { typeof(AssetStatus), typeof(ImportModelEntityReuseHandler<AssetStatus>)},
                { typeof(Capability), typeof(ICapabilityService)},
                { typeof(DefinitionResource), typeof(DefinitionImportHandler<DefinitionResource>)},
                { typeof(DefinitionPosition), typeof(DefinitionImportHandler<DefinitionPosition>)},
                { typeof(Org), typeof(IOrgService)},
                { typeof(ContactPhone), typeof(ContactPhoneImportHandler)},
                { typeof(Resource), typeof(IResourceService)},
                { typeof(ResourceContact), typeof(ResourceContactSubService<ResourceContact>)},
                { typeof(ResourceContactGroup), typeof(ResourceContactSubService<ResourceContactGroup>)},
                { typeof(Person), typeof(IPersonService)},
                { typeof(User), typeof(IUserService)},
                // don't import these.
                { typeof(CertificationFile), null},
                { typeof(ContractFile), null},
                { typeof(PersonFile), null},
                { typeof(PersonTrainingFile), null},
                { typeof(ResourceFile), null},
                { typeof(UserPassword), null}
            };
        }
    }
}

/*
 * Resource asset service built on IAssetService<Resource, DefinitionResource> together with the
 * file and link services. Besides the definition, certification, manufacturer and owner services,
 * it exposes per-resource child services.
 */
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Belrelin.Core.Model.Resource;

namespace Iris.Core.Model
{
    public interface IResourceService : IAssetService<Resource, DefinitionResource>, IFileService<Resource, ResourceFile>, ILinkService<Resource, ResourceLink>
    {
        IDefinitionResourceService DefinitionResource { get; }
        ICertificationService Certification { get; }
        IManufacturerService Manufacturer { get; }
        IOwnerService Owner { get; }

        IModelChildService<Resource, ResourceCertification> ResourceCertification { get; }
        /// <summary>
        /// Contacts and contact groups use the same ResourceContactSubService with different type
        /// arguments, while certifications, contracts and texts use IModelChildService.
        /// </summary>
        ResourceContactSubService<ResourceContact> ResourceContact { get; }
        ResourceContactSubService<ResourceContactGroup> ResourceContactGroup { get; }
        IModelChildService<Resource, ResourceContract> ResourceContract { get; }
        IModelChildService<Resource, ResourceText> ResourceText { get; }
        AssetCustomAttributeValueSubService<Resource, ResourceCustomAttributeValue> ResourceCustomAttributeValue { get; }
    }
}

/*
 * Defines the resource-definition service, which combines the shared definition operations with
 * file and link handling for DefinitionResource. It exposes sub-services for core capabilities,
 * capabilities, comments, references and notes, and adds lookups of kinds, components, metrics and
 * capabilities.
 */
using System.Collections.Generic;
using Miroro.Common.Core.Model;

namespace Belrelin.Core.Model.Resource
{
    public interface IDefinitionResourceBaseService : IDefinitionBaseService, IFileService<DefinitionResource, DefinitionResourceFile>, ILinkService<DefinitionResource, DefinitionResourceLink>
    {
        IModelChildService<DefinitionResource, DefinitionResourceCoreCapability> CoreCapability { get; }
        DefinitionResourceCapabilitySubService Capability { get; }
        DefinitionResourceCommentSubService Comment { get; }
        DefinitionResourceReferenceSubService Reference { get; }
        DefinitionResourceNoteSubService Note { get; }

        IEnumerable<Kind> GetKinds();
        IEnumerable<Component> GetComponents();
        IEnumerable<Metric> GetMetrics();
        IEnumerable<Capability> GetCapabilities();
    }
}

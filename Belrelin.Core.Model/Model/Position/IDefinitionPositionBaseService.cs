/*
 * Defines the position-definition service, which combines the shared definition operations with
 * file and link handling for DefinitionPosition. It also exposes sub-services for core
 * capabilities, types, categories, ordering, references and notes, along with a listing of
 * criteria categories.
 */
using System.Collections.Generic;
using Miroro.Common.Core.Model;

namespace Belrelin.Core.Model.Position
{
    public interface IDefinitionPositionBaseService : IDefinitionBaseService, IFileService<DefinitionPosition, DefinitionPositionFile>, ILinkService<DefinitionPosition, DefinitionPositionLink>
    {
        IModelChildService<DefinitionPosition, DefinitionPositionCoreCapability> CoreCapability { get; }
        DefinitionPositionTypeSubService Type { get; }
        DefinitionPositionCategorySubService Category { get; }
        DefinitionPositionOrderingSubService Ordering { get; }
        DefinitionPositionReferenceSubService Reference { get; }
        DefinitionPositionNoteSubService Note { get; }

        IEnumerable<CriteriaCategory> GetCriteriaCategories();
    }
}

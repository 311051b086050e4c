/*
 * Defines the shared contract for definition services, which builds type columns for a definition
 * and lists mission areas, core capabilities, categories and types.
 */
using System.Collections.Generic;

namespace Belrelin.Core.Model
{
    public interface IDefinitionBaseService
    {
        TypeColumns PrepareTypeColumns(Definition def);
        IEnumerable<MissionArea> GetMissionAreas();
        IEnumerable<CoreCapability> GetCoreCapabilities();
        IEnumerable<Category> GetCategories();
        IEnumerable<DefinitionType> GetTypes();
    }
}

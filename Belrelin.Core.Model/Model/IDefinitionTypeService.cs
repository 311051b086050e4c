/*
 * Reference service for DefinitionType; it declares no members beyond
 * INationalTierReferenceService<DefinitionType>.
 */
namespace Belrelin.Core.Model
{
    public interface IDefinitionTypeService : INationalTierReferenceService<DefinitionType>
    {
    }
}

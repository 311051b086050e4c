/*
 * Reference service for DefinitionStatus; it declares no members beyond
 * INationalTierReferenceService<DefinitionStatus>.
 */
namespace Belrelin.Core.Model
{
    public interface IDefinitionStatusService : INationalTierReferenceService<DefinitionStatus>
    {
    }
}

/*
 * Reference service for CriteriaCategory; it declares no members beyond
 * INationalTierReferenceService<CriteriaCategory>.
 */
namespace Belrelin.Core.Model.Position
{
    public interface ICriteriaCategoryService : INationalTierReferenceService<CriteriaCategory>
    {
    }
}

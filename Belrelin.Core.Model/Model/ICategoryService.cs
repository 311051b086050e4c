/*
 * Reference service for Category; it declares no members beyond
 * INationalTierReferenceService<Category>.
 */
namespace Belrelin.Core.Model
{
    public interface ICategoryService : INationalTierReferenceService<Category>
    {
    }
}

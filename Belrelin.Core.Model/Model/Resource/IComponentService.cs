/*
 * Reference service for Component; it declares no members beyond
 * INationalTierReferenceService<Component>.
 */
namespace Belrelin.Core.Model.Resource
{
    public interface IComponentService : INationalTierReferenceService<Component>
    {
    }
}

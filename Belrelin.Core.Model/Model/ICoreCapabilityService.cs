/*
 * Reference service for CoreCapability; it declares no members beyond
 * INationalTierReferenceService<CoreCapability>.
 */
namespace Belrelin.Core.Model
{
    public interface ICoreCapabilityService : INationalTierReferenceService<CoreCapability>
    {
    }
}

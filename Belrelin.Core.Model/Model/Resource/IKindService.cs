/*
 * Service contract for Kind entities, adding nothing to the national-tier reference service.
 */
namespace Belrelin.Core.Model.Resource
{
    public interface IKindService : INationalTierReferenceService<Kind>
    {
    }
}

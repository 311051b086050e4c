/*
 * Service contract for Metric entities, adding nothing to the national-tier reference service.
 */
namespace Belrelin.Core.Model.Resource
{
    public interface IMetricService : INationalTierReferenceService<Metric>
    {
    }
}

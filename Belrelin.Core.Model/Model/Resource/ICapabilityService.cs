/*
 * Defines the capability service, which adds national-tier updates and import handling and lists
 * the components and metrics that a capability links to.
 */
using System.Collections.Generic;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;

namespace Belrelin.Core.Model.Resource
{
    public interface ICapabilityService : INationalTierReferenceService<Capability>, IImportHandler
    {
        IEnumerable<Component> GetComponents();
        IEnumerable<Metric> GetMetrics();
    }
}

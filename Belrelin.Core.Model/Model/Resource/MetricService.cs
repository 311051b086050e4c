/*
 * Finds published national-tier resource definitions that use a given metric through one of their
 * capabilities.
 */
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using System.Collections.Generic;
using System.Linq;

namespace Belrelin.Core.Model.Resource
{
  public class MetricService : NationalTierReferenceService<Metric, IMetricService>, IMetricService
  {
    public MetricService(IRepository repository, IAuthorizer authorizer, ILogger<IMetricService> logger, IUserSettingsProvider settings) : base(repository, authorizer, logger, settings)
    {
    }

    public override IEnumerable<Definition> GetNationalTierReferences(int id)
    {
      // Starts from resource capabilities and pairs each with its parent resource. It keeps pairs
      // whose capability MetricId is id, then returns the resources sorted by name. A resource
      // with two matching capabilities comes back twice.
      return
        _repository.GetAll<DefinitionResourceCapability>()
          .Select(drc => new { drc, dr = drc.Parent })
          .Where(m => m.drc.Capability.MetricId == id && m.dr.Tier == Tier.National && m.dr.IsPublished)
          .OrderBy(m => m.dr.Name)
          .Select(m => m.dr);
    }
  }
}

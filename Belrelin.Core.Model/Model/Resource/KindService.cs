/*
 * Finds which published national-tier resource definitions use a given kind.
 */
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using System.Collections.Generic;
using System.Linq;

namespace Belrelin.Core.Model.Resource
{
  public class KindService : NationalTierReferenceService<Kind, IKindService>, IKindService
  {
    public KindService(IRepository repository, IAuthorizer authorizer, ILogger<IKindService> logger, IUserSettingsProvider settings) : base(repository, authorizer, logger, settings)
    {
    }

    public override IEnumerable<Definition> GetNationalTierReferences(int id)
    {
      // Matches resources whose KindId equals id, that are National tier and published, sorted by
      // name. The query is deferred until it is enumerated.
      return _repository.GetAll<DefinitionResource>().Where(dr => dr.KindId == id && dr.Tier == Tier.National && dr.IsPublished).OrderBy(dr => dr.Name);
    }
  }
}

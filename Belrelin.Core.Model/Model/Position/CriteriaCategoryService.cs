/*
 * Finds published national-tier position qualifications that use a given criteria category,
 * through the repository of the base reference service.
 */
using System.Collections.Generic;
using System.Linq;
using Miroro.Common.Core.Infrastructure;

namespace Belrelin.Core.Model.Position
{
    public class CriteriaCategoryService : NationalTierReferenceService<CriteriaCategory, ICriteriaCategoryService>, ICriteriaCategoryService
    {
        public CriteriaCategoryService(IRepository repository, IAuthorizer authorizer, ILogger<ICriteriaCategoryService> logger, IUserSettingsProvider settings) : base(repository, authorizer, logger, settings)
        {
        }

        public override IEnumerable<Definition> GetNationalTierReferences(int id)
        {
            // Works from the category join rows and returns their parents sorted by name, so a
            // qualification joined to the category by two rows appears twice.
            return _repository.GetAll<DefinitionPositionCategory>()
                .Select(dpc => new { dpc = dpc, dp = dpc.Parent })
                .Where(g => g.dpc.CategoryId == id
                            && g.dp.Tier == Tier.National && g.dp.IsPublished)
                .OrderBy(g => g.dp.Name)
                .Select(g => g.dp);
        }


    }
}

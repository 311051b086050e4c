/*
 * Lists the published, national-tier definitions that refer to a given definition type id, and
 * sets how definition types are ordered. A definition can refer to the type in four ways: through
 * its resource types, its resource capability types, its position types or its position category
 * types. One query runs for each way, and results come out one group after another in that order,
 * each group sorted by definition name. The result is lazy, so nothing is queried until the caller
 * enumerates it.
 */
namespace Belrelin.Core.Model
{
    using System.Collections.Generic;
    using System.Linq;

    using Miroro.Common.Core.Infrastructure;

    using LinqKit;

    using Belrelin.Core.Model.Position;
    using Belrelin.Core.Model.Resource;
    using Miroro.Common.Core.Utility;
    using Miroro.Common.Core.Model;
    using System.Data.Entity;

    /// <summary>
    /// Contains database and business logic for <see cref="DefinitionType"/> and related entities
    /// </summary>
    public class DefinitionTypeService : NationalTierReferenceService<DefinitionType, IDefinitionTypeService>, IDefinitionTypeService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DefinitionTypeService" /> class.
        /// </summary>
        /// <param name="repository">the (injected) repository used for database interaction</param>
        /// <param name="authorizer">the (injected) authorizer used for authorizing users</param>
        /// <param name="logger">The (injected) Logger used for logging actions against testable caching functionality</param>
        /// <param name="settings">the (injected) user settings provider</param>
        public DefinitionTypeService(
            IRepository repository,
            IAuthorizer authorizer,
            ILogger<IDefinitionTypeService> logger,
            IUserSettingsProvider settings)
            : base(repository, authorizer, logger, settings)
        {
            // Removes the orderers set by the base constructor so that the single one added next
            // decides how definition types are ordered.
            _orderers.Clear();
            // Orders definition types by their numeric Order value instead of any default key.
            _orderers.Add(new Orderer<DefinitionType, int>(m => m.Order, true));
        }

        /// <summary>
        /// A definition is yielded once for every matching join row, with no de-duplication. If it
        /// links to the type through two resources, or through both a resource and a position, it
        /// appears more than once.
        /// </summary>
        public override IEnumerable<Definition> GetNationalTierReferences(int id)
        {
            // resources
            foreach (Definition definitionResource in (from drt in _repository.GetAll<DefinitionResourceType>()
                                                       select new { drt, dr = drt.Parent })
                                                      .Where(drt => drt.drt.JoinId == id && drt.dr.Tier == Tier.National && drt.dr.IsPublished)
                                                      .OrderBy(drt => drt.dr.Name)
                                                      .Select(drt => drt.dr))
            {
                // Resource type rows link to the type through JoinId, and their Parent is the
                // definition itself.
                yield return definitionResource;
            }

            // resource capabilities
            foreach (Definition definitionResource in (from drct in _repository.GetAll<DefinitionResourceCapabilityType>()
                                                       select new { drct, dr = drct.Parent.Parent })
                                                      .Where(drct => drct.drct.TypeId == id && drct.dr.Tier == Tier.National && drct.dr.IsPublished)
                                                      .OrderBy(drt => drt.dr.Name)
                                                      .Select(drt => drt.dr))
            {
                // Capability type rows use TypeId rather than JoinId, and sit two levels down, so
                // Parent.Parent reaches the definition.
                yield return definitionResource;
            }

            // definition positions
            foreach (Definition definitionResource in (from dpt in _repository.GetAll<DefinitionPositionType>()
                                                       select new { dpt, dp = dpt.Parent })
                                                      .Where(dpt => dpt.dpt.JoinId == id && dpt.dp.Tier == Tier.National && dpt.dp.IsPublished)
                                                      .OrderBy(dpt => dpt.dp.Name)
                                                      .Select(dpt => dpt.dp))
            {
                // Position type rows match on JoinId, with Parent as the definition, the same
                // pattern as resource types.
                yield return definitionResource;
            }

            // definition position category types
            foreach (Definition definitionResource in (from dpct in _repository.GetAll<DefinitionPositionCategoryType>()
                                                       select new { dpct, dp = dpct.Parent.Parent })
                                                      .Where(dpct => dpct.dpct.TypeId == id && dpct.dp.Tier == Tier.National && dpct.dp.IsPublished)
                                                      .OrderBy(dpt => dpt.dp.Name)
                                                      .Select(dpt => dpt.dp))
            {
                // Category type rows match on TypeId and reach the definition through
                // Parent.Parent, the same pattern as capability types.
                yield return definitionResource;
            }
        }
    }
}

/*
 * Finds the published tier 1 resource and position definitions that refer to a given core
 * capability, for the reference check defined by the base service. The method is an iterator, so
 * nothing is queried until the caller enumerates. Resources come first, ordered by name, then
 * positions, ordered by name.
 */
namespace Belrelin.Core.Model
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using LinqKit;
    using Miroro.Common.Core.Infrastructure;
    using Miroro.Common.Core.Model;
    using Member = Resource.DefinitionResource;
    using Member_Position = Position.DefinitionPosition;

    /// <inheritdoc />
    public class CoreCapabilityService : NationalTierReferenceService<CoreCapability, ICoreCapabilityService>, ICoreCapabilityService
    {
        /// <inheritdoc />
        public CoreCapabilityService(IRepository repository, IAuthorizer authorizer,
                              ILogger<ICoreCapabilityService> logger, IUserSettingsProvider settings)
            : base(repository, authorizer, logger, settings)
        {
        }

        #region Overrides of ModelServiceBase<Model>

        /// <inheritdoc />
        public override IEnumerable<Definition> GetNationalTierReferences(int id)
        {
            // A resource matches if the id is its primary capability, its non-null secondary
            // capability, or the JoinId of any entry in its CoreCapabilities collection; a
            // resource matching in several ways still appears once, since these are filters.
            var definitionMembers = _repository.GetAll<Member>()
                .Where(dr => dr.CoreCapabilityPrimaryId == id || (dr.CoreCapabilitySecondaryId != null && (int)dr.CoreCapabilitySecondaryId == id) || dr.CoreCapabilities.Any(drcc => drcc.JoinId == id))
                .Where(dr => (int)dr.Tier == 1 && dr.IsPublished)
                .OrderBy(dr => dr.Name);
            foreach (var dr in definitionMembers) yield return dr;

            // Same three-way match and tier and publish filter as for resources; this query only
            // runs once every resource has been yielded, so a caller that stops early never
            // queries positions.
            var definitionMemberPositions = _repository.GetAll<Member_Position>()
                .Where(dp => dp.CoreCapabilityPrimaryId == id || (dp.CoreCapabilitySecondaryId != null 
                       && (int)dp.CoreCapabilitySecondaryId == id) || dp.CoreCapabilities.Any(dpcc => dpcc.JoinId == id))
                .Where(dp => (int)dp.Tier == 1 && dp.IsPublished)
                .OrderBy(dp => dp.Name);
            foreach (var dp in definitionMemberPositions) yield return dp;
        }

        #endregion Overrides of ModelServiceBase<Model>
    }
}

/*
 * Serves definition statuses at national tier, keeping the reserved status with Id 1 out of query
 * results and throwing whenever that status is updated or removed. The constructor wires both
 * checks to the base service's Updating and Removing events. GetNationalTierReferences lazily
 * lists the published national resources and positions that use a given status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;

namespace Belrelin.Core.Model
{
    public class DefinitionStatusService : NationalTierReferenceService<DefinitionStatus, IDefinitionStatusService>, IDefinitionStatusService
    {
        #region Constructors

        public DefinitionStatusService(IRepository repository, IAuthorizer authorizer, ILogger<IDefinitionStatusService> logger, IUserSettingsProvider settings)
            : base(repository, authorizer, logger, settings)
        {
            // The check uses the stored original model, so an update that changes the Id away from
            // 1 is still blocked.
            Updating += (sender, e) => ProtectAllStatus(e.OriginalModel);
            Removing += (sender, e) => ProtectAllStatus(e.Model);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Results are deferred: resources come first, sorted by name, then positions, sorted by
        /// name, so the combined sequence is not sorted as a whole.
        /// </summary>
        public override IEnumerable<Definition> GetNationalTierReferences(int id)
        {
            // Find all published tier 1 DefinitionResources and DefinitionPositions with this status

            // Get the resources
            var definitionResources = _repository.GetAll<Resource.DefinitionResource>()
                .Where(dr => dr.StatusId == id && dr.Tier == Tier.National && dr.IsPublished)
                .OrderBy(dr => dr.Name);

            foreach (var definitionResource in definitionResources)
            {
                yield return definitionResource;
            }

            // Get the positions
            var definitionPositions = _repository.GetAll<Position.DefinitionPosition>()
                .Where(dp => dp.StatusId == id && dp.Tier == Tier.National && dp.IsPublished)
                .OrderBy(dp => dp.Name);

            foreach (var definitionPosition in definitionPositions)
            {
                yield return definitionPosition;
            }
        }

        #endregion

        #region Protected Methods

        protected override IQueryable<DefinitionStatus> GetContextEntities()
        {
            // Every query built on this source omits Id 1.
            return base.GetContextEntities().Where(m => m.Id != 1); //exclude 'All Statuses'
        }

        #endregion

        #region Private Methods

        private static void ProtectAllStatus(DefinitionStatus status)
        {
            // Any other Id passes without effect.
            if (status.Id == 1)
            {
                throw new Exception("'All Statuses' is a system-reserved status that is immutable.");
            }
        }

        #endregion    
    }
}

/*
 * Handles mission areas and blocks deleting one while published tier-1 resource or position
 * definitions reach it through a core capability, unless the caller forces the removal. Removal
 * runs the reference query first and calls the base removal only if that check passes. Links to
 * core capabilities go through a separate child service built from the same repository,
 * authorizer, logger and settings.
 */
using System.Collections.Generic;
using System.Linq;
using LinqKit;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Belrelin.Core.Model.Position;
using Belrelin.Core.Model.Resource;

namespace Belrelin.Core.Model
{
    public class MissionAreaService
        : NationalTierReferenceService<MissionArea, IMissionAreaService>,
            IMissionAreaService
    {
        public IModelChildService<MissionArea, MissionAreaCoreCapability> CoreCapability { get; protected set; }

        public MissionAreaService(IRepository repository, IAuthorizer authorizer, ILogger<IMissionAreaService> logger, IUserSettingsProvider settings)
            : base(repository, authorizer, logger, settings)
        {
            CoreCapability = new ModelChildService<MissionArea, MissionAreaCoreCapability, IMissionAreaService>(repository, authorizer, logger, settings);
        }

        /// <summary>
        /// Passes false, so callers using the inherited single-argument signature still get the
        /// reference check and cannot skip it.
        /// </summary>
        public override MissionArea Remove(int id)
        {
            return Remove(id, false);
        }

        /// <summary>
        /// Yields lazily: resource definitions come first, then position definitions, each sorted
        /// by name. The position query does not run until the resource results are used up, so a
        /// caller that stops early, as Any does, may query only resources.
        /// </summary>
        public override IEnumerable<Definition> GetNationalTierReferences(int id)
        {
            // Get published National Tier definitions that reach the Mission Area through CoreCapability on DefinitionResource and DefinitionPosition
            var drs = _repository.GetAll<DefinitionResource>()
                                       .Where(dr => (dr.CoreCapabilityPrimary.MissionAreas.Any(m => m.ParentId == id)
                                                    || dr.CoreCapabilitySecondary.MissionAreas.Any(m => m.ParentId == id)
                                                    || dr.CoreCapabilities.Any(drcc => drcc.Join.MissionAreas.Any(m => m.ParentId == id)))
                                                    && (int)dr.Tier == 1
                                                    && dr.IsPublished)
                                       .OrderBy(dr => dr.Name);

            foreach (var dr in drs)
            {
                yield return dr;
            }

            var dps = _repository.GetAll<DefinitionPosition>()
                                       .Where(dp => (dp.CoreCapabilityPrimary.MissionAreas.Any(m => m.ParentId == id)
                                                    || dp.CoreCapabilitySecondary.MissionAreas.Any(m => m.ParentId == id)
                                                    || dp.CoreCapabilities.Any(dpcc => dpcc.Join.MissionAreas.Any(m => m.ParentId == id)))
                                                    && (int)dp.Tier == 1
                                                    && dp.IsPublished)
                                       .OrderBy(dp => dp.Name);

            foreach (var dp in dps)
            {
                yield return dp;
            }
        }

        public MissionArea Remove(int id, bool forceNationalTierUpdate)
        {
            // With forceNationalTierUpdate true, the reference query is skipped entirely.
            // Otherwise Any stops at the first match found.
            if (!forceNationalTierUpdate && GetNationalTierReferences(id).Any())
            {
                throw new NationalTierReferenceException("Item is referenced by a published National Tier definition.");
            }
            return base.Remove(id);
        }

        public IEnumerable<CoreCapability> GetCoreCapabilities()
        {
            // Checks read permission on CoreCapability, not MissionArea, before returning every
            // core capability ordered by name.
            _authorizer.AssertPermission<CoreCapability>((int)OperationType.Read);
            return _repository.GetAll<CoreCapability>().OrderBy(m => m.Name);
        }
    }
}

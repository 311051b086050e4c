/*
 * Defines the mission area service, which adds removal with a forceNationalTierUpdate flag, a
 * child service for linked core capabilities, and a core capability listing.
 */
using System.Collections.Generic;
using Miroro.Common.Core.Model;

namespace Belrelin.Core.Model
{
    public interface IMissionAreaService : INationalTierReferenceService<MissionArea>
    {
        IModelChildService<MissionArea, MissionAreaCoreCapability> CoreCapability { get; }

        MissionArea Remove(int id, bool forceNationalTierUpdate);
        IEnumerable<CoreCapability> GetCoreCapabilities();
    }
}

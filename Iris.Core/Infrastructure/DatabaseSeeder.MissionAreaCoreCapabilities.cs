/*
 * Seeds a fixed catalogue of mission areas, core capabilities and the links between them, and can
 * be run again without duplicating rows. The method first adds or updates the five mission areas
 * and the 31 core capabilities, matching existing rows by Name, then saves so that each one has a
 * database Id. It then reads every name and Id back into two lookup tables and uses them to build
 * 47 mission-area-to-capability link rows, which are saved in a second call. The two saves must
 * stay in this order, because the links are built from Ids that only exist after the first save.
 */
using System.Collections.Generic;
using System;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using Miroro.Common.Core.Infrastructure;
using Belrelin.Core.Model;

namespace Iris.Core.Infrastructure
{
    public sealed partial class DatabaseSeeder : Miroro.Common.Core.Infrastructure.IDatabaseSeeder
    {
        /// <summary>
        /// Takes a live context and writes to it directly, saving twice. If the method fails after
        /// the first save, such as on a missing lookup key, the areas and capabilities stay stored
        /// but none of the links from that run are written.
        /// </summary>
        private static void SeedMissionAreaCoreCapabilities(DatabaseContext context)
        {
            // Each set is fetched once and reused, so every AddOrUpdate below goes through the
            // same context and is tracked for the next SaveChanges.
            DbSet<MissionArea> missionAreaSet = context.Set<MissionArea>();
            DbSet<CoreCapability> coreCapabilitySet = context.Set<CoreCapability>();
            // The link set is only written to after the first save, once both parent tables have
            // Ids.
            DbSet<MissionAreaCoreCapability> missionAreaCoreCapabilitySet = context.Set<MissionAreaCoreCapability>();

            // AddOrUpdate keyed on Name inserts a row only if no row with this name exists, so
            // repeated runs leave one row per name. These spellings must also match the lookup
            // keys used further down, apart from letter case.
            missionAreaSet.AddOrUpdate(q => q.Name, new MissionArea {Name = "Mitigation"});
            missionAreaSet.AddOrUpdate(q => q.Name, new MissionArea {Name = "Prevention"});
            missionAreaSet.AddOrUpdate(q => q.Name, new MissionArea {Name = "Protection"});
            missionAreaSet.AddOrUpdate(q => q.Name, new MissionArea {Name = "Recovery"});
            missionAreaSet.AddOrUpdate(q => q.Name, new MissionArea {Name = "Response"});

            // There are 31 capability names. A capability added here gets no mission area link
            // unless a line is also added in the link section below. Removing a name here does not
            // delete a stored row, because AddOrUpdate only inserts or updates.
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Access Control and Identity Verification"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Community Resilience"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Critical Transportation"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Cybersecurity"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Economic Recovery"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Environmental Response/Health and Safety"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Fatality Management Services"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Forensics and Attribution"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Health and Social Services"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Housing"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Infrastructure Systems"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Intelligence and Information Sharing"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Interdiction and Disruption"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Long-term Vulnerability Reduction"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Mass Care Services"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Mass Search and Rescue Operations"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Natural and Cultural Resources"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "On-scene Security and Protection"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Operational Communications"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Operational Coordination"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Physical Protective Measures"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Planning"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Public Health and Medical Services"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Public Information and Warning"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Public and Private Services and Resources"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Risk Management for Protection Programs and Activities"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Risk and Disaster Resilience Assessment"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Screening, Search, and Detection"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Situational Assessment"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Supply Chain Integrity and Security"});
            coreCapabilitySet.AddOrUpdate(q => q.Name, new CoreCapability {Name = "Threats and Hazard Identification"});

            // This save gives newly inserted areas and capabilities their database Ids. The
            // ToDictionary calls below query the database and would not see unsaved rows, so
            // without this save a first run would fail with KeyNotFoundException at the first
            // lookup.
            context.SaveChanges();

            // Maps each stored name to its Id using a case-insensitive ordinal comparer, so
            // "mitigation" and "Mitigation" find the same entry. Every row in the table is read,
            // not only those seeded here. Two stored names that differ only in case would make
            // ToDictionary throw ArgumentException.
            Dictionary<string, int> missionAreas = missionAreaSet.ToDictionary(m => m.Name, m => m.Id, StringComparer.OrdinalIgnoreCase);
            // Built the same way as the mission area map. A lookup key below that matches no
            // stored capability name throws KeyNotFoundException, so a typo in a link line stops
            // the second save.
            Dictionary<string, int> coreCapabilities = coreCapabilitySet.ToDictionary(c => c.Name, c => c.Id, StringComparer.OrdinalIgnoreCase);

            // Mitigation
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Mitigation"], CoreCapabilityId = coreCapabilities["Community Resilience"] });
            // AddOrUpdate without an identifier expression matches on the entity's own key, so
            // rerunning updates the existing link instead of adding another. For example, if
            // Mitigation was stored with Id 1 and this capability with Id 14, the entry carries
            // MissionAreaId 1 and CoreCapabilityId 14. Mitigation gets 7 links in total.
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Mitigation"], CoreCapabilityId = coreCapabilities["Long-term Vulnerability Reduction"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Mitigation"], CoreCapabilityId = coreCapabilities["Operational Coordination"] });
            // Planning also appears under all four other areas, so the same capability Id can be
            // linked to several mission areas.
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Mitigation"], CoreCapabilityId = coreCapabilities["Planning"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Mitigation"], CoreCapabilityId = coreCapabilities["Public Information and Warning"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Mitigation"], CoreCapabilityId = coreCapabilities["Risk and Disaster Resilience Assessment"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Mitigation"], CoreCapabilityId = coreCapabilities["Threats and Hazard Identification"] });

            // Prevention
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Prevention"], CoreCapabilityId = coreCapabilities["Forensics and Attribution"] });
            // Prevention gets 7 links. This capability, together with Interdiction and Disruption
            // and Screening, Search, and Detection, is linked again under Protection.
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Prevention"], CoreCapabilityId = coreCapabilities["Intelligence and Information Sharing"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Prevention"], CoreCapabilityId = coreCapabilities["Interdiction and Disruption"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Prevention"], CoreCapabilityId = coreCapabilities["Operational Coordination"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Prevention"], CoreCapabilityId = coreCapabilities["Planning"] });
            // Public Information and Warning is linked under all five areas, as are Operational
            // Coordination and Planning.
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Prevention"], CoreCapabilityId = coreCapabilities["Public Information and Warning"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Prevention"], CoreCapabilityId = coreCapabilities["Screening, Search, and Detection"] });

            // Protection
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Protection"], CoreCapabilityId = coreCapabilities["Access Control and Identity Verification"] });
            // Protection has the largest set after Response, with 11 links. Several of these
            // capabilities, such as this one and Access Control and Identity Verification, are
            // linked to no other area.
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Protection"], CoreCapabilityId = coreCapabilities["Cybersecurity"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Protection"], CoreCapabilityId = coreCapabilities["Intelligence and Information Sharing"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Protection"], CoreCapabilityId = coreCapabilities["Interdiction and Disruption"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Protection"], CoreCapabilityId = coreCapabilities["Operational Coordination"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Protection"], CoreCapabilityId = coreCapabilities["Physical Protective Measures"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Protection"], CoreCapabilityId = coreCapabilities["Planning"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Protection"], CoreCapabilityId = coreCapabilities["Public Information and Warning"] });
            // Protection is the only area linked to this capability and to Supply Chain Integrity
            // and Security.
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Protection"], CoreCapabilityId = coreCapabilities["Risk Management for Protection Programs and Activities"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Protection"], CoreCapabilityId = coreCapabilities["Screening, Search, and Detection"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Protection"], CoreCapabilityId = coreCapabilities["Supply Chain Integrity and Security"] });

            // Recovery
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Recovery"], CoreCapabilityId = coreCapabilities["Economic Recovery"] });
            // Recovery gets 8 links, and Infrastructure Systems is the only one it shares with
            // Response apart from the three capabilities common to all five areas.
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Recovery"], CoreCapabilityId = coreCapabilities["Health and Social Services"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Recovery"], CoreCapabilityId = coreCapabilities["Housing"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Recovery"], CoreCapabilityId = coreCapabilities["Infrastructure Systems"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Recovery"], CoreCapabilityId = coreCapabilities["Natural and Cultural Resources"] });
            // Operational Coordination repeats under every area. Each repeat uses a different
            // MissionAreaId, so the key match treats each one as a separate link.
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Recovery"], CoreCapabilityId = coreCapabilities["Operational Coordination"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Recovery"], CoreCapabilityId = coreCapabilities["Planning"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Recovery"], CoreCapabilityId = coreCapabilities["Public Information and Warning"] });

            // Response
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Response"], CoreCapabilityId = coreCapabilities["Critical Transportation"] });
            // Response has the most links, at 14, and most of its capabilities are linked to no
            // other area.
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Response"], CoreCapabilityId = coreCapabilities["Environmental Response/Health and Safety"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Response"], CoreCapabilityId = coreCapabilities["Fatality Management Services"] });
            // This is the second link for Infrastructure Systems, the first being under Recovery.
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Response"], CoreCapabilityId = coreCapabilities["Infrastructure Systems"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Response"], CoreCapabilityId = coreCapabilities["Mass Care Services"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Response"], CoreCapabilityId = coreCapabilities["Mass Search and Rescue Operations"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Response"], CoreCapabilityId = coreCapabilities["On-scene Security and Protection"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Response"], CoreCapabilityId = coreCapabilities["Operational Communications"] });
            // Operational Coordination is linked here for the fifth time, once per mission area.
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Response"], CoreCapabilityId = coreCapabilities["Operational Coordination"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Response"], CoreCapabilityId = coreCapabilities["Planning"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Response"], CoreCapabilityId = coreCapabilities["Public and Private Services and Resources"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Response"], CoreCapabilityId = coreCapabilities["Public Health and Medical Services"] });
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Response"], CoreCapabilityId = coreCapabilities["Public Information and Warning"] });
            // Deleting a line in this section leaves any link already stored from earlier runs in
            // place. Only additions and matches are applied.
            missionAreaCoreCapabilitySet.AddOrUpdate(new MissionAreaCoreCapability { MissionAreaId = missionAreas["Response"], CoreCapabilityId = coreCapabilities["Situational Assessment"] });

            // Writes the 7 + 7 + 11 + 8 + 14 = 47 link entries queued above in one call. The IDs
            // they reference were all read back after the first save, so every foreign key points
            // at a stored row.
            context.SaveChanges();
        }
    }
}

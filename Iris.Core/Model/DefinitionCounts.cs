/*
 * Tallies definitions to add, update or obsolete, plus existing national and local tier counts;
 * DownloadExists reports whether any change count is positive.
 */
namespace Iris.Core.Model
{
    public class DefinitionCounts
    {
        public int AddCount { get; set; }
        public int UpdateCount { get; set; }
        public int ObsoleteCount { get; set; }
        public bool DownloadExists => AddCount > 0 || UpdateCount > 0 || ObsoleteCount > 0;
        public int ExistingNationalTierCount { get; set; }
        public int ExistingLocalTierCount { get; set; }
    }
}

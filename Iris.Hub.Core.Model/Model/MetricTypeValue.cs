using System.ComponentModel;

namespace Iris.Hub.Core.Model
{
    /// <summary>
    /// The Description texts are the display labels. Members take implicit values 0 to 5, so
    /// inserting or reordering members changes the numbers of the ones after them.
    /// </summary>
    public enum MetricTypeValue
    {
        /// <summary>
        /// Total number of organizations (local tiers) is defined in this IRIS installation.
        /// </summary>
        [Description("Total Organizations")]
        TotalOrganizations,

        [Description("Total Unique IP Addresses")]
        TotalUniqueIps,

        [Description("Total Users")]
        TotalUsers,

        [Description("Total API Users")]
        TotalApiUsers,

        [Description("Total Resources")]
        TotalResources,

        [Description("Total Local Tier Definitions")]
        TotalLocalTierDefinitions
    }
}

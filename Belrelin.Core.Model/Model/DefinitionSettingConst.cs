/*
 * Holds default values for the settings named in DefinitionSettings, including cell texts, type
 * column limits for each kind, and the default note text for resources and for positions.
 */
namespace Belrelin.Core.Model
{
    public static class DefinitionSettingDefaults
    {
        public const string CellText = "Not Specified";
        public const string EmptyCellText = "Not Applicable";
        public const int MaxResourceTypeColumnCount = 4;
        public const int MaxPositionTypeColumnCount = 2;
        public const string ResourceNote = "Nationally typed resources represent the minimum criteria for the associated component and capability.";
        public const string PositionNote = "Nationally typed resources represent the minimum criteria for the associated category.";
    }
}

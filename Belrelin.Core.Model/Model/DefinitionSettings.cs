/*
 * Names each setting, and each member matches a constant of the same name in
 * DefinitionSettingDefaults.
 */
namespace Belrelin.Core.Model
{
    public enum DefinitionSettings
    {
        CellText,
        EmptyCellText,
        MaxResourceTypeColumnCount,
        MaxPositionTypeColumnCount,
        ResourceNote,
        PositionNote,
    }
}

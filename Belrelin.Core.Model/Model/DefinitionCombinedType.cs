/*
 * Distinguishes the two definition kinds, and each member carries a display label in its
 * Description attribute.
 */
using System.ComponentModel;

namespace Belrelin.Core.Model
{
    public enum DefinitionCombinedType
    {
        [Description("Resource Typing Definition")]
        Resource,

        [Description("Position Qualification")]
        Position,
    }
}

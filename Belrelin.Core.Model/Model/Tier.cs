/*
 * Defines two tiers with explicit values, National as 1 and Local as 2, so a zero value matches
 * neither.
 */
namespace Belrelin.Core.Model
{
    public enum Tier
    {
        National = 1, Local = 2
    }
}

/*
 * Holds the posted values that tell a plain save from save-and-close.
 */
namespace Miroro.Common.Mvc.Template
{
    public static class SaveActions
    {
        public const string Save = "save";
        public const string SaveClose = "save-close";
    }
}

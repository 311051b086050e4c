/*
 * Holds the fixed labels for dropdown placeholder options and the mask shown in place of
 * passwords.
 */
namespace Miroro.Common.Mvc.Template
{
    public static class StringConstants
    {
        public const string DefaultOptionLabel = "-- Select --";
        public const string NoneOptionLabel = "-- None --";
        public const string NewOptionLabel = "-- New --";
        public const string PasswordMask = "********";
    }
}

/*
 * Holds the short query-string parameter names used for searching, ordering, paging and return
 * navigation, such as "q" and "p".
 */
namespace Miroro.Common.Mvc.Template
{
    public static class QueryString
    {
        public const string Query = "q";
        public const string OrderProperty = "s";
        public const string IsAscending = "a";
        public const string Offset = "o";
        public const string Page = "p";
        public const string ReturnController = "rc";
        public const string ReturnAction = "ra";
    }
}

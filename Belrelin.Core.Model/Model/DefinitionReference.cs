/*
 * Expands inline references of the form [id:label]. The id is digits, then 508 or 509, then one or
 * more dash-separated alphanumeric parts. The link is ResourceUrl (for 508) or PositionUrl (for
 * 509) followed by the id.
 */
namespace Belrelin.Core.Model
{
    using System;
    using System.Text.RegularExpressions;
    using Miroro.Common.Core.Utility;

    public static class DefinitionReference
    {
        public static string ResourceUrl = string.Empty;
        public static string PositionUrl = string.Empty;

        public delegate void NormalTextProcessor(string text);
        public delegate void ReferenceTextProcessor(string url, string label);

        private const string _referencePattern = @"\[([0-9]+-(508|509)(-[a-zA-Z0-9]+)+):([^\]]+)\]";

        public static void ProcessInlineReferenceText(string text, NormalTextProcessor normal, ReferenceTextProcessor reference)
        {
            int startIndex = 0;
            foreach (Match match in Regex.Matches(text, _referencePattern))
            {
                // Example: "See [1-508-ab:Map] now" gives normal("See "), then
                // reference(ResourceUrl + "1-508-ab", "Map"), then normal(" now") after the loop.
                // Adjacent references produce empty normal calls, and text with no reference
                // yields one normal call.
                normal(text.Substring(startIndex, match.Index - startIndex));
                reference((match.Groups[2].Value == "508" ? ResourceUrl : PositionUrl) + match.Groups[1].Value, match.Groups[4].Value);
                startIndex = match.Index + match.Length;
            }
            normal(text.Substring(startIndex, text.Length - startIndex));
        }

        public static string GetInlineReferenceText(string text)
        {
            // Each reference becomes "label (url+id)" in place; the rest of the text is unchanged.
            return Regex.Replace(text, _referencePattern, match => match.Groups[4].Value + " (" + (match.Groups[2].Value == "508" ? ResourceUrl : PositionUrl) + match.Groups[1].Value + ")");
        }
    }
}

/*
 * Renders a model property as HTML in which inline references become links. The value is rendered
 * through the display templates, then DefinitionReference splits it into plain text and (url,
 * label) references. Each reference becomes an anchor opening in a new window when its URL is an
 * http/https address or a relative path; otherwise only its label is written. The column and block
 * helpers pass that markup on together with the property's expression text and display name.
 */
using Belrelin.Core.Model;
using System;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;

namespace Iris.Mvc.Extensions
{
    public static class DisplayEditorExtensions
    {
        public static MvcHtmlString DisplayInlineRefTextColumnFor<TModel, TValue>(this HtmlHelper<TModel> html, System.Linq.Expressions.Expression<System.Func<TModel, TValue>> expression)
        {
            return Miroro.Common.Mvc.Extensions.DisplayEditorExtensions.DisplayColumn(html, ExpressionHelper.GetExpressionText(expression), DisplayNameExtensions.DisplayNameFor(html, expression).ToString(), DisplayInlineRefTextFor(html, expression));
        }

        public static MvcHtmlString DisplayInlineRefTextBlockFor<TModel, TValue>(this HtmlHelper<TModel> html, System.Linq.Expressions.Expression<System.Func<TModel, TValue>> expression)
        {
            return Miroro.Common.Mvc.Extensions.DisplayEditorExtensions.DisplayBlock(html, ExpressionHelper.GetExpressionText(expression), DisplayNameExtensions.DisplayNameFor(html, expression).ToString(), DisplayInlineRefTextFor(html, expression));
        }

        public static MvcHtmlString DisplayInlineRefTextFor<TModel, TValue>(this HtmlHelper<TModel> html, System.Linq.Expressions.Expression<System.Func<TModel, TValue>> expression)
        {
            string str = DisplayExtensions.DisplayFor(html, expression).ToString();
            // The extra 100 characters of capacity leave room for the anchor markup added around
            // references.
            StringBuilder sb = new StringBuilder(str.Length + 100);
            DefinitionReference.ProcessInlineReferenceText(str, normalText =>
            {
                sb.Append(MvcHtmlString.Create(normalText));
            }, (url, label) =>
            {
                if (IsNavigableUrl(url))
                {
                    sb.Append("<a href=\"" + url + "\" target=\"_blank\">" + label + "</a>");
                }
                else
                {
                    sb.Append(label);
                }
            });
            return MvcHtmlString.Create(sb.ToString());
        }

        private static bool IsNavigableUrl(string url)
        {
            // Entities are decoded because the URL comes from DisplayFor output; a null URL
            // becomes empty and fails to parse.
            string target = HttpUtility.HtmlDecode(url ?? string.Empty).Trim();
            Uri uri;
            if (!Uri.TryCreate(target, UriKind.RelativeOrAbsolute, out uri))
            {
                return false;
            }
            if (uri.IsAbsoluteUri)
            {
                return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
            }
            // For a relative URL, a colon is accepted only after a '/', '?' or '#', where it sits
            // in the path, query or fragment rather than ending a scheme: "docs/a:b" has its slash
            // at 4 before the colon at 6, so it passes.
            int colon = target.IndexOf(':');
            int pathStart = target.IndexOfAny(new[] { '/', '?', '#' });
            return colon < 0 || (pathStart >= 0 && pathStart < colon);
        }
    }
}

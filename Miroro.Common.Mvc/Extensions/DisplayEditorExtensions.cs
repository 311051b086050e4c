/*
 * Extends HtmlHelper with helpers that render model properties as labelled blocks, bare fields,
 * table cells or whole tables, in display or edit form. Tables rest on a stack of column lists
 * kept in view data. GetTableHtml pushes a list and renders the body through a delegate. The
 * column helpers called during the first row record header cells through AddTableColumn, and the
 * header is built from that list after the body. Rows opened with BeginDisplayRow or
 * BeginEditorRow advance the row counter. Column and row helpers must therefore run inside a table
 * helper, and a nested table gets its own list on the stack.
 */
namespace Miroro.Common.Mvc.Extensions
{
    #region Using Directives

    using System;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Text;
    using System.Collections.Specialized;
    using System.Collections.Generic;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.ComponentModel.DataAnnotations;
    using Miroro.Common.Core.Model;
    using Miroro.Common.Core.Utility;
    using Miroro.Common.Mvc.Template;

    #endregion Using Directives

    public static class DisplayEditorExtensions
    {
        #region Code

        /// <summary>
        /// Uses the model type name for the table's CSS class and shows no caption row. The body
        /// comes from the model's display template, and the column helpers it calls fill the
        /// header.
        /// </summary>
        public static MvcHtmlString DisplayTableForModel<TModel>(this HtmlHelper<TModel> html, MvcHtmlString footer = null, string templateName = null)
        {
            return html.GetTableHtml(html.GetModelTypeName(), null, () => html.DisplayForModel(templateName), footer);
        }

        public static MvcHtmlString DisplayTableFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, ICollection<TValue>>> expression,
            MvcHtmlString footer = null, string templateName = null)
        {
            // Casting the lambda body to MemberExpression requires a plain member access such as m
            // => m.Items; any other lambda throws InvalidCastException. The member name sets the
            // table's CSS class, and the metadata display name becomes the caption.
            return html.GetTableHtml(((MemberExpression)expression.Body).Member.Name, html.DisplayNameFor(expression).ToString(), () => html.DisplayFor(expression, templateName), footer);
        }

        public static MvcHtmlString DisplayTableFor<TModel, TValue>(this HtmlHelper<TModel> html, string displayName, Expression<Func<TModel, ICollection<TValue>>> expression,
            MvcHtmlString footer = null, string templateName = null)
        {
            // Same as the overload above, but the caller's display name is used as the caption.
            return html.GetTableHtml(((MemberExpression)expression.Body).Member.Name, displayName, () => html.DisplayFor(expression, templateName), footer);
        }

        /// <summary>
        /// Renders each item with the named partial view instead of a display template and joins
        /// the results in collection order. An empty collection gives an empty body, which
        /// GetTableHtml turns into a None row.
        /// </summary>
        public static MvcHtmlString DisplayTable<TModel, TValue>(this HtmlHelper<TModel> html, string expression, string displayName, IEnumerable<TValue> collection,
            string templateName, MvcHtmlString footer = null)
        {
            return html.GetTableHtml(expression, displayName,
                () =>
                {
                    MvcHtmlString mvcHtmlString = MvcHtmlString.Empty;

                    foreach (TValue value in collection)
                    {
                        mvcHtmlString = MvcHtmlString.Create(mvcHtmlString.ToString() + html.Partial(templateName, value).ToString());
                    }

                    return mvcHtmlString;
                }, footer);
        }

        public static MvcHtmlString EditorTableForModel<TModel>(this HtmlHelper<TModel> html, MvcHtmlString footer = null, string templateName = null)
        {
            // Edit counterpart of DisplayTableForModel: the body comes from the model's editor
            // template.
            return html.GetTableHtml(html.GetModelTypeName(), null, () => html.EditorForModel(templateName), footer);
        }

        public static MvcHtmlString EditorTableFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, ICollection<TValue>>> expression,
            MvcHtmlString footer = null, string templateName = null)
        {
            // Edit counterpart of DisplayTableFor, with the same requirement that the lambda is a
            // plain member access.
            return html.GetTableHtml(((MemberExpression)expression.Body).Member.Name, html.DisplayNameFor(expression).ToString(), () => html.EditorFor(expression, templateName), footer);
        }

        /// <summary>
        /// Returns a disposable that writes the opening div at once and its closing tag on Dispose,
        /// so it belongs in a using block around the block's content.
        /// </summary>
        public static IDisposable BeginDisplayBlock<TModel>(this HtmlHelper<TModel> html)
        {
            return html.BeginBlock(ViewBlockMode.Block, ViewMode.Display);
        }

        /// <summary>
        /// Must run inside a table helper's body. Each call advances the current table's row
        /// counter, and only columns added while that counter is 0 build the header.
        /// </summary>
        public static IDisposable BeginDisplayRow<TModel>(this HtmlHelper<TModel> html)
        {
            return html.BeginBlock(ViewBlockMode.Row, ViewMode.Display);
        }

        public static IDisposable BeginEditorBlock<TModel>(this HtmlHelper<TModel> html)
        {
            return html.BeginBlock(ViewBlockMode.Block, ViewMode.Edit);
        }

        public static IDisposable BeginEditorRow<TModel>(this HtmlHelper<TModel> html)
        {
            return html.BeginBlock(ViewBlockMode.Row, ViewMode.Edit);
        }

        /// <summary>
        /// Renders a labelled div. When no display name is given, the label falls back to the
        /// property's metadata display name.
        /// </summary>
        public static MvcHtmlString DisplayBlockFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression,
            string templateName = null, string htmlFieldName = null)
        {
            return html.GetDisplayHtml(ViewBlockMode.Block, null, expression, templateName, htmlFieldName);
        }

        public static MvcHtmlString DisplayBlockFor<TModel, TValue>(this HtmlHelper<TModel> html, string displayName, Expression<Func<TModel, TValue>> expression,
            string templateName = null, string htmlFieldName = null)
        {
            return html.GetDisplayHtml(ViewBlockMode.Block, displayName, expression, templateName, htmlFieldName);

        }

        /// <summary>
        /// Renders a td and registers an orderable column during the first row. Its header becomes
        /// a sort link when an OrderedPage is in view data.
        /// </summary>
        public static MvcHtmlString DisplayColumnFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression,
            string templateName = null, string htmlFieldName = null)
        {
            return html.GetDisplayHtml(ViewBlockMode.Column, null, expression, templateName, htmlFieldName);
        }

        public static MvcHtmlString DisplayColumnFor<TModel, TValue>(this HtmlHelper<TModel> html, string displayName, Expression<Func<TModel, TValue>> expression,
            string templateName = null, string htmlFieldName = null)
        {
            return html.GetDisplayHtml(ViewBlockMode.Column, displayName, expression, templateName, htmlFieldName);
        }

        /// <summary>
        /// Nests a whole table for the collection inside a td of the enclosing table. The inner
        /// table is built as an argument before GetDisplayHtml runs, so its stack entry is already
        /// popped and the column lands in the outer table's list. That column is never orderable.
        /// </summary>
        public static MvcHtmlString DisplayTableColumnFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, ICollection<TValue>>> expression,
            MvcHtmlString footer = null, string templateName = null)
        {
            return html.GetDisplayHtml(
                ViewBlockMode.TableColumn, null, ExpressionHelper.GetExpressionText(expression), DisplayTableFor(html, expression, footer, templateName));
        }

        public static MvcHtmlString DisplayTableColumnFor<TModel, TValue>(this HtmlHelper<TModel> html, string displayName, Expression<Func<TModel, ICollection<TValue>>> expression,
            MvcHtmlString footer = null, string templateName = null)
        {
            return html.GetDisplayHtml(
                ViewBlockMode.TableColumn, displayName, ExpressionHelper.GetExpressionText(expression), DisplayTableFor(html, expression, footer, templateName));
        }

        /// <summary>
        /// The link text is the property's current value, taken from the view's model. With no
        /// display name, the metadata name heads the column.
        /// </summary>
        public static MvcHtmlString ActionLinkColumnFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression,
            string actionName, object routeValues)
        {
            return html.GetActionLinkColumnHtml(null, expression, actionName, null, routeValues, null);
        }

        public static MvcHtmlString ActionLinkColumnFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression,
            string actionName, string controllerName, object routeValues)
        {
            return html.GetActionLinkColumnHtml(null, expression, actionName, controllerName, routeValues, null);
        }

        public static MvcHtmlString ActionLinkColumnFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression,
            string actionName, string controllerName, object routeValues, object htmlAttributes)
        {
            return html.GetActionLinkColumnHtml(null, expression, actionName, controllerName, routeValues, htmlAttributes);
        }

        public static MvcHtmlString ActionLinkColumnFor<TModel, TValue>(this HtmlHelper<TModel> html, string displayName, Expression<Func<TModel, TValue>> expression,
            string actionName, object routeValues)
        {
            return html.GetActionLinkColumnHtml(displayName, expression, actionName, null, routeValues, null);
        }

        public static MvcHtmlString ActionLinkColumnFor<TModel, TValue>(this HtmlHelper<TModel> html, string displayName, Expression<Func<TModel, TValue>> expression,
            string actionName, string controllerName, object routeValues)
        {
            return html.GetActionLinkColumnHtml(displayName, expression, actionName, controllerName, routeValues, null);
        }

        public static MvcHtmlString ActionLinkColumnFor<TModel, TValue>(this HtmlHelper<TModel> html, string displayName, Expression<Func<TModel, TValue>> expression,
            string actionName, string controllerName, object routeValues, object htmlAttributes)
        {
            return html.GetActionLinkColumnHtml(displayName, expression, actionName, controllerName, routeValues, htmlAttributes);
        }

        /// <summary>
        /// Field mode returns the normalized value markup with no wrapper, label or column
        /// registration.
        /// </summary>
        public static MvcHtmlString DisplayFieldFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression,
            string templateName = null, string htmlFieldName = null)
        {
            return html.GetDisplayHtml(ViewBlockMode.Field, null, expression, templateName, htmlFieldName);
        }

        /// <summary>
        /// Wraps prebuilt markup in a labelled block. The expression string only sets the CSS
        /// class.
        /// </summary>
        public static MvcHtmlString DisplayBlock<TModel>(this HtmlHelper<TModel> html, string expression, string displayName, MvcHtmlString mvcHtmlString)
        {
            return html.GetDisplayHtml(ViewBlockMode.Block, displayName, expression, mvcHtmlString);
        }

        public static MvcHtmlString DisplayBlock<TModel>(this HtmlHelper<TModel> html, string expression, string displayName, string htmlString)
        {
            return html.GetDisplayHtml(ViewBlockMode.Block, displayName, expression, MvcHtmlString.Create(htmlString));
        }

        /// <summary>
        /// DisplayColumn mode registers a column whose header never becomes a sort link, even when
        /// paging data exists.
        /// </summary>
        public static MvcHtmlString DisplayColumn<TModel>(this HtmlHelper<TModel> html, string expression, string displayName, MvcHtmlString mvcHtmlString)
        {
            return html.GetDisplayHtml(ViewBlockMode.DisplayColumn, displayName, expression, mvcHtmlString);
        }

        public static MvcHtmlString DisplayColumn<TModel>(this HtmlHelper<TModel> html, string expression, string displayName, string htmlString)
        {
            return html.GetDisplayHtml(ViewBlockMode.DisplayColumn, displayName, expression, MvcHtmlString.Create(htmlString));
        }

        public static MvcHtmlString EditorBlockFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression,
            string templateName = null, string htmlFieldName = null)
        {
            // The editor markup is rendered first and passed to GetEditorHtml, which inserts
            // tooltip and tab index attributes into its first tag and adds label and validation
            // message.
            return html.GetEditorHtml(ViewBlockMode.Block, null, expression, htmlFieldName, html.EditorFor(expression, templateName, htmlFieldName).ToString());
        }

        public static MvcHtmlString EditorBlockFor<TModel, TValue>(this HtmlHelper<TModel> html, string displayName, Expression<Func<TModel, TValue>> expression,
            string templateName = null, string htmlFieldName = null)
        {
            return html.GetEditorHtml(ViewBlockMode.Block, displayName, expression, htmlFieldName, html.EditorFor(expression, templateName, htmlFieldName).ToString());
        }

        /// <summary>
        /// Builds an editor table for the collection and places it in a td of the outer table
        /// through the display path. The column it registers is not orderable.
        /// </summary>
        public static MvcHtmlString EditorTableColumnFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, ICollection<TValue>>> expression,
            MvcHtmlString footer = null, string templateName = null)
        {
            return html.GetDisplayHtml(
                ViewBlockMode.TableColumn, null, ExpressionHelper.GetExpressionText(expression), html.EditorTableFor(expression, footer, templateName));
        }

        public static MvcHtmlString EditorTableColumnFor<TModel, TValue>(this HtmlHelper<TModel> html, string displayName, Expression<Func<TModel, ICollection<TValue>>> expression,
            MvcHtmlString footer = null, string templateName = null)
        {
            return html.GetDisplayHtml(
                ViewBlockMode.TableColumn, displayName, ExpressionHelper.GetExpressionText(expression), html.EditorTableFor(expression, footer, templateName));
        }

        /// <summary>
        /// Field mode returns only the editor markup with tooltip and tab index attributes, without
        /// label or validation message.
        /// </summary>
        public static MvcHtmlString EditorFieldFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression,
            string templateName = null, string htmlFieldName = null)
        {
            return html.GetEditorHtml(ViewBlockMode.Field, null, expression, htmlFieldName, html.EditorFor(expression, templateName, htmlFieldName).ToString());
        }

        /// <summary>
        /// The drop-down is passed with no field name, so its validation message is looked up
        /// through the expression.
        /// </summary>
        public static MvcHtmlString DropDownBlockFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression,
            IEnumerable<SelectListItem> selectList, string optionLabel = null)
        {
            return html.GetEditorHtml(ViewBlockMode.Block, null, expression, null, html.DropDownListFor(expression, selectList, optionLabel).ToString());
        }

        public static MvcHtmlString DropDownBlockFor<TModel, TValue>(this HtmlHelper<TModel> html, string displayName, Expression<Func<TModel, TValue>> expression,
            IEnumerable<SelectListItem> selectList, string optionLabel = null)
        {
            return html.GetEditorHtml(ViewBlockMode.Block, displayName, expression, null, html.DropDownListFor(expression, selectList, optionLabel).ToString());
        }

        public static MvcHtmlString DropDownFieldFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression,
            IEnumerable<SelectListItem> selectList, string optionLabel = null)
        {
            return html.GetEditorHtml(ViewBlockMode.Field, null, expression, null, html.DropDownListFor(expression, selectList, optionLabel).ToString());
        }

        /// <summary>
        /// Builds an unordered list and skips null or empty items, so no empty li elements appear.
        /// The class attribute is written only when a class name is given.
        /// </summary>
        public static MvcHtmlString List<TModel>(this HtmlHelper<TModel> html, IEnumerable<MvcHtmlString> items, string cssClass = null)
        {
            // The capacity is only an estimate: for three items it is 3 × 15 + 50 = 95 characters,
            // and the builder grows past it as needed. Count() enumerates the sequence once here,
            // and the loop enumerates it again.
            StringBuilder builder = new StringBuilder(items.Count() * 15 + 50);

            builder.Append("<ul");

            if (!string.IsNullOrEmpty(cssClass))
                builder.Append(" class=\"" + cssClass + "\"");

            builder.Append(">");

            foreach (MvcHtmlString htmlString in items)
            {
                if (!MvcHtmlString.IsNullOrEmpty(htmlString))
                    builder.Append("<li>" + htmlString + "</li>");
            }

            builder.Append("</ul>");

            return MvcHtmlString.Create(builder.ToString());
        }

        #endregion Code

        #region HTML Generation

        /// <summary>
        /// Renders the body first so the column helpers it calls can fill the header list, then
        /// writes caption, header, body and optional footer in that order. Caption and footer span
        /// the recorded column count: with three columns they get colspan 3, and with none recorded
        /// they get colspan 0.
        /// </summary>
        private static MvcHtmlString GetTableHtml<TModel>(this HtmlHelper<TModel> html, string expression, string displayName, Func<MvcHtmlString> mvcHtmlDelegate, MvcHtmlString footer)
        {
            StringBuilder htmlBuilder = new StringBuilder();
            IDictionary<string, object> viewData = html.GetViewData();
            string dataKeyTableColumns = DataKey.TableColumns.ToString();
            string dataKeyOrderedPage = DataKey.OrderedPage.ToString();
            bool hasOrderedPage = viewData.ContainsKey(dataKeyOrderedPage);
            OrderedPage orderedPage = null;
            RouteValueDictionary routeValues = null;
            UrlHelper urlHelper = null;

            // The stack is created on first use and stays in view data afterwards, so later and
            // nested tables share it.
            if (!viewData.ContainsKey(dataKeyTableColumns))
            {
                viewData[dataKeyTableColumns] = new Stack<TableColumnList>();
            }

            Stack<TableColumnList> tableColumnListStack = (Stack<TableColumnList>)viewData[dataKeyTableColumns];
            TableColumnList tableColumnList = new TableColumnList();

            // Pushing before the delegate runs makes this list the one that AddTableColumn and
            // BeginBlock peek at while the body renders. The pop afterwards restores any enclosing
            // table's list before this table's header is written.
            tableColumnListStack.Push(tableColumnList);
            string htmlString = mvcHtmlDelegate().ToString();

            // A body with no output, such as an empty collection, becomes a single None row, so
            // tbody always holds a row.
            if (string.IsNullOrEmpty(htmlString))
            {
                htmlString = "<tr><td>None</td></tr>";
            }

            tableColumnListStack.Pop();

            htmlBuilder.AppendLine("<table class=\"table " + html.GetCssClassName(expression) + "\"><thead class=\"header\">");

            if (!string.IsNullOrEmpty(displayName))
            {
                htmlBuilder.AppendLine("<tr><th class=\"content\" colspan=\"" + tableColumnList.Columns.Count + "\">" + displayName + "</th></tr>");
            }

            htmlBuilder.AppendLine("<tr class=\"columns\">");

            // Sort links are built only when an OrderedPage is present. Route values start from
            // the current route and take each non-empty query string value, so other request
            // parameters are carried into every sort link.
            if (hasOrderedPage)
            {
                NameValueCollection requestQueryString = html.ViewContext.RequestContext.HttpContext.Request.QueryString;

                orderedPage = (OrderedPage)viewData[dataKeyOrderedPage];
                routeValues = new RouteValueDictionary(html.ViewContext.RouteData.Values);
                urlHelper = new UrlHelper(html.ViewContext.RequestContext);

                foreach (string requestQueryKey in requestQueryString)
                {
                    if (!string.IsNullOrEmpty(requestQueryString[requestQueryKey]))
                    {
                        routeValues[requestQueryKey] = requestQueryString[requestQueryKey];
                    }
                }
            }

            foreach (TableColumn tableColumn in tableColumnList.Columns)
            {
                string cssClassName = html.GetCssClassName(tableColumn.Expression);
                // Columns without a display name get a non-breaking space so the th is not empty.
                string displayText = !string.IsNullOrEmpty(tableColumn.DisplayName) ? tableColumn.DisplayName : "&nbsp;";

                // Only columns registered in Column mode are orderable, and s names the column to
                // sort by. a is set to false only when this column is the current ascending sort,
                // so its link asks for descending; every other case removes a. Because routeValues
                // is shared across iterations, the removal also clears a value left by an earlier
                // column.
                if (hasOrderedPage && tableColumn.IsOrderable)
                {
                    routeValues["s"] = tableColumn.Expression;

                    if (tableColumn.Expression == orderedPage.OrderPropertyText)
                    {
                        if (orderedPage.IsAscending)
                        {
                            displayText = displayText + "<span class=\"sort ascending\"></span>";
                            routeValues["a"] = false;
                        }
                        else
                        {
                            displayText = displayText + "<span class=\"sort descending\"></span>";
                            routeValues.Remove("a");
                        }
                    }
                    else
                    {
                        routeValues.Remove("a");
                    }

                    displayText = "<a href=\"" + urlHelper.RouteUrl(routeValues) + "\">" + displayText + "</a>";
                }

                htmlBuilder.AppendLine("<th class=\"column " + cssClassName + "\">" + displayText + "</th>");
            }

            htmlBuilder.AppendLine("</tr></thead><tbody class=\"body\">" + htmlString + "</tbody>");

            // The footer row is written only when a footer is passed; its single cell spans all
            // recorded columns.
            if (footer != null)
            {
                htmlBuilder.AppendLine("<tfoot class=\"footer\"><tr><td class=\"content\" colspan=\"" + tableColumnList.Columns.Count + "\">" + footer + "</td></tr></tfoot>");
            }

            htmlBuilder.AppendLine("</table>");

            MvcHtmlString mvcHtmlString = MvcHtmlString.Create(htmlBuilder.ToString());

            return mvcHtmlString;
        }

        /// <summary>
        /// Records a header column in the table on top of the stack, but only while its row counter
        /// is 0. Later rows add nothing, so each column appears once, and columns rendered before
        /// any row has begun (counter -1) are ignored. Throws InvalidOperationException when no
        /// table helper has created the stack.
        /// </summary>
        private static void AddTableColumn<TModel>(this HtmlHelper<TModel> html, string expression, string displayName, bool isOrderable)
        {
            IDictionary<string, object> viewData = html.GetViewData();
            string dataKeyTableColumns = DataKey.TableColumns.ToString();

            if (!viewData.ContainsKey(dataKeyTableColumns))
                throw new InvalidOperationException("Table must be created before a column is added.");

            Stack<TableColumnList> tableColumnsStack = (Stack<TableColumnList>)viewData[dataKeyTableColumns];
            TableColumnList tableColumnList = tableColumnsStack.Peek();

            if (tableColumnList.Row == 0)
            {
                tableColumnList.Columns.Add(new TableColumn() { Expression = expression, DisplayName = displayName, IsOrderable = isOrderable });
            }
        }

        /// <summary>
        /// Builds the opening and closing tags for the chosen mode and hands them to HtmlBlock,
        /// which writes the opening tag to the view's writer immediately. The lowercased view mode
        /// name, display or edit, becomes a CSS class next to the model type's class. Modes other
        /// than Row and Block produce empty begin and end text.
        /// </summary>
        private static IDisposable BeginBlock<TModel>(this HtmlHelper<TModel> html, ViewBlockMode blockMode, ViewMode displayMode)
        {
            StringBuilder htmlStringBegin = new StringBuilder(100);
            StringBuilder htmlStringEnd = new StringBuilder(175);
            string cssClass = html.GetCssClassName(html.GetModelTypeName());

            switch (blockMode)
            {
                case ViewBlockMode.Row:
                    IDictionary<string, object> viewData = html.GetViewData();
                    string dataKeyTableColumns = DataKey.TableColumns.ToString();

                    // A row outside any table helper throws. The increment is what limits column
                    // recording to the first row: the list starts at -1, the first row raises it
                    // to 0 and the second to 1.
                    if (!viewData.ContainsKey(dataKeyTableColumns))
                        throw new InvalidOperationException("Table must be created before a row is begun.");

                    ((Stack<TableColumnList>)viewData[dataKeyTableColumns]).Peek().Row++;

                    htmlStringBegin.AppendLine("<tr class=\"" + displayMode.ToString().ToLower() + " row columns " + cssClass + "\">");
                    htmlStringEnd.AppendLine("</tr>");
                    break;
                case ViewBlockMode.Block:
                    htmlStringBegin.AppendLine("<div class=\"" + displayMode.ToString().ToLower() + " full " + cssClass + "\">");
                    htmlStringEnd.AppendLine("</div>");
                    break;
            }

            return new HtmlBlock(html.ViewContext, htmlStringBegin.ToString(), htmlStringEnd.ToString());
        }

        /// <summary>
        /// Renders the property through its display template and normalizes the output. It then
        /// passes the markup to the string overload, with a display name that falls back to the
        /// metadata name.
        /// </summary>
        private static MvcHtmlString GetDisplayHtml<TModel, TValue>(this HtmlHelper<TModel> html, ViewBlockMode blockMode, string displayName,
            Expression<Func<TModel, TValue>> expression, string templateName, string htmlFieldName)
        {
            MemberExpression memberExpression = (MemberExpression)expression.Body;
            string expressionText = ExpressionHelper.GetExpressionText(expression);
            string htmlString = html.DisplayFor(expression, templateName, htmlFieldName).ToString();

            // Empty output becomes a span holding a non-breaking space, and plain text without a
            // leading tag is wrapped in a span; the text 42 becomes <span>42</span>. The exact
            // markup of an empty mailto link is treated as empty.
            if (string.IsNullOrEmpty(htmlString))
                htmlString = "<span>&nbsp;</span>";
            else if (htmlString[0] != '<')
                htmlString = "<span>" + htmlString + "</span>";
            else if (htmlString == "<a href=\"mailto:\"></a>")
                htmlString = "<span>&nbsp;</span>";

            // In display mode AddHtmlAttributes returns the markup unchanged.
            htmlString = html.AddHtmlAttributes(ViewMode.Display, memberExpression, expressionText, htmlString);

            return html.GetDisplayHtml(blockMode, !string.IsNullOrEmpty(displayName) ? displayName : html.DisplayNameFor(expression).ToString(), expressionText,
                MvcHtmlString.Create(htmlString));
        }

        /// <summary>
        /// Final step for display output. The three column modes register a header column,
        /// orderable only for Column, and emit a td. Block emits a div with a label span, and Field
        /// or any other mode returns the markup alone. Empty markup becomes a non-breaking space so
        /// cells and blocks are never empty.
        /// </summary>
        private static MvcHtmlString GetDisplayHtml<TModel>(this HtmlHelper<TModel> html, ViewBlockMode blockMode, string displayName, string expression, MvcHtmlString mvcHtmlString)
        {
            string htmlString = mvcHtmlString.ToString();

            if (string.IsNullOrEmpty(htmlString))
                htmlString = "&nbsp;";

            switch (blockMode)
            {
                case ViewBlockMode.Column:
                case ViewBlockMode.DisplayColumn:
                case ViewBlockMode.TableColumn:
                    html.AddTableColumn(expression, displayName, blockMode == ViewBlockMode.Column);
                    return MvcHtmlString.Create("<td class=\"column " + html.GetCssClassName(expression) + "\">" + htmlString + "</td>");
                case ViewBlockMode.Block:
                    return MvcHtmlString.Create("<div class=\"block " + html.GetCssClassName(expression) + "\"><span class=\"label\">" +
                        (displayName ?? string.Empty) + "</span><div class=\"value\">" + htmlString + "</div></div>");
                default:
                    return MvcHtmlString.Create(htmlString);
            }
        }

        /// <summary>
        /// Always uses Column mode, so action link columns are orderable when paging data is
        /// present.
        /// </summary>
        private static MvcHtmlString GetActionLinkColumnHtml<TModel, TValue>(this HtmlHelper<TModel> html, string displayName,
            Expression<Func<TModel, TValue>> expression, string actionName, string controllerName, object routeValues, object htmlAttributes)
        {
            MemberExpression memberExpression = (MemberExpression)expression.Body;
            string expressionText = ExpressionHelper.GetExpressionText(expression);
            // The expression is compiled and run against the view's model on every call. A null
            // value gives an empty link text.
            object value = expression.Compile().Invoke(html.ViewData.Model);
            string text = value != null ? value.ToString() : string.Empty;
            string htmlString = html.ActionLinkTo(text, actionName, controllerName, routeValues, htmlAttributes).ToString();

            return html.GetDisplayHtml(ViewBlockMode.Column, !string.IsNullOrEmpty(displayName) ? displayName : html.DisplayNameFor(expression).ToString(), expressionText,
                MvcHtmlString.Create(htmlString));
        }

        /// <summary>
        /// Adds tooltip and tab index attributes to the editor markup, then wraps it by mode.
        /// Unlike the display path, the column modes emit a div rather than a td, with the
        /// validation message after the value. Validation messages are looked up by htmlFieldName
        /// when one is given, otherwise through the expression.
        /// </summary>
        private static MvcHtmlString GetEditorHtml<TModel, TValue>(this HtmlHelper<TModel> html, ViewBlockMode blockMode, string displayName, Expression<Func<TModel, TValue>> expression,
            string htmlFieldName, string htmlString)
        {
            MemberExpression memberExpression = (MemberExpression)expression.Body;
            string expressionText = ExpressionHelper.GetExpressionText(expression);

            htmlString = html.AddHtmlAttributes(ViewMode.Edit, memberExpression, expressionText, htmlString);

            switch (blockMode)
            {
                case ViewBlockMode.TableColumn:
                case ViewBlockMode.Column:
                case ViewBlockMode.DisplayColumn:
                    html.AddTableColumn(expressionText, string.IsNullOrEmpty(displayName) ? html.DisplayNameFor(expression).ToString() : displayName,
                        blockMode == ViewBlockMode.Column);
                    return MvcHtmlString.Create("<div class=\"column " + html.GetCssClassName(expressionText) + "\"><div class=\"value\">" + htmlString + "</div>" +
                        (string.IsNullOrEmpty(htmlFieldName) ? html.ValidationMessageFor(expression) : html.ValidationMessage(htmlFieldName)) + "</div>");
                case ViewBlockMode.Block:
                    // A RequiredAttribute on the member, including an inherited one, gives the
                    // label the required class. A caller-supplied display name switches from
                    // LabelFor to Label keyed by the expression text.
                    bool isRequired = Attribute.IsDefined(memberExpression.Member, typeof(RequiredAttribute), true);

                    return MvcHtmlString.Create("<div class=\"block " + html.GetCssClassName(expressionText) + "\">" +
                        (string.IsNullOrEmpty(displayName) ? html.LabelFor(expression, new { @class = isRequired ? "required" : string.Empty }) :
                            html.Label(expressionText, displayName, new { @class = isRequired ? "required" : string.Empty })) +
                        "<div><div class=\"value\">" + htmlString + "</div>" +
                        (string.IsNullOrEmpty(htmlFieldName) ? html.ValidationMessageFor(expression) : html.ValidationMessage(htmlFieldName)) + "</div></div>");
                default:
                    return MvcHtmlString.Create(htmlString);
            }
        }

        /// <summary>
        /// In edit mode, inserts title and tabindex attributes right after the tag name of the
        /// first element, which ends at the first space or '&gt;'. If that index is -1, 0 or 1, the
        /// markup is left unchanged. For example, &lt;input id="x"&gt; with no ViewOptionsAttribute
        /// splits at 6 and becomes &lt;input tabindex="1" id="x"&gt;.
        /// </summary>
        private static string AddHtmlAttributes<TModel>(this HtmlHelper<TModel> html, ViewMode viewMode, MemberExpression member, string expression, string htmlString)
        {
            if (viewMode == ViewMode.Edit)
            {
                int end = htmlString.IndexOfAny(new char[] { ' ', '>' });

                if (end > 1)
                {
                    string tooltip = string.Empty;
                    int tabIndex = 1;
                    ViewOptionsAttribute viewOptionsAttribute = (ViewOptionsAttribute)member.Member.GetCustomAttributes(typeof(ViewOptionsAttribute), true).FirstOrDefault();

                    if (viewOptionsAttribute != null)
                    {
                        // Double quotes in the tooltip become single quotes so they cannot end the
                        // title attribute early.
                        tooltip = viewOptionsAttribute.Tooltip.Replace('"', '\'');
                        tabIndex = viewOptionsAttribute.TabIndex;
                    }

                    // The title attribute is written only for a non-empty tooltip, and a tab index
                    // of zero or below is written as 1.
                    htmlString = htmlString.Substring(0, end) + (string.IsNullOrEmpty(tooltip) ? string.Empty : " title=\"" + tooltip + "\"") + " tabindex=\"" + (tabIndex > 0 ? tabIndex.ToString() : "1") +
                        "\"" + htmlString.Substring(end);
                }
            }

            return htmlString;
        }

        #endregion HTML Generation

        #region Helper Class

        /// <summary>
        /// Holds the header columns of one table and the row counter read by AddTableColumn. Row
        /// starts at -1 so the first BeginRow brings it to 0, the only value at which columns are
        /// recorded.
        /// </summary>
        private class TableColumnList
        {
            public int Row { get; set; }
            public IList<TableColumn> Columns { get; private set; }

            public TableColumnList()
            {
                Row = -1;
                Columns = new List<TableColumn>(5);
            }
        }

        /// <summary>
        /// One header cell: the expression text, used for the CSS class and as the sort key, the
        /// caption, and whether the header links to sorting.
        /// </summary>
        private class TableColumn
        {
            public string Expression { get; set; }
            public string DisplayName { get; set; }
            public bool IsOrderable { get; set; }
        }

        /// <summary>
        /// Writes the opening markup to the view's writer in its constructor and the closing markup
        /// on each Dispose call.
        /// </summary>
        private sealed class HtmlBlock : IDisposable
        {
            private readonly ViewContext _viewContext;
            private readonly string _endHtml;

            public HtmlBlock(ViewContext viewContext, string beginHtml, string endHtml)
            {
                _viewContext = viewContext;
                _endHtml = endHtml;

                _viewContext.Writer.WriteLine(beginHtml);
            }

            public void Dispose() { _viewContext.Writer.WriteLine(_endHtml); }
        }

        #endregion Helper Class
    }
}

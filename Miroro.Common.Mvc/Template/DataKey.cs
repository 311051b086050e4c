/*
 * Names the keys under which template data such as titles, actions, table columns, scripts, styles
 * and messages is stored for views.
 */
namespace Miroro.Common.Mvc.Template
{
    public enum DataKey
    {
        ViewDataMap,
        IsJavaScriptEnabled,
        HasFileUploads,
        TableColumns,
        AuthorizedActions,
        OrderedPage,
        Title,
        SearchInstructions,
        Message,
        TemplateName,
        TopActions,
        BottomActions,
        Styles,
        Scripts,
        PersistQueryString,
        DiscardQueryString,
        Logs
    }
}

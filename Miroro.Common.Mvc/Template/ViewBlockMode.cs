/*
 * Lists the layouts a view block can render in, from rows to single fields.
 */
namespace Miroro.Common.Mvc.Template
{
    public enum ViewBlockMode
    {
        Row,
        Column,
        DisplayColumn,
        TableColumn,
        Block,
        Field
    }
}

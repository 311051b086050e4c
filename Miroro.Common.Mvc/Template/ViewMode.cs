/*
 * Tells whether a template renders its data read-only or as an editable form.
 */
namespace Miroro.Common.Mvc.Template
{
    public enum ViewMode
    {
        Display,
        Edit
    }
}

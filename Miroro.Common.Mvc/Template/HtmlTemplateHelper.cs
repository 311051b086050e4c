using System;
using System.Web.Mvc;

namespace Miroro.Common.Mvc.Template
{
    /// <summary>
    /// Wraps its own model in separate view data while sharing the outer view context. Dispose it
    /// to put the form context back.
    /// </summary>
    public sealed class HtmlTemplateHelper<TModel> : HtmlHelper<TModel>, IDisposable
    {
        private readonly FormContext _originalFormContext;

        public HtmlTemplateHelper(HtmlHelper html, TModel model, bool isTemplate = false) : base(html.ViewContext, new ViewDataContainer<TModel>(new ViewDataDictionary<TModel>(model)), html.RouteCollection)
        {
            if (isTemplate)
            {
                // if we are inside (html) EditorTemplate, the form context value will be set and all Html.XXXFor helpers will output nothing.
                // in order to prevent this, we will set the form context to a new object and restore it on dispose
                _originalFormContext = ViewContext.FormContext;
                ViewContext.FormContext = new FormContext();
            }
        }

        public void Dispose()
        {
            // This stays null unless isTemplate was true, so dispose then leaves the form context
            // alone.
            if (_originalFormContext != null)
                ViewContext.FormContext = _originalFormContext;
        }
    }
}

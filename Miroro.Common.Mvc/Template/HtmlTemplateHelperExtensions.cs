/*
 * Extension that creates an HtmlTemplateHelper bound to the given model. Callers are expected to
 * dispose the helper so a replaced form context gets restored.
 */
using System.Web.Mvc;

namespace Miroro.Common.Mvc.Template
{
    public static class HtmlTemplateHelperExtensions
    { 
        public static HtmlTemplateHelper<TModel> NewTemplateHelper<TModel>(this HtmlHelper html, TModel model, bool isTemplate = false)
        {
            return new HtmlTemplateHelper<TModel>(html, model, isTemplate);
        }
    }
}

/*
 * IViewDataContainer whose non-generic ViewData is backed by a strongly typed dictionary for
 * TModel.
 */
using System.Web.Mvc;

namespace Miroro.Common.Mvc.Template
{
    public class ViewDataContainer<TModel> : IViewDataContainer
    {
        public ViewDataDictionary<TModel> ViewDataTyped { get; set; }

        public ViewDataDictionary ViewData
        {            
            get => ViewDataTyped;
            // Assigning a dictionary that is not a ViewDataDictionary<TModel> stores null.
            set => ViewDataTyped = value as ViewDataDictionary<TModel>;
        }

        public ViewDataContainer()
        {
        }

        public ViewDataContainer(ViewDataDictionary<TModel> viewData)
        {
            ViewDataTyped = viewData;
        }
    }
}

/*
 * View-side helpers for HtmlHelper. They read route names, share the same per-request view-data
 * map and JavaScript cookie flag as BaseController, and turn member paths into CSS class names.
 * They also work out the model and entity types behind the view's Model. The entity helpers climb
 * ModelChild<> parents, at type level or by following Parent property values, until they reach a
 * type that is not a ModelChild<> subclass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using Miroro.Common.Mvc.Template;

namespace Miroro.Common.Mvc.Extensions
{
    public static class GeneralExtensions
    {
        public static string GetAreaName<TModel>(this HtmlHelper<TModel> html)
        {
            // Returns an empty string rather than null when the route has no area, and the same
            // pattern applies to the controller and action helpers below.
            return (html.ViewContext.RouteData.DataTokens["area"] as string) ?? string.Empty;
        }

        public static string GetControllerName<TModel>(this HtmlHelper<TModel> html)
        {
            return (html.ViewContext.RouteData.Values["controller"] as string) ?? string.Empty;
        }

        public static string GetActionName<TModel>(this HtmlHelper<TModel> html)
        {
            return (html.ViewContext.RouteData.Values["action"] as string) ?? string.Empty;
        }

        public static bool IsJavaScriptEnabled<TModel>(this HtmlHelper<TModel> html)
        {
            // Mirrors BaseController.IsJavaScriptEnabled and caches under the same key, so a value
            // cached by either may be reused by the other.
            IDictionary<string, object> viewData = GetViewData(html);

            string key = DataKey.IsJavaScriptEnabled.ToString();
            if (viewData.ContainsKey(key))
            {
                return (bool) viewData[key];
            }

            System.Web.HttpCookieCollection cookies = html.ViewContext.HttpContext.Request.Cookies;

            bool isJavaScriptEnabled = cookies["js"] != null && cookies["js"].Value == "1";
            viewData[key] = isJavaScriptEnabled;
            return isJavaScriptEnabled;
        }

        public static IDictionary<string, object> GetViewData(this HtmlHelper html)
        {
            string key = DataKey.ViewDataMap.ToString();
            // Creates the map on demand, so views whose controller is not a BaseController still
            // get one.
            if (!html.ViewData.ContainsKey(key))
            {
                html.ViewData[key] = new Dictionary<string, object>();
            }
            return (IDictionary<string, object>) html.ViewData[key];
        }

        public static TData GetViewData<TData>(this HtmlHelper html, DataKey key)
        {
            return GetViewData<TData>(html, key.ToString());
        }

        public static TData GetViewData<TData>(this HtmlHelper html, string key)
        {
            IDictionary<string, object> viewData = GetViewData(html);
            return viewData.ContainsKey(key) ? (TData) viewData[key] : default(TData);
        }

        public static void SetViewData<TModel>(this HtmlHelper<TModel> html, DataKey key, object value)
        {
            SetViewData(html, key.ToString(), value);
        }

        public static void SetViewData<TModel>(this HtmlHelper<TModel> html, string key, object value)
        {
            IDictionary<string, object> viewData = GetViewData(html);
            viewData[key] = value;
        }

        public static string GetCssClassName<TModel>(this HtmlHelper<TModel> html, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }

            // The first pass lower-cases each capital, putting a hyphen before it when it follows
            // an ordinary character. The second pass turns "]." and any of . [ ] ( ) into a
            // hyphen. For example, "Address.PostalCode" becomes "address.postal-code" and then
            // "address-postal-code".
            name = new System.Text.RegularExpressions.Regex("([^.\\[\\]()]?)([A-Z])")
                .Replace(name, m => (m.Groups.Count == 3 && m.Groups[1].Length > 0 ? m.Groups[1].Value + "-" : string.Empty) + m.Groups[2].Value.ToLower());

            name = new System.Text.RegularExpressions.Regex(@"(\]\.|[.\[\]()])")
                .Replace(name, "-");

            return name;
        }

        public static string GetDisplayName<TModel>(this HtmlHelper<TModel> html, MemberExpression expression)
        {
            var keys = expression.Member.GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.DisplayAttribute), true);
            // Uses the DisplayAttribute's Name when the member has one, otherwise the member's own
            // name.
            return keys.Length == 0 ? expression.Member.Name : ((System.ComponentModel.DataAnnotations.DisplayAttribute)keys[0]).Name;
        }

        public static Type GetModelType(this HtmlHelper html)
        {
            // Requires a non-null Model. A collection model is reduced to its element type: the
            // first generic argument for generic types, or the element type for arrays.
            Type modelType = html.ViewData.Model.GetType();
            if (typeof(IEnumerable<>).IsAssignableFromGeneric(modelType))
            {
                if (modelType.IsGenericType)
                {
                    modelType = modelType.GetGenericArguments()[0];
                }
                else if (modelType.IsArray)
                {
                    modelType = modelType.GetElementType();
                }
            }
            // Entity Framework proxy types are replaced by their base type, so names and
            // descriptions refer to the mapped class.
            if (modelType.BaseType != null && modelType.Namespace == "System.Data.Entity.DynamicProxies") modelType = modelType.BaseType;
            return modelType;
        }

        public static string GetModelTypeName(this HtmlHelper html)
        {
            return GetModelType(html).Name;
        }

        public static string GetModelTypeDescription(this HtmlHelper html)
        {
            return GetModelType(html).GetDescription();
        }

        public static string GetModelTypePluralDescription(this HtmlHelper html)
        {
            return GetModelType(html).GetPluralDescription();
        }

        public static Type GetEntityType(this HtmlHelper html)
        {
            Type modelType = html.ViewData.Model.GetType();
            if (typeof(IEnumerable<>).IsAssignableFromGeneric(modelType))
            {
                // Arrays are checked before generic arguments here, which is the reverse of the
                // order in GetModelType.
                modelType = modelType.IsArray ? modelType.GetElementType() : modelType.GetGenericArguments()[0];
            }
            // Normally, not recommended,
            // having to use a while loop here sucks because of the
            // nature of how I designed the ModelChild<TModelEntity> class;
            // it uses recursion and having a property of a generic types subclass
            // being a subclass that refers to itself
            while (modelType.IsSubclassOfGeneric(typeof(ModelChild<>)))
            {
                // Works only on types: each step replaces the type with the declared type of its
                // "Parent" property.
                modelType = modelType.GetProperty("Parent").PropertyType;
            }
            if (modelType.BaseType != null && modelType.Namespace == "System.Data.Entity.DynamicProxies") modelType = modelType.BaseType;
            return modelType;
        }

        public static string GetEntityTypeName(this HtmlHelper html)
        {
            return GetEntityType(html).Name;
        }

        public static string GetEntityTypeDescription(this HtmlHelper html)
        {
            return GetEntityType(html).GetDescription();
        }

        public static string GetEntityTypePluralDescription(this HtmlHelper html)
        {
            return GetEntityType(html).GetPluralDescription();
        }

        public static ModelEntity GetEntity(this HtmlHelper html)
        {
            dynamic model = html.ViewData.Model;
            if (!(model is ModelBase))
            {
                // The model must derive from ModelBase. Anything else, including null, throws
                // before the walk starts.
                throw new Exception("Model must be derived from ModelBase.");
            }
            Type modelType = model.GetType();
            // Normally, not recommended,
            // having to use a while loop here sucks because of the
            // nature of how I designed the ModelChild<TModelEntity> class;
            // it uses recursion and having a property of a generic types subclass
            // being a subclass that refers to itself
            while (modelType.IsSubclassOfGeneric(typeof(ModelChild<>)))
            {
                // get the "Parent" property
                System.Reflection.PropertyInfo parentProperty = modelType.GetProperty("Parent");

                // set the model to its Parent property's value
                model = parentProperty.GetValue(model);
                
                // get the model's type
                modelType = model.GetType();
            }
            // The object at the top of the chain must be a ModelEntity, otherwise this cast
            // throws.
            return (ModelEntity) model;
        }

        public static int GetEntityId(this HtmlHelper html)
        {
            // Relies on GetEntity, so the same ModelBase requirement and Parent walk apply.
            return GetEntity(html).Id;
        }

        public static string GetEntityName(this HtmlHelper html)
        {
            return GetEntity(html).Name;
        }
    }
}

/*
 * Registers the Definition area's single route, Definition/{controller}/{action}/{id}, with Index
 * as the default action and id optional, resolving controllers only from this namespace's
 * Controllers sub-namespace.
 */
using System.Web.Mvc;

namespace Iris.Mvc.Areas.Definition
{
    public class DefinitionAreaRegistration : AreaRegistration
    {
        public override string AreaName
        {
            get { return "Definition"; }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            context.MapRoute(
                "Definition_default",
                "Definition/{controller}/{action}/{id}",
                new {action = "Index", id = UrlParameter.Optional},
                new[] {typeof(DefinitionAreaRegistration).Namespace + ".Controllers"});
        }
    }
}

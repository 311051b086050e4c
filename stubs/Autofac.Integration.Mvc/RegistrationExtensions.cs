// Stand-in for Autofac's ASP.NET MVC integration (Autofac.Mvc5, not served): controller registration.
// (InstancePerRequest() is part of Autofac 4 itself.)
using System;
using System.Reflection;
using System.Web.Mvc;
using Autofac.Builder;
using Autofac.Features.Scanning;

namespace Autofac.Integration.Mvc
{
    public static class RegistrationExtensions
    {
        /// <summary>
        /// Registers the controllers (IController types named *Controller) found in the given assemblies.
        /// </summary>
        public static IRegistrationBuilder<object, ScanningActivatorData, DynamicRegistrationStyle>
            RegisterControllers(this ContainerBuilder builder, params Assembly[] controllerAssemblies)
        {
            return builder.RegisterAssemblyTypes(controllerAssemblies)
                .Where(t => typeof(IController).IsAssignableFrom(t) &&
                            t.Name.EndsWith("Controller", StringComparison.Ordinal));
        }
    }
}

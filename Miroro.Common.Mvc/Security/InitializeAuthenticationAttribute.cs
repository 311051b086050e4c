/*
 * Action filter that calls AuthenticationInitializer.Initialize before each decorated controller
 * or action runs. This makes sure membership is set up before any WebSecurity call.
 */
using System;
using System.Web.Mvc;
using Miroro.Common.Core.Infrastructure;

namespace Miroro.Common.Mvc.Security
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class InitializeAuthenticationAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            AuthenticationInitializer.Initialize();
        }
    }
}

// Stand-in for the parts of .NET's WCF hosting that Mono's WCF lacks (added by AutofacHostFactory to every host):
// with aspNetCompatibilityEnabled .NET runs each call with HttpContext.Current set, calls the service's
// ServiceAuthorizationManager (Mono sets it but never calls it), gives the message the caller's address, and
// answers a REST call that failed with an HTTP status (Mono writes a SOAP fault through the REST encoder, which
// throws and ends the process).
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Web;

namespace Autofac.Integration.Wcf
{
    public class AspNetCompatibilityBehavior : IServiceBehavior
    {
        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
            Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers.OfType<ChannelDispatcher>())
            {
                channelDispatcher.ErrorHandlers.Insert(0, new ErrorHandler());
                foreach (var endpoint in channelDispatcher.Endpoints)
                {
                    endpoint.DispatchRuntime.MessageInspectors.Add(new Inspector(endpoint.DispatchRuntime));
                }
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        /// <summary>The HTTP answer to a call the authorization manager refused (its status and headers).</summary>
        private class AccessDeniedException : Exception
        {
            public AccessDeniedException(HttpStatusCode statusCode, WebHeaderCollection headers)
                : base("Access is denied.")
            {
                StatusCode = statusCode;
                Headers = headers;
            }

            public HttpStatusCode StatusCode { get; }
            public WebHeaderCollection Headers { get; }
        }

        private class Inspector : IDispatchMessageInspector
        {
            private readonly DispatchRuntime _dispatchRuntime;

            public Inspector(DispatchRuntime dispatchRuntime)
            {
                _dispatchRuntime = dispatchRuntime;
            }

            public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
            {
                // Mono keeps the request's HttpContext in its request context (Context.Source); a host outside ASP.NET has none
                object requestContext = OperationContext.Current.RequestContext;
                var httpContext = GetProperty(GetProperty(requestContext, "Context"), "Source") as HttpContext;
                if (httpContext != null)
                {
                    HttpContext.Current = httpContext;
                }
                // .NET gives each message the caller's address; Mono's ASP.NET channel doesn't
                if (HttpContext.Current != null && !request.Properties.ContainsKey(RemoteEndpointMessageProperty.Name))
                {
                    int port;
                    int.TryParse(HttpContext.Current.Request.ServerVariables["REMOTE_PORT"], out port);
                    request.Properties[RemoteEndpointMessageProperty.Name] =
                        new RemoteEndpointMessageProperty(HttpContext.Current.Request.UserHostAddress, port);
                }

                var manager = _dispatchRuntime.ServiceAuthorizationManager;
                if (manager != null && !manager.CheckAccess(OperationContext.Current, ref request))
                {
                    var response = WebOperationContext.Current.OutgoingResponse;
                    if (HttpContext.Current != null)
                    {
                        HttpContext.Current.Response.SuppressFormsAuthenticationRedirect = true; // a 401 stays a 401
                    }
                    throw new AccessDeniedException(
                        response.StatusCode >= HttpStatusCode.BadRequest ? response.StatusCode : HttpStatusCode.Forbidden,
                        response.Headers);
                }
                return null;
            }

            public void BeforeSendReply(ref Message reply, object correlationState)
            {
                HttpContext.Current = null;
            }

            private static object GetProperty(object target, string name)
            {
                var property = target?.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                return property?.GetValue(target);
            }
        }

        private class ErrorHandler : IErrorHandler
        {
            public bool HandleError(Exception error)
            {
                HttpContext.Current = null;
                return false;
            }

            public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
            {
                var denied = error as AccessDeniedException;
                if (denied == null && version != MessageVersion.None)
                {
                    return; // a SOAP fault, as WCF writes it
                }

                fault = Message.CreateMessage(version, (string)null);
                var property = new HttpResponseMessageProperty
                {
                    StatusCode = denied != null ? denied.StatusCode : HttpStatusCode.InternalServerError,
                    SuppressEntityBody = true
                };
                if (denied != null && denied.Headers != null)
                {
                    property.Headers.Add(denied.Headers);
                }
                fault.Properties[HttpResponseMessageProperty.Name] = property;
            }
        }
    }
}

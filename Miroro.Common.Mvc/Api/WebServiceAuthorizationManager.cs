/*
 * Gates each WCF web operation by resolving an IApiAuthenticator from the MVC DependencyResolver
 * on every call. When authentication fails, it answers 401 with a Basic challenge whose realm is
 * the request's Host header.
 */
namespace Miroro.Common.Mvc.Api
{
    using System.Net;
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using System.Web.Mvc;

    using Miroro.Common.Core.Api;

    public class WebServiceAuthorizationManager: ServiceAuthorizationManager
    {
        protected override bool CheckAccessCore(OperationContext operationContext)
        {
            IncomingWebRequestContext request = WebOperationContext.Current.IncomingRequest;

            IApiAuthenticator _authenticator = DependencyResolver.Current.GetService<IApiAuthenticator>();

            if (_authenticator.Authenticate())
            {
                return true;
            }
            else
            {
                OutgoingWebResponseContext outgoing = WebOperationContext.Current.OutgoingResponse;

                // A missing Host header yields an empty realm rather than null.
                string realm = request.Headers["Host"] ?? string.Empty;

                outgoing.Headers.Add("WWW-Authenticate: Basic realm=\"" + realm + "\"");

                outgoing.StatusCode = HttpStatusCode.Unauthorized;

                return false;
            }
        }
    }
}

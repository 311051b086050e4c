/*
 * Authorizer for the API layer; it declares nothing beyond what IOrgAuthorizer provides.
 */
using Iris.Core.Infrastructure;

namespace Iris.Core.Api
{
    public interface IApiAuthorizer : IOrgAuthorizer
    {
    }
}

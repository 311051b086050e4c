/*
 * Gives API callers the organization-based authorization of OrgAuthorizer through IApiAuthorizer,
 * passing the repository and current user straight to the base.
 */
using Iris.Core.Infrastructure;
using Miroro.Common.Core.Api;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;

namespace Iris.Core.Api
{
    [IgnoreService]
    public class ApiAuthorizer : OrgAuthorizer, IApiAuthorizer
    {
        public ApiAuthorizer(IRepository repository, IApiCurrentUser currentUser)
            :base(repository, currentUser)
        {
        }
    }
}

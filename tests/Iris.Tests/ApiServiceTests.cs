/*
 * Checks that the v1 API service's resource search, run by an API user, only returns resources in
 * orgs covered by that user's role. The fixture holds two orgs, with one resource each. With the
 * first role-org value only Engine A is found; with Org.AllOrgsId both are, in the order the
 * assertion requires.
 */
using System.Collections.Specialized;
using System.Linq;
using Iris.Core.Api;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Iris.Mvc.Api;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Utility;
using Xunit;
using ApiService = Iris.Core.Api.V1.ApiService;

namespace Iris.Tests
{
    public class ApiServiceTests
    {
        [Theory]
        [InlineData(0, "Engine A")]
        [InlineData(Org.AllOrgsId, "Engine A,Engine B")]
        public void ResourceSearchIsLimitedToTheOrgsOfTheApiUsersRoles(int roleOrgId, string expected)
        {
            var f = new MemoryFixture(roleOrgId);
            // The user must be an API user for ApiCurrentUser and ApiAuthorizer to treat it as
            // one.
            f.User.Type = UserType.Api;
            f.AddTarget<Resource>();
            f.AddEvent(108);
            f.Repository.Add(new Resource { Name = "Engine A", OrgId = f.OrgA.Id });
            f.Repository.Add(new Resource { Name = "Engine B", OrgId = f.OrgB.Id });
            var user = new ApiCurrentUser(f.Repository, f.User.Username);
            var service = new ApiService(f.Repository, user, new ApiAuthorizer(f.Repository, user), new Logger<IApiService>(f.Repository),
                new ApplicationSettings(new NameValueCollection()));

            var headers = service.SearchResourceHeaders("127.0.0.1", "Engine", new OrderedOffset()).Headers;

            Assert.Equal(expected, string.Join(",", headers.Select(h => h.Name)));
        }
    }
}

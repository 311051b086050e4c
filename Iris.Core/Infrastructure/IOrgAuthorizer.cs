/*
 * Declares an authorizer that adds org scope to the base IAuthorizer permission checks and lists
 * orgs under various filters.
 */
namespace Iris.Core.Infrastructure
{
    public interface IOrgAuthorizer : Miroro.Common.Core.Infrastructure.IAuthorizer
    {
        bool IsAuthorized(int userId, int targetId, int operationId, int orgId);
        void AssertPermission(int userId, int targetId, int operationId, int orgId);
        System.Collections.Generic.IEnumerable<Iris.Core.Model.Org> GetOrgs();
        System.Collections.Generic.IEnumerable<Iris.Core.Model.Org> GetOrgs(int userId);
        /// <summary>
        /// GetOrgs&lt;T&gt;(operationId) and GetOrgs(userId) differ only by the type argument, as
        /// do GetOrgs&lt;T&gt;(userId, operationId) and GetOrgs(targetId, operationId). T cannot be
        /// inferred, so leaving it out silently changes what the first int means.
        /// </summary>
        System.Collections.Generic.IEnumerable<Iris.Core.Model.Org> GetOrgs<T>(int operationId);
        System.Collections.Generic.IEnumerable<Iris.Core.Model.Org> GetOrgs<T>(int userId, int operationId);
        System.Collections.Generic.IEnumerable<Iris.Core.Model.Org> GetOrgs(int targetId, int operationId);
        System.Collections.Generic.IEnumerable<Iris.Core.Model.Org> GetOrgs(int userId, int targetId, int operationId);
    }
}

/*
 * Extends the user session and authenticator with a current org, switched by id, and access checks
 * by action path.
 */
namespace Iris.Core.Infrastructure
{
    public interface IUserOrgSession : Miroro.Common.Core.Infrastructure.IUserSession, Miroro.Common.Core.Infrastructure.IAuthenticator
    {
        Iris.Core.Model.Org CurrentOrg { get; }
        void UpdateCurrentOrg(int orgId);
        bool HasAccess(string actionPath);
    }
}

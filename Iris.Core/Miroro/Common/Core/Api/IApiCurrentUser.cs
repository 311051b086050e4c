/*
 * Declares an interface with no members of its own that only extends ICurrentUser.
 */
using Miroro.Common.Core.Infrastructure;

namespace Miroro.Common.Core.Api
{
    public interface IApiCurrentUser : ICurrentUser
    {
    }
}

/*
 * Declares a scheduled task whose CheckForUpdates returns a hub ReleaseDto.
 */
namespace Iris.Core.Infrastructure
{
    public interface IReleaseHubClient : Miroro.Common.Core.Infrastructure.IScheduledTask
    {
        Iris.Hub.Core.Api.V1.ReleaseDto CheckForUpdates();
    }
}

/*
 * Marks a hub client that runs as a scheduled task.
 */
namespace Iris.Core.Infrastructure
{
    public interface IInstanceHubClient : Miroro.Common.Core.Infrastructure.IScheduledTask
    {
    }
}

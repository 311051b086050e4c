/*
 * Declares a task body that runs with the ScheduledTask model it is given.
 */
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	public interface IScheduledTask
	{
		void Execute(ScheduledTask task);
	}
}

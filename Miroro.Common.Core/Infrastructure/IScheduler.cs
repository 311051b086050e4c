/*
 * Declares a disposable scheduler that adds tasks, removes them by instance, task type, or type
 * and parameters, replaces them, and executes them.
 */
using System;
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	public interface IScheduler : IDisposable
	{
		ScheduledTask Add(ScheduledTask task);
		ScheduledTask Remove(ScheduledTask task);
		void Remove(Type taskType);
		void Remove(Type taskType, params string[] parameters);
		ScheduledTask ReplaceAll(ScheduledTask task);
		void Execute();
	}
}

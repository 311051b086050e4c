/*
 * Stores ScheduledTask rows through IRepository and runs the ones that are due. Its state is
 * static and shared by every Scheduler instance: NextTime, the earliest moment worth checking;
 * Interval, in hours; and a lock that serializes writes to the task table. Add triggers Execute,
 * which can also be called from outside. Execute returns at once until NextTime passes, then
 * claims due tasks, runs each on a thread-pool task in its own service scope, waits for all of
 * them and recomputes NextTime. Success deletes a one-off task or moves a recurring one
 * RecurInterval hours ahead, and failure retries after Interval hours.
 */
using Miroro.Common.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Miroro.Common.Core.Infrastructure
{
    public sealed class Scheduler : InfrastructureService, IScheduler, IDisposable
    {
        private readonly IServiceResolver _serviceResolver;
        /// <summary>
        /// Each static value has its own lock, so DateTime and double reads and writes are atomic
        /// across threads.
        /// </summary>
        private static object _nextTimeLock = new object();
        private static DateTime _nextTime;
        private static DateTime NextTime
        {
            get { lock (_nextTimeLock) { return _nextTime; } }
            set { lock (_nextTimeLock) { _nextTime = value; } }
        }
        private static object _intervalLock = new object();
        private static double _interval;
        private static double Interval
        {
            get { lock (_intervalLock) { return _interval; } }
            set { lock (_intervalLock) { _interval = value; } }
        }
        /// <summary>
        /// Serializes task-table changes so that claiming due tasks in GetTasksToExecute cannot
        /// interleave with adds and removes.
        /// </summary>
        private static object _tasksLock = new object();

        public Scheduler(IServiceResolver serviceResolver)
        {
            _serviceResolver = serviceResolver;
        }

        /// <summary>
        /// Lowering NextTime lets the Execute call below pick up an earlier task at once; Add
        /// blocks until any due tasks have finished.
        /// </summary>
        public ScheduledTask Add(ScheduledTask task)
        {
            var repository = _serviceResolver.GetService<IRepository>();
            if (task.Time < NextTime) NextTime = task.Time;
            lock (_tasksLock)
            {
                task = repository.Add(task);
                repository.Save();
            }
            Execute();
            return task;
        }

        public ScheduledTask Remove(ScheduledTask task)
        {
            var repository = _serviceResolver.GetService<IRepository>();
            lock (_tasksLock)
            {
                task = repository.Remove<ScheduledTask>(task.Id);
                repository.Save();
            }
            return task;
        }

        /// <summary>
        /// Matches by assembly-qualified type name, ignoring case, and removes every task of that
        /// type whatever its parameters.
        /// </summary>
        public void Remove(Type taskType)
        {
            var repository = _serviceResolver.GetService<IRepository>();
            var taskName = taskType.AssemblyQualifiedName;
            lock (_tasksLock)
            {
                repository.RemoveAll<ScheduledTask>(m => m.Name.Equals(taskName, StringComparison.OrdinalIgnoreCase));
                repository.Save();
            }
        }

        public void Remove(Type taskType, params string[] parameters)
        {
            var repository = _serviceResolver.GetService<IRepository>();
            // This instance is built only to obtain the Name and Parameters strings that
            // ScheduledTask produces, so they can be compared with the stored rows.
            var task = new ScheduledTask(taskType, parameters);
            lock (_tasksLock)
            {
                repository.RemoveAll<ScheduledTask>(m => m.Name.Equals(task.Name, StringComparison.OrdinalIgnoreCase) 
                    && m.Parameters.Equals(task.Parameters, StringComparison.OrdinalIgnoreCase));
                repository.Save();
            }
        }

        /// <summary>
        /// Removes every stored task of the same type before adding this one.
        /// </summary>
        public ScheduledTask ReplaceAll(ScheduledTask task)
        {
            Remove(task.Type);
            task = Add(task);
            return task;
        }

        public void Execute()
        {
            IRepository repository;
            if (!Initialize(out repository)) return;
            var tasks = GetTasksToExecute(repository);
            var taskRuns = new List<Task>(tasks.Count);
            foreach (var task in tasks)
            {
                taskRuns.Add(Task.Run(() => ExecuteTask(_serviceResolver, task)));
            }
            // Blocks the caller until every claimed task ends; exceptions from the task itself are
            // caught inside ExecuteTask.
            Task.WhenAll(taskRuns).Wait();
            CalculateNextTime(repository);
        }

        public void Dispose()
        {
            _serviceResolver.Dispose();
        }

        /// <summary>
        /// On the first call, while NextTime is still default, this loads Interval (default 0.25
        /// hours) and computes NextTime. For example, at 10:00 with no pending tasks NextTime
        /// becomes 10:15 and the method returns false. repository is null whenever it returns
        /// false.
        /// </summary>
        private bool Initialize(out IRepository repository)
        {
            if (NextTime == default(DateTime))
            {
                var applicationSettings = _serviceResolver.GetService<ApplicationSettings>();
                repository = _serviceResolver.GetService<IRepository>();
                Interval = applicationSettings.GetValue<double>(Settings.ScheduledTaskInterval, 0.25d);
                CalculateNextTime(repository);
                return (DateTime.Now >= NextTime);
            }
            else if (DateTime.Now >= NextTime)
            {
                repository = _serviceResolver.GetService<IRepository>();
                return true;
            }
            repository = null;
            return false;
        }

        private static void ExecuteTask(IServiceResolver serviceResolver, ScheduledTask task)
        {
            // Each run gets its own sub-scope, so parallel tasks never share a repository or
            // logger. If resolving those throws, both stay null and HandleFailure does nothing.
            using (IServiceResolver iSubServiceResolver = serviceResolver.GetSubScope())
            {
                IRepository repository = null;
                IEventLogger<IScheduler> logger = null;
                try
                {
                    repository = iSubServiceResolver.GetService<IRepository>();
                    logger = iSubServiceResolver.GetService<IEventLogger<IScheduler>>();
                    var iTask = (IScheduledTask)iSubServiceResolver.GetService(task.Type);
                    if (iTask == null) throw new Exception("Scheduled task service not found.");
                    iTask.Execute(task);
                }
                catch (Exception ex)
                {
                    HandleFailure(repository, logger, task, ex);
                    return;
                }
                HandleSuccess(repository, logger, task);
            }
        }

        private static void HandleSuccess(IRepository repository, IEventLogger logger, ScheduledTask task)
        {
            logger?.Log((int)LogEvent.ScheduledTaskSucceeded, task.Name, task.Parameters);
            if (repository != null)
            {
                // A recurring task is moved RecurInterval hours from completion time, not from its
                // previous Time.
                if (task.RecurInterval.HasValue) RescheduleTask(repository, task, task.RecurInterval.Value);
                else RemoveTask(repository, task);
                CalculateNextTime(repository);
            }
        }

        private static void HandleFailure(IRepository repository, IEventLogger logger, ScheduledTask task, Exception exception)
        {
            logger?.Log((int)LogEvent.ScheduledTaskFailed, task.Name, task.Parameters, exception.Message, exception.StackTrace);
            if (repository != null)
            {
                RescheduleTask(repository, task, Interval);
                CalculateNextTime(repository);
            }
        }

        /// <summary>
        /// Clearing IsExecuting makes the task claimable again; the partial update writes only the
        /// listed columns.
        /// </summary>
        private static void RescheduleTask(IRepository repository, ScheduledTask task, double interval)
        {
            task.Time = DateTime.Now.AddHours(interval);
            task.IsExecuting = false;
            repository.UpdatePartial<ScheduledTask>(task).Set(m => m.Time).Set(m => m.RecurInterval).Set(m => m.IsExecuting).Set(m => m.Parameters).Update();
            repository.Save();
        }

        private static void RemoveTask(IRepository repository, ScheduledTask task)
        {
            repository.Remove(task);
            repository.Save();
        }

        /// <summary>
        /// Each due task is flagged IsExecuting and saved under the lock, so a concurrent Execute
        /// skips it. The returned list holds the results of Copy(true, true) rather than the
        /// entities just updated.
        /// </summary>
        private static ICollection<ScheduledTask> GetTasksToExecute(IRepository repository)
        {
            lock (_tasksLock)
            {
                var tasks = repository.GetAll<ScheduledTask>()
                    .Where(st => st.Time <= DateTime.Now && !st.IsExecuting)
                    .OrderBy(st => st.Time)
                    .ToList();
                if (tasks.Count > 0)
                {
                    for (var i = 0; i < tasks.Count; i++)
                    {
                        tasks[i].IsExecuting = true;
                        repository.UpdatePartial<ScheduledTask>(tasks[i]).Set(m => m.IsExecuting).Update();
                        tasks[i] = (ScheduledTask)tasks[i].Copy(true, true);
                    }
                    repository.Save();
                }
                return tasks;
            }
        }

        /// <summary>
        /// With Interval 0.25 at 10:00 the cap is 10:15: an idle task at 10:05 gives 10:05, and no
        /// idle tasks gives 10:15 through DefaultIfEmpty. An overdue task sets NextTime in the
        /// past, so the next Execute runs at once.
        /// </summary>
        private static void CalculateNextTime(IRepository repository)
        {
            DateTime maxTime = DateTime.Now.AddHours(Interval);
            DateTime minTime = repository.GetAll<ScheduledTask>().Where(st => !st.IsExecuting).Select(st => st.Time).DefaultIfEmpty(maxTime).Min();
            NextTime = (minTime < maxTime) ? minTime : maxTime;
        }
    }
}

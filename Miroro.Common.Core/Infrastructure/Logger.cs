/*
 * Records events both to an NLog logger named after T and as Log rows in the repository, and reads
 * those rows back by time range or by model. Each Log call builds a Log with the user's names, the
 * target, the model keys and the event, writes it to NLog at the level of the event's type, and
 * then saves it. A failed save is reported to NLog instead of thrown. Event types are looked up
 * once per event id and cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Miroro.Common.Core.Model;
using NLog;

/// <summary>
/// Common logger service. Used for logging events to the database and to a log file using NLog.
/// </summary>
namespace Miroro.Common.Core.Infrastructure
{
    /// <summary>
    /// Logger class for Logging to the database and log files.
    /// </summary>
    public class Logger<TUser, T> : InfrastructureService, ILogger<T>
        where TUser : UserBase
    {
        /// <summary>
        /// This field is static in a generic class, so one cache is shared by all instances of each
        /// closed Logger&lt;TUser, T&gt;; entries are never removed.
        /// </summary>
        static readonly IDictionary<int, LogEventType> _eventTypeMap = new Dictionary<int, LogEventType>(25);

        protected readonly IRepository _repository;
        protected static readonly Logger _logger = LogManager.GetLogger(typeof(T).FullName);

        public Logger(IRepository repository)
            : base()
        {
            _repository = repository;
        }

        public void Log(int userId, int targetId, int eventId)
        {
            LogInternal(userId, targetId, eventId, null, null);
        }

        public void Log(int userId, int targetId, int eventId, params string[] eventData)
        {
            LogInternal(userId, targetId, eventId, null, eventData);
        }

        public void Log(int userId, int targetId, int eventId, ModelBase model)
        {
            LogInternal(userId, targetId, eventId, model, null);
        }

        public void Log(int userId, int targetId, int eventId, ModelBase model, params string[] eventData)
        {
            LogInternal(userId, targetId, eventId, model, eventData);
        }

        public IEnumerable<Log> GetAll(DateTime fromTimestamp, DateTime toTimestamp)
        {
            return from l in GetEntities()
                   where l.Timestamp >= fromTimestamp && l.Timestamp <= toTimestamp
                   select l;
        }

        public IEnumerable<Log> GetAll(ModelBase model)
        {
            return GetEntities(model);
        }

        public IEnumerable<Log> GetAll(ModelBase model, LogEventType maxEventType)
        {
            // LogEventType.None disables the filter; otherwise only events whose type id is at
            // most the given value are kept.
            return from l in GetEntities(model)
                   where maxEventType == LogEventType.None || l.Event.Type.Id <= (int)maxEventType
                   select l;
        }

        protected virtual void LogInternal(int userId, int targetId, int eventId, ModelBase model, string[] eventData)
        {
            // No data gives null, a single item is stored as it is, and several items are combined
            // by Log.JoinEventData.
            var data = eventData != null && eventData.Length > 0 ? (eventData.Length == 1 ? eventData[0] : Model.Log.JoinEventData(eventData)) : null;

            var log = CreateLog(userId, targetId, eventId, model, data);

            // The NLog write comes before the database save, so the event reaches the log file
            // even when the save fails.
            WriteLog(eventId, log);

            try
            {
                SaveLog(log);
            }
            catch (Exception e)
            {
                _logger.Error("Error saving log message to database: {0}", e.Message);
            }
        }

        protected virtual Log CreateLog(int userId, int targetId, int eventId, ModelBase model, string data)
        {
            var user = _repository.Get<TUser>(userId);

            var log = new Log();

            // DateTime.Now is local time; GetAll compares its bounds against these stored values.
            log.Timestamp = DateTime.Now;
            log.UserFullName = user.Name;
            log.Username = user.Username;

            log.TargetId = targetId;
            log.Target = _repository.Get<Target>(targetId);

            // Null when no model is given; otherwise the model's key values are joined by commas,
            // so keys 7 and 3 give "7,3", which GetEntities(model) matches exactly.
            log.TargetKeys = GetTargetKeys(model);

            log.EventId = eventId;
            log.Event = _repository.Get<Event>(eventId);

            log.EventData = data;

            return log;
        }

        /// <summary>
        /// A 1200-character EventData is cut to its first 500 characters; shorter or empty data is
        /// left as it is.
        /// </summary>
        protected virtual Log SaveLog(Log log)
        {
            // Only store 500 characters of event data in a log.
            if (!string.IsNullOrEmpty(log.EventData) && log.EventData.Length > 500)
                log.EventData = log.EventData.Substring(0, 500);

            // Save to the log
            log = _repository.Add(log);
            // Save commits the added row at once, so each log call is its own save.
            _repository.Save();

            return log;
        }

        protected virtual IQueryable<Log> GetEntities()
        {
            return _repository.GetAll<Log>().OrderByDescending(l => l.Timestamp);
        }

        /// <summary>
        /// Gets all <see cref="Log"/> entities with the specified model target.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>All logs with the specified model target.</returns>
        protected IQueryable<Log> GetEntities(ModelBase model)
        {
            var typeName = model.GetModelType().Name;
            // Single throws unless exactly one Target has the model type's name.
            var targetId = _repository.GetAll<Target>(m => m.Type == typeName).Single().Id;
            var targetKeys = GetTargetKeys(model);

            if (targetKeys != null)
            {
                return from l in GetEntities()
                       where l.TargetId == targetId && l.TargetKeys == targetKeys
                       select l;
            }

            return Enumerable.Empty<Log>().AsQueryable();
        }

        protected virtual void WriteLog(int eventId, Log log)
        {
            // LogEventType.None and any value without a case write nothing to NLog.
            switch (GetEventType(eventId))
            {
                case LogEventType.Information:
                    _logger.Info(log.EventFormattedMessage);
                    break;
                case LogEventType.Warning:
                    _logger.Warn(log.EventFormattedMessage);
                    break;
                case LogEventType.Error:
                    _logger.Error(log.EventFormattedMessage);
                    break;
                case LogEventType.Debug:
                    _logger.Debug(log.EventFormattedMessage);
                    break;
                case LogEventType.None:
                    break;
            }
        }

        protected LogEventType GetEventType(int eventId)
        {
            // The lock guards the shared static cache across threads; a missing event id makes
            // Single throw inside it and leaves the cache unchanged.
            lock (_eventTypeMap)
            {
                if (!_eventTypeMap.ContainsKey(eventId))
                {
                    var @event = _repository.GetAll<Event>().Where(e => e.Id == eventId).Single();
                    _eventTypeMap[eventId] = @event.Type.Value;
                }

                return _eventTypeMap[eventId];
            }
        }

        protected string GetTargetKeys(ModelBase model)
        {
            return model != null ? String.Join(",", model.GetKeyValues()) : null;
        }
    }
}

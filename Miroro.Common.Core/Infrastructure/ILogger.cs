/*
 * Declares logging of an event id by a user against a target id, optionally with a model and
 * string data. Logs can be read back by timestamp range, by model, or by model limited by a
 * maximum LogEventType. The generic form adds only a type parameter.
 */
using System;
using System.Collections.Generic;
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	public interface ILogger
	{
		void Log(int userId, int targetId, int eventId);
		void Log(int userId, int targetId, int eventId, params string[] eventData);
		void Log(int userId, int targetId, int eventId, ModelBase model);
		void Log(int userId, int targetId, int eventId, ModelBase model, params string[] eventData);
		IEnumerable<Log> GetAll(DateTime fromTimestamp, DateTime toTimestamp);
		IEnumerable<Log> GetAll(ModelBase model);
		IEnumerable<Log> GetAll(ModelBase model, LogEventType maxEventType);
	}

	public interface ILogger<T> : ILogger
	{
	}
}

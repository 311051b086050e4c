/*
 * Resolves the id of the user named public and the id of the Target whose Type equals TTarget's
 * type name, then passes both with each event to the injected logger. The ids are cached in static
 * fields, so the repository lookup runs only in the first constructor call for each closed generic
 * type.
 */
using System;
using System.Linq;

using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	/// <summary>
	/// Concrete implementation of IEventLogger.
	/// </summary>
	public class EventLogger<TUser, TTarget, TLog> : InfrastructureService, IEventLogger<TLog>
		where TUser : UserBase
		where TTarget : ModelEntity
	{
		/// <summary>
		/// Zero means not yet resolved. In C#, static fields are separate for each closed generic
		/// type, so each TUser, TTarget and TLog combination caches its own ids.
		/// </summary>
		private static int _userId;
		private static int _targetId;
		private readonly ILogger _logger;
		private static object _userIdLock = new object();
		private static object _targetIdLock = new object();

		private static int UserId
		{
			get
			{
				lock (_userIdLock)
				{
					return _userId;
				}
			}
			set
			{
				lock (_userIdLock)
				{
					_userId = value;
				}
			}
		}

		private static int TargetId
		{
			get
			{
				lock (_targetIdLock)
				{
					return _targetId;
				}
			}
			set
			{
				lock (_targetIdLock)
				{
					_targetId = value;
				}
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="logger"></param>
		public EventLogger(IRepository repository, ILogger<TLog> logger)
		{
			// Single throws unless exactly one user and exactly one Target match (names compared
			// ignoring case), so construction fails when either row is missing or duplicated.
			if (UserId == 0)
			{
				string typeName = typeof(TTarget).Name;
				UserId = repository.GetAll<TUser>(m => m.Username.Equals("public", StringComparison.OrdinalIgnoreCase)).Single().Id;
				TargetId = repository.GetAll<Target>(m => m.Type.Equals(typeName, StringComparison.OrdinalIgnoreCase)).Single().Id;
			}
			_logger = logger;
		}

		/// <summary>
		/// Log an event.
		/// </summary>
		/// <param name="eventId"></param>
		/// <param name="eventData"></param>
		public void Log(int eventId, params string[] eventData)
		{
			_logger.Log(UserId, TargetId, eventId, eventData);
		}
	}
}

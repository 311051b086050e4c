/*
 * Declares logging of an event id with optional string data; the generic form adds only a type
 * parameter.
 */
namespace Miroro.Common.Core.Infrastructure
{
	public interface IEventLogger
	{
		#region Public Methods

		void Log(int eventId, params string[] eventData);

		#endregion
	}

	public interface IEventLogger<T> : IEventLogger
	{
	}
}

using System;

namespace Miroro.Common.Core.Model
{
    /// <summary>
    /// Attribute used to add log entries for seeded data.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Field)]
    public class EventAttribute : Attribute
    {
        /// <summary>
        /// Event type enumeration
        /// </summary>
        public LogEventType EventType { get; set; }

        /// <summary>
        /// Operation Id
        /// </summary>
        public int OperationId { get; set; }

        /// <summary>
        /// Name of the event
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Message of the event
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public EventAttribute() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eventType">Type of event</param>
        /// <param name="operationType">Type of operation of this event</param>
        /// <param name="name">Name of the event</param>
        /// <param name="message">Message of the event</param>
        public EventAttribute(LogEventType eventType, OperationType operationType, string name, string message)
            : this(eventType, (int)operationType, name, message) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eventType">Type of event</param>
        /// <param name="operationId">Id of operation of this event</param>
        /// <param name="name">Name of the event</param>
        /// <param name="message">Message of the event</param>
        public EventAttribute(LogEventType eventType, int operationId, string name, string message)
        {
            // The OperationType constructor casts its value to int and delegates here, so both
            // forms store the same OperationId. Name and Message are stored exactly as passed,
            // null included, and no value is validated here.
            EventType = eventType;
            OperationId = operationId;
            Name = name;
            Message = message;
        }
    }
}

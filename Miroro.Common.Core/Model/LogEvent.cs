/*
 * Defines log severities and the catalog of logged events. Each event carries an Event attribute
 * with its severity, an operation id cast from OperationType, a short name and a message template
 * using placeholders such as {UserFullName}, {TargetName}, {EventData} and {EventData[n]}. Only
 * the first five events have explicit values, so inserting a member shifts every later value.
 */
namespace Miroro.Common.Core.Model
{
	/// <summary>
	/// None is 0 and the rest follow in order: Information 1, Warning 2, Error 3, Debug 4, so Debug
	/// is numerically highest.
	/// </summary>
	public enum LogEventType
	{
		None = 0,
		Information,
		Warning,
		Error,
		Debug,
	}

	public enum LogEvent
	{
		[Event(EventType = LogEventType.None, OperationId=(int)OperationType.None, Name = "None", Message = "None")] None = 0,
		[Event(EventType = LogEventType.Debug, OperationId=(int)OperationType.None, Name = "Debug: {EventData}", Message = "{EventData}")] Debug = 1,
		/// <summary>
		/// Uses two data items: index 0 in both the name and the message, and index 1 only in the
		/// message.
		/// </summary>
		[Event(EventType = LogEventType.Error, OperationId=(int)OperationType.None, Name = "Error: {EventData[0]}", Message = "Error: {EventData[0]}\r\n{EventData[1]}")] Error = 2,
		[Event(EventType = LogEventType.Information, OperationId = (int)OperationType.None, Name = "Logged in", Message = "User '{UserFullName}' logged in")] LogIn = 3,
		[Event(EventType = LogEventType.Information, OperationId = (int)OperationType.None, Name = "Logged out", Message = "User '{UserFullName}' logged out")] LogOut = 4,

		/// <summary>
		/// Values are implicit from here: CreateAccount is 5, ChangePassword 6, ResetPassword 7 and
		/// DeleteAccount 8, each with the username in EventData.
		/// </summary>
		[Event(EventType = LogEventType.Information, OperationId = (int)OperationType.Create, Name = "Created new account: {EventData}", Message = "User '{UserFullName}' created new account with username '{EventData}'")] CreateAccount,
		[Event(EventType = LogEventType.Information, OperationId = (int)OperationType.Update, Name = "Changed password of account: {EventData}", Message = "User '{UserFullName}' changed password of account with username '{EventData}'")] ChangePassword,
		[Event(EventType = LogEventType.Information, OperationId = (int)OperationType.Update, Name = "Reset password of account with username '{EventData}'", Message = "User '{UserFullName}' reset password of account with username '{EventData}'")] ResetPassword,
		[Event(EventType = LogEventType.Information, OperationId = (int)OperationType.Delete, Name = "Deleted account: '{EventData}'", Message = "User '{UserFullName}' deleted account with username '{EventData}'")] DeleteAccount,

		/// <summary>
		/// Create through RemoveChild take the values 9 to 14; the child events put the child in
		/// EventData and the parent in TargetName.
		/// </summary>
		[Event(EventType = LogEventType.Information, OperationId = (int)OperationType.Create, Name = "Created", Message = "User '{UserFullName}' created '{TargetName}'")] Create,
		[Event(EventType = LogEventType.Information, OperationId = (int)OperationType.Update, Name = "Updated", Message = "User '{UserFullName}' updated '{TargetName}'")] Update,
		[Event(EventType = LogEventType.Information, OperationId = (int)OperationType.Delete, Name = "Deleted", Message = "User '{UserFullName}' deleted '{TargetName}'")] Delete,
		[Event(EventType = LogEventType.Information, OperationId = (int)OperationType.Create, Name = "Added child '{EventData}'", Message = "User '{UserFullName}' added child '{EventData}' to '{TargetName}'")] AddChild,
		[Event(EventType = LogEventType.Information, OperationId = (int)OperationType.Update, Name = "Updated child '{EventData}'", Message = "User '{UserFullName}' updated child '{EventData}' of '{TargetName}'")] UpdateChild,
		[Event(EventType = LogEventType.Information, OperationId = (int)OperationType.Delete, Name = "Removed child '{EventData}'", Message = "User '{UserFullName}' removed child '{EventData}' from '{TargetName}'")] RemoveChild,

		/// <summary>
		/// Import is 15 and, like Create, carries the Create operation.
		/// </summary>
		[Event(EventType = LogEventType.Information, OperationId = (int)OperationType.Create, Name = "Imported", Message = "User '{UserFullName}' imported {TargetName}")] Import,

		/// <summary>
		/// ScheduledTaskSucceeded is 16 and uses two data items. ScheduledTaskFailed is 17 and uses
		/// four, with indexes 2 and 3 placed after the failure text.
		/// </summary>
		[Event(EventType = LogEventType.Information, OperationId = (int)OperationType.None, Name = "Scheduled task succeeded", Message = "Scheduled task '{EventData[0]}' succeeded with parameters: {EventData[1]}")] ScheduledTaskSucceeded,
		[Event(EventType = LogEventType.Error, OperationId = (int)OperationType.None, Name = "Scheduled task failed", Message = "Scheduled task '{EventData[0]}' with parameters '{EventData[1]}' failed: {EventData[2]}\r\n{EventData[3]}")] ScheduledTaskFailed,

		/// <summary>
		/// ViewLogs is 18 and ViewLog is 19, both carrying the Read operation.
		/// </summary>
		[Event(EventType = LogEventType.Information, OperationId = (int)OperationType.Read, Name = "Viewed logs", Message = "User '{UserFullName}' viewed logs")] ViewLogs,
		[Event(EventType = LogEventType.Information, OperationId = (int)OperationType.Read, Name = "Viewed log", Message = "User '{UserFullName}' viewed log of '{TargetName}'")] ViewLog,

	}
}

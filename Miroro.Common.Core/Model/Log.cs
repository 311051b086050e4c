/*
 * Stores log entries, each holding a timestamp, user, target, event and a pipe-delimited EventData
 * string. An event's name and message act as templates. Tokens such as {Username} or
 * {EventData[1]} in them are replaced with this entry's values through the string indexer. The
 * indexer reads named properties or picks the nth EventData segment, splitting EventData lazily
 * and caching the result. Copy transfers only the scalar columns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace Miroro.Common.Core.Model
{
	[DataContract]
	public class Log : ModelEntity
	{
		public const int EventDataLength = 500; //must match StringLength for EventData
		private const string _eventDataDelimiter = "|";
		/// <summary>
		/// Captures the digits of an indexed reference, so "EventData[2]" yields group 1 = "2";
		/// only non-negative digit runs can match.
		/// </summary>
		private const string _eventDataSplitPattern = @"EventData\[(\d+)\]";
		/// <summary>
		/// Group 1 holds the bare token that the indexer receives. For "{EventData[1]}" the plain
		/// "EventData" alternative fails on the closing brace, and matching falls through to the
		/// indexed form. Braced names outside this list are left as literal text.
		/// </summary>
		private const string _dataPlaceholder = @"\{(Timestamp|UserFullName|Username|TargetId|TargetName|TargetKeys|EventId|EventName|EventData|" + _eventDataSplitPattern + @")\}";
		/// <summary>
		/// Filled on the first indexed lookup and not cleared when EventData is later assigned, so
		/// it reflects the value seen at that first lookup.
		/// </summary>
		private string[] _eventDataSplit;

		[NotMapped]
		[IgnoreDataMember]
		public override string Name { get { return "N/A";  } }

		[Column(Order = 3)]
		[DataMember]
		public DateTime Timestamp { get; set; }

		[Column(Order = 4)]
		[StringLength(100)]
		[Display(Name = "User")]
		[DataMember]
		public string UserFullName { get; set; }

		[Column(Order = 5)]
		[StringLength(50)]
		[Display(Name = "User")]
		[DataMember]
		public string Username { get; set; }

		[Column(Order = 6)]
		[Display(Name = "Target")]
		[DataMember]
		public int TargetId { get; set; }
		[ForeignKey("TargetId")]
		[JsonIgnore]
		public virtual Target Target { get; set; }
		[NotMapped]
		[Display(Name = "Target")]
		public string TargetName { get { return Target != null ? Target.Name : string.Empty; } }

		[Column(Order = 7)]
		[StringLength(50)]
		[DataMember]
		public string TargetKeys { get; set; }

		[Column(Order = 8)]
		[Required]
		[Display(Name = "Event")]
		[DataMember]
		public int EventId { get; set; }
		[ForeignKey("EventId")]
		[JsonIgnore]
		public virtual Event Event { get; set; }
		[NotMapped]
		[Display(Name = "Event")]
		public string EventName { get { return Event != null ? Event.Name : string.Empty; } }
		[NotMapped]
		[Display(Name = "Event")]
		public virtual string EventFormattedName { get { return ExpandPlaceholders(EventName); } }
		[NotMapped]
		[Display(Name = "Event")]
		public virtual string EventMessage { get { return Event != null ? Event.Message : string.Empty; } }
		[NotMapped]
		[Display(Name = "Event")]
		public virtual string EventFormattedMessage { get { return ExpandPlaceholders(EventMessage); } }

		[Column(Order = 9)]
		[StringLength(500)]
		[DataMember]
		public string EventData { get; set; }
		[NotMapped]
		public string this[string name]
		{
			get
			{
				//special case if EventData split
				if (Regex.IsMatch(name, _eventDataSplitPattern))
				{
					// A digit run too large for an int makes Convert.ToInt32 throw an
					// OverflowException instead of returning empty.
					var i = Convert.ToInt32(Regex.Match(name, _eventDataSplitPattern).Groups[1].Value);
					// StringSplitOptions.None keeps empty segments, so "a||c" splits into "a", ""
					// and "c", and EventData[1] is "".
					if (_eventDataSplit == null) _eventDataSplit = EventData.Split(new[] { _eventDataDelimiter }, StringSplitOptions.None);
					// Out-of-range indexes give an empty string: with EventData "a|b",
					// EventData[5] returns "".
					return i >= 0 && i < _eventDataSplit.Length ? _eventDataSplit[i] : string.Empty;
				}
				//normal switch property name
				switch (name)
				{
					case "Timestamp": return Timestamp.ToString();
					case "UserFullName": return UserFullName;
					case "Username": return Username;
					case "TargetId": return TargetId.ToString();
					case "TargetName": return TargetName;
					case "TargetKeys": return TargetKeys;
					case "EventId": return EventId.ToString();
					case "EventName": return EventName;
					case "EventData": return EventData;
					default: return string.Empty;
				}
			}
		}
		//-------------------------------------------------------------------------
		public static string JoinEventData(params string[] eventData)
		{
			// Any value that itself contains "|" becomes extra segments, shifting the index of
			// every later value.
			return string.Join(_eventDataDelimiter, eventData);
		}
		//-------------------------------------------------------------------------
		public override ModelEntity Copy(bool deep = true, bool keepIds = true)
		{
			var clone = new Log();
			clone.Copy(this, deep, keepIds);
			return clone;
		}
		//-------------------------------------------------------------------------
		public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
		{
			if (sourceModel == null || !(sourceModel is Log))
				throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(Log).Name);
			var source = sourceModel as Log;
			// The base copy runs first with the same flags. Target and Event are not copied, so
			// TargetName and EventName stay empty on the clone until those are loaded.
			base.Copy(source, deep, keepIds);
			Timestamp = source.Timestamp;
			UserFullName = source.UserFullName;
			Username = source.Username;
			TargetId = source.TargetId;
			TargetKeys = source.TargetKeys;
			EventId = source.EventId;
			EventData = source.EventData;
		}
		//-------------------------------------------------------------------------
		private string ExpandPlaceholders(string text)
		{
			// Copies the literal text between matches and substitutes each token through the
			// indexer. For example, "By {Username}: {EventData[0]}" with Username "u1" and
			// EventData "x|y" becomes "By u1: x".
			var builder = new StringBuilder(text.Length + 100);
			var index = 0;
			foreach (Match match in Regex.Matches(text, _dataPlaceholder))
			{
				builder.Append(text.Substring(index, match.Index - index));
				builder.Append(this[match.Groups[1].Value]);
				index = match.Index + match.Length;
			}
			// Appends whatever follows the last token, or the whole text when nothing matched.
			builder.Append(text.Substring(index, text.Length - index));
			return builder.ToString();
		}
	}
}

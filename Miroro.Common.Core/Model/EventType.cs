/*
 * Maps a numeric event type id to the LogEventType enum. The id is assigned explicitly rather than
 * generated by the database, so rows can reuse enum values. Ids that the enum does not define
 * count as custom types.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Miroro.Common.Core.Model
{


	[Description("Event Type")]
	[DataContract]
	public class EventType : ModelEntity
	{
		public const int CustomValueMin = 100;
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		[DataMember]
		public override int Id { get; set; }
		[NotMapped]
		public new LogEventType Value
		{
			get
			{
				// Custom ids read back as 0, so for example Id 150, if not defined in
				// LogEventType, gives (LogEventType)0 while Id itself stays 150.
				return (LogEventType)(IsCustomValue(Id) ? 0 : Id);
			}
			set { Id = (int)value; }
		}
		public static bool IsCustomValue(int id) { return !System.Enum.IsDefined(typeof(LogEventType), id); }
		public override ModelEntity Copy(bool deep = true, bool keepIds = true)
		{
			var clone = new EventType();
			clone.Copy(this, deep, keepIds);
			return clone;
		}
	}
}

/*
 * Represents a logged event whose Id doubles as a LogEvent enum value, with links to an event type
 * and an operation. Ids that LogEvent does not define are treated as custom values, and Value
 * reads them as (LogEvent)0. TypeName and OperationName return an empty string when their
 * navigation property is not loaded. Copy() creates a new Event and fills it through Copy(source).
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Miroro.Common.Core.Model
{
    /// <summary>
    /// Entity model
    /// </summary>
    [DataContract]
    public class Event : ModelEntity
    {
        public const int CustomValueMin = 100;

        #region Model Properties

        /// <summary>
        /// The database does not generate this key, so the caller must assign it, directly or
        /// through the Value setter.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        [DataMember]
        public override int Id { get; set; }

        [Column(Order = 2), StringLength(100)]
        public override string Name { get; set; }

        [Column(Order = 3), StringLength(500), DataMember]
        public string Message { get; set; }

        [NotMapped]
        public LogEvent Value 
        {
            // Any id that LogEvent does not define maps to (LogEvent)0. A defined id maps to its
            // own enum member.
            get { return (LogEvent)(!IsCustomValue(Id) ? Id : 0); }
            set { Id = (int)value; } 
        }

        public static bool IsCustomValue(int id)
        {
            return (!Enum.IsDefined(typeof(LogEvent), id));
        }

        [Required, Display(Name = "Type")]
        [Column(Order=4), DataMember]
        public int TypeId { get; set; }

        [ForeignKey("TypeId"), JsonIgnore]
        public virtual EventType Type { get; set; }

        [NotMapped, Display(Name = "Type")]
        public string TypeName { get { return (this.Type != null ? this.Type.Name : string.Empty); } }

        [Column(Order=5), Display(Name = "Operation"), DataMember]
        public int OperationId { get; set; }

        [ForeignKey("OperationId"), JsonIgnore]
        public virtual Operation Operation { get; set; }

        [NotMapped, Display(Name = "Operation")]
        public string OperationName { get { return (this.Operation != null ? this.Operation.Name : string.Empty); } }

        #endregion

        #region ICopiable<ModelEntity>

        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var model = new Event();
            model.Copy(this, deep, keepIds);
            return model;
        }

        /// <summary>
        /// Throws InvalidCastException for null or non-Event sources. Only TypeId and OperationId
        /// are copied, not the navigation properties. Message and the ids are copied whatever deep
        /// and keepIds are.
        /// </summary>
        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            if (sourceModel == null || !(sourceModel is Event))
                throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(Event).Name);

            var model = (Event)sourceModel;
            base.Copy(model, deep, keepIds);
            Message = model.Message;
            TypeId = model.TypeId;
            OperationId = model.OperationId;
        }

        #endregion
    }
}

/*
 * Stores a task to run as a row: the task type's assembly-qualified name goes in Name, along with
 * a start time, an optional recurrence interval, an executing flag and parameters. The parameters
 * are persisted as one "|"-joined string and exposed as a list through a lazily filled cache. The
 * constructors accept only types that implement IScheduledTask. Copy() clones through
 * Copy(source).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using Miroro.Common.Core.Infrastructure;

namespace Miroro.Common.Core.Model
{
    [Description("Scheduled Task")]
    [DataContract]
    public class ScheduledTask : ModelEntity
    {
        private const string _parameterDelimiter = "|";
        
        /// <summary>
        /// Cache shared by SetParameters and ParameterList.
        /// </summary>
        private string[] _parameterArray;

        [StringLength(200)]
        public override string Name { get; set; }
        
        [NotMapped]
        public Type Type { get { return Type.GetType(Name); } }

        [Required]
        public DateTime Time { get; set; }

        public double? RecurInterval { get; set; }

        public bool IsExecuting { get; set; }

        [StringLength(100)]
        public string Parameters { get; set; }

        [NotMapped]
        public IList<string> ParameterList
        {
            get
            {
                // The cache is filled once and then returned as is. Assigning Parameters directly
                // afterwards does not change the list, but SetParameters updates both.
                // StringSplitOptions.None keeps empty entries, so "a||b" gives "a", "" and "b".
                if (_parameterArray == null)
                {
                    if (Parameters != null)
                        _parameterArray = Parameters.Split(new string[] { _parameterDelimiter }, StringSplitOptions.None);
                    else
                        _parameterArray = new string[] { };
                }
                return _parameterArray;
            }
        }
        public ScheduledTask() { }

        public ScheduledTask(Type taskType, params string[] parameters)
            :this(taskType, DateTime.Now, parameters) { }

        public ScheduledTask(Type taskType, DateTime time, params string[] parameters)
            : this(taskType, time, null, parameters) { }

        public ScheduledTask(Type taskType, DateTime time, double? recurInterval, params string[] parameters)
        {
            // Throws a plain Exception for any type that does not implement IScheduledTask.
            if (!typeof(IScheduledTask).IsAssignableFrom(taskType))
                throw new Exception("Task type must implement interface IScheduledTask.");

            // Storing the assembly-qualified name lets the Type getter load the type from another
            // assembly. Name is limited to 200 characters.
            Name = taskType.AssemblyQualifiedName;
            Time = time;
            RecurInterval = recurInterval;
            IsExecuting = false;
            SetParameters(parameters);
        }

        public void SetParameters(params string[] parameters)
        {
            _parameterArray = parameters;
            // With parameters "a" and "b", Parameters becomes "a|b". With no parameters it becomes
            // null, not an empty string.
            Parameters = (parameters.Length > 0) ? string.Join(_parameterDelimiter, _parameterArray) : null;
        }

        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var model = new ScheduledTask();
            model.Copy(this, deep, keepIds);
            return model;
        }

        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            if (sourceModel == null || !(sourceModel is ScheduledTask))
                throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(ScheduledTask).Name);
            // The parameter cache is not copied. The new instance rebuilds it from Parameters on
            // its first read of ParameterList.
            var model = (ScheduledTask)sourceModel;
            base.Copy(model, deep, keepIds);
            Time = model.Time;
            RecurInterval = model.RecurInterval;
            IsExecuting = model.IsExecuting;
            Parameters = model.Parameters;
        }
    }
}

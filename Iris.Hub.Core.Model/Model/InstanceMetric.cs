/*
 * Records one metric's running figures for one instance, as a join row between Instance and
 * MetricType. The inherited ParentId and JoinId are stored in columns named InstanceId and
 * MetricId. The NotMapped properties of those names just alias them, so callers and the data
 * contract can use domain names without adding a second column.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;

namespace Iris.Hub.Core.Model
{
    [DataContract]
    [Description("Instance Metric")]
    public class InstanceMetric : ModelChildJoin<Instance, MetricType>
    {
        [Column("InstanceId", Order = 1)]
        public override int ParentId { get; set; }

        [Column("MetricId", Order = 2)]
        public override int JoinId { get; set; }

        /// <summary>
        /// Reads and writes ParentId directly, so setting either one changes both.
        /// </summary>
        [NotMapped]
        [Display(Name = "Instance")]
        [DataMember]
        public int InstanceId
        {
            get { return ParentId; }
            set { ParentId = value; }
        }

        /// <summary>
        /// This navigation alias is kept out of JSON, so serializing a metric does not walk back
        /// into its Instance.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public Instance Instance
        {
            get { return Parent; }
            set { Parent = value; }
        }

        /// <summary>
        /// Returns an empty string rather than null when the parent instance is not loaded;
        /// MetricName behaves the same way for Join.
        /// </summary>
        [NotMapped]
        [Display(Name = "Instance")]
        public string InstanceName => Parent == null ? string.Empty : Parent.Name;

        [NotMapped]
        [Display(Name = "Metric")]
        [DataMember]
        public int MetricId
        {
            get { return JoinId; }
            set { JoinId = value; }
        }

        [NotMapped]
        [JsonIgnore]
        public MetricType Metric
        {
            get { return Join; }
            set { Join = value; }
        }

        [NotMapped]
        [Display(Name = "Metric")]
        public string MetricName => Join == null ? string.Empty : Join.Name;

        /// <summary>
        /// A per-metric send switch, separate from Instance.IsSending.
        /// </summary>
        [Display(Name = "Send Metric")]
        [DataMember]
        public bool IsSending { get; set; }

        [DataMember]
        public int Total { get; set; }

        [Display(Name = "Total Updates")]
        [DataMember]
        public int TotalUpdates { get; set; }

        [DataMember]
        public DateTime Updated { get; set; }

        [Required]
        [StringLength(45)]
        [Display(Name = "IP Address")]
        [DataMember]
        public string IpAddress { get; set; }
    }
}

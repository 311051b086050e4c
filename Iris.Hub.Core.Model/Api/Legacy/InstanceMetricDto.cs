using System.Runtime.Serialization;
using Iris.Hub.Core.Model;

namespace Iris.Hub.Core.Api.Legacy
{
    /// <summary>
    /// The wire name is ProductInstallationMetricDto, not the class name, so renaming the class
    /// leaves the contract unchanged.
    /// </summary>
    [DataContract(Namespace = Namespaces.Api, Name = "ProductInstallationMetricDto")]
    public class InstanceMetricDto
    {
        /// <summary>
        /// Quasi-unique UUID identifier for an installation
        /// </summary>
        [DataMember]
        public string InstanceId { get; set; }

        /// <summary>
        /// Defines what is being measured, e.g. total local tier definitions
        /// </summary>
        [DataMember]
        public string MetricName { get; set; }

        /// <summary>
        /// Total measured at the time of the completion of the reporting job
        /// </summary>
        [DataMember]
        public int Total { get; set; }

        /// <summary>
        /// Default constructor; used for deserializing
        /// </summary>
        public InstanceMetricDto() { }

        /// <summary>
        /// Constructor which promotes a domain model to a DTO
        /// </summary>
        /// <param name="model">
        /// Domain model to promote
        /// </param>
        public InstanceMetricDto(InstanceMetric model)
        {
            if (model == null)
                return;

            // An instance-less metric gets an empty InstanceId rather than null.
            InstanceId = (model.Instance != null ? model.Instance.InstanceId : string.Empty);
            MetricName = model.MetricName;
            Total = model.Total;
        }
    }
}

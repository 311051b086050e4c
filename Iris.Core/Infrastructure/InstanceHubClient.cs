/*
 * Pushes this instance's record and its metric totals from the local repository to a hub web
 * service as XML over HTTP POST, run as a scheduled task. Execute loads the instance, refreshes
 * the task's recur interval and decides what to send. SendInstanceData and SendMetricData each
 * build a REST client on the hub URL read once in the constructor, post a serialized DTO, and
 * accept only a 200 response whose body is "True" (any case). Any failure is wrapped and rethrown,
 * so a failed instance post stops the metric posts that follow it.
 */
using System;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using Iris.Core.Model;
using Iris.Hub.Core.Api.V1;
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using RestSharp;

namespace Iris.Core.Infrastructure
{
    /// <summary>
    /// Represents an Iris hub client.
    /// </summary>
    public class InstanceHubClient : InfrastructureService, IInstanceHubClient, IScheduledTask
    {
        /// <summary>
        /// Constructs an instance of the <see cref="InstanceHubClient"/> type.
        /// </summary>
        public InstanceHubClient(IRepository repository, ISystemSettingsProvider settings)
        {
            _repository = repository;
            _settings = settings;
            _hubServiceUrl = _settings.GetValue<string>(CustomSettings.HubServiceUrl);
        }

        #region IScheduledTask Members

        /// <summary>
        /// Sends current metric values to the hub.
        /// </summary>
        public void Execute(ScheduledTask task)
        {
            // Always works on the instance record with key 1.
            var instance = _repository.Get<Instance>(1);

            // A forced run needs exactly one parameter equal to bool.TrueString ("True"); the
            // comparison is ordinal, so "true" does not force a send.
            var ignoreSchedule = task.ParameterList.Count == 1 && task.ParameterList[0] == bool.TrueString;

            // The interval is reassigned on every run, so a changed setting applies from the next
            // run; 168 is used when the setting is absent.
            task.RecurInterval = _settings.GetValue<double>(CustomSettings.MetricsSendInterval, 168);

            // The flag has already been captured above, so clearing the parameters here does not
            // affect this run.
            if (ignoreSchedule)
                task.SetParameters();

            // A forced run sends only the instance record; metric posts still require IsSending on
            // the instance.
            if (instance.IsSending || instance.IsDirectoryListable || ignoreSchedule)
                SendInstanceData(instance);

            if (instance.IsSending)
            {
                var metricList = _repository.GetAll<InstanceMetric>().ToList();

                foreach (var metric in metricList)
                {
                    // Each metric also carries its own IsSending flag, checked on top of the
                    // instance-level one.
                    if (metric.IsSending)
                        SendMetricData(metric);
                }
            }
        }

        #endregion

        #region implementation

        private void SendInstanceData(Instance instance)
        {
            try
            {
                var client = new RestClient(_hubServiceUrl);
                var request = new RestRequest("Instance", Method.POST);

                request.AddParameter("application/xml", Serialize(instance), ParameterType.RequestBody);

                var response = client.Execute(request);

                // A 200 status with any other body, such as "False", still counts as a failure.
                if (response.StatusCode != HttpStatusCode.OK || !response.Content.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase))
                {
                    throw new Exception(string.Format("Metric service ({0}) failed:\r\n{1}\r\n{2}\r\n{3}", _hubServiceUrl, response.StatusDescription, response.ErrorMessage, response.Content));
                }
            }
            catch (Exception ex)
            {
                // The inner exception is kept, so the original message and stack survive for the
                // scheduler's caller.
                throw new Exception($"Sending instance metrics failed: {ex.Message}", ex);
            }
        }

        private void SendMetricData(InstanceMetric metric)
        {
            try
            {
                var client = new RestClient(_hubServiceUrl);
                var request = new RestRequest("InstanceMetric", Method.POST);

                // The total is written onto the metric entity itself, just before it is
                // serialized.
                metric.Total = GetMetricTotal(metric.MetricName);

                request.AddParameter("application/xml", Serialize(metric), ParameterType.RequestBody);

                var response = client.Execute(request);

                if (response.StatusCode != HttpStatusCode.OK || !response.Content.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase))
                {
                    throw new Exception(string.Format("Metric service ({0}) failed:\r\n{1}\r\n{2}\r\n{3}", _hubServiceUrl, response.StatusDescription, response.ErrorMessage, response.Content));
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"Sending metrics failed: {ex.Message}", ex);
            }
        }

        private int GetMetricTotal(string metricName)
        {
            // Enum.Parse is case-sensitive and throws for a name that is not a MetricTypeValue
            // member; SendMetricData catches and wraps that.
            switch ((MetricTypeValue)Enum.Parse(typeof(MetricTypeValue), metricName))
            {
                case MetricTypeValue.TotalOrganizations:
                    // One organization is excluded from the count, so five stored organizations
                    // report as 4.
                    return _repository.GetAll<Org>().Count() - 1;
                case MetricTypeValue.TotalUniqueIps:
                    // Counts standard users' distinct non-empty IP addresses; API users and blank
                    // addresses are ignored.
                    return _repository.GetAll<User>().Where(u => u.Type == UserType.Standard && !string.IsNullOrEmpty(u.IpAddress)).Select(u => u.IpAddress).Distinct().Count();
                case MetricTypeValue.TotalUsers:
                    // As with organizations, one standard user is left out of the total.
                    return _repository.GetAll<User>().Where(u => u.Type == UserType.Standard).Select(u => 1).Count() - 1;
                case MetricTypeValue.TotalApiUsers:
                    return _repository.GetAll<User>().Where(u => u.Type == UserType.Api).Select(u => 1).Count();
                case MetricTypeValue.TotalResources:
                    return _repository.GetAll<Resource>().Count();
                case MetricTypeValue.TotalLocalTierDefinitions:
                    // Counts distinct FemaId values among local-tier definitions, not the
                    // definitions themselves.
                    return _repository.GetAll<Belrelin.Core.Model.Resource.DefinitionResource>().Where(dr=>dr.Tier == Belrelin.Core.Model.Tier.Local).Select(dr=>dr.FemaId).Distinct().Count();
                default:
                    // Member names without a case here report -1 rather than failing.
                    return -1;
            }
        }

        /// <summary>
        /// The writer is disposed before the builder is read, which flushes the XML; reading it
        /// inside the using block could return a truncated string.
        /// </summary>
        private static string Serialize(Instance model)
        {
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true };
            var sb = new StringBuilder();

            using (var writer = XmlWriter.Create(sb, settings))
            {
                var serializer = new DataContractSerializer(typeof(InstanceDto));

                serializer.WriteObject(writer, new InstanceDto(model));
            }

            return sb.ToString();
        }

        private static string Serialize(InstanceMetric model)
        {
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true };
            var sb = new StringBuilder();

            using (var writer = XmlWriter.Create(sb, settings))
            {
                var serializer = new DataContractSerializer(typeof(InstanceMetricDto));

                serializer.WriteObject(writer, new InstanceMetricDto(model));
            }

            return sb.ToString();
        }

        #endregion

        #region private

        private readonly IRepository _repository;
        private readonly ISystemSettingsProvider _settings;
        /// <summary>
        /// Read once at construction, so a later change to the setting needs a new client instance.
        /// </summary>
        private readonly string _hubServiceUrl;

        #endregion
    }
}

/*
 * Asks a configured web service for the latest release and records in settings whether it is newer
 * than the running version. As a scheduled task, each run first sets the task's recurrence from
 * settings, default 4, then performs the check. A non-OK response or any other failure surfaces as
 * an exception whose message begins "Release checking failed".
 */
using System;
using System.Net;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Infrastructure;
using RestSharp;

namespace Iris.Core.Infrastructure
{
    public class ReleaseHubClient : InfrastructureService, IReleaseHubClient, IScheduledTask
    {
        private readonly ISystemSettingsProvider _settings;

        public ReleaseHubClient(ISystemSettingsProvider settings)
        {
            _settings = settings;
        }

        public void Execute(ScheduledTask task)
        {
            // The interval is set before checking, so it is updated even when the check throws.
            task.RecurInterval = _settings.GetValue<double>(Iris.Core.Model.CustomSettings.ReleaseCheckInterval, 4);
            CheckForUpdates();
        }

        public Iris.Hub.Core.Api.V1.ReleaseDto CheckForUpdates()
        {
            try
            {
                string url = _settings.GetValue<string>(Iris.Core.Model.CustomSettings.HubServiceUrl);
                RestClient client = new RestClient(url);
                var request = new RestRequest("Release", Method.GET);
                IRestResponse<Iris.Hub.Core.Api.V1.ReleaseDto> response = client.Execute<Iris.Hub.Core.Api.V1.ReleaseDto>(request);

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new Exception(string.Format("Release checking service ({0}) failed: {1}, {2}", url, response.StatusDescription, response.ErrorMessage));
                }

                Version currentVersion = _settings.GetValue<Version>(Miroro.Common.Core.Model.Settings.Version);
                Iris.Hub.Core.Api.V1.ReleaseDto release = response.Data;
                // False when either version is missing; Version compares component by component,
                // so a current 1.9 against 1.10 counts as an update.
                bool isUpdateAvailable = currentVersion != null && release != null && currentVersion < release.Version;

                // Saved even when false, which clears a flag left by an earlier run.
                _settings.SetValue(Iris.Core.Model.CustomSettings.IsUpdateAvailable, isUpdateAvailable);
                _settings.Save();

                return release;
            }
            catch (Exception ex)
            {
                // Wraps every failure, including the non-OK status exception above, keeping the
                // original as the inner exception.
                throw new Exception("Release checking failed: " + ex.Message, ex);
            }
        }
    }
}

/*
 * Talks to a remote IRIS instance through a versioned SOAP client and keeps the locally stored
 * instance record and its organizations in step with it. An instance id, given to the constructor
 * or as the only parameter of a scheduled task, loads the stored instance, its API user and its
 * organizations, and until then every remote call fails. Each public call opens a fresh web
 * service client, V1 or V2 depending on the API URL, runs one operation and disposes it.
 * Communication failures are rewrapped into readable messages naming the instance, and the
 * scheduled run pulls instance details and organizations and saves them.
 */
using Iris.Core.Model;
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Security;

namespace Iris.Core.Infrastructure
{
    public class ExternalInstanceIrisClient : InfrastructureService, IExternalInstanceIrisClient, IScheduledTask
    {
        private readonly IRepository _repository;
        private readonly ISystemSettingsProvider _settings;
        /// <summary>
        /// Loaded together by InitializeInstance and cleared by Dispose; VerifyInstance requires
        /// all three before any web service client is built.
        /// </summary>
        private Instance _instance;
        private InstanceApiUser _apiUser;
        private IEnumerable<InstanceOrg> _instanceOrgs;

        /// <summary>
        /// Leaves the instance state empty, so web calls throw until Execute loads an instance from
        /// its task parameter.
        /// </summary>
        public ExternalInstanceIrisClient(IRepository repository, ISystemSettingsProvider settings)
        {
            _repository = repository;
            _settings = settings;
        }

        /// <summary>
        /// Loads the instance at once and throws if the stored instance or its API user is missing.
        /// </summary>
        public ExternalInstanceIrisClient(IRepository repository, ISystemSettingsProvider settings, int instanceId) : this(repository, settings)
        {
            InitializeInstance(instanceId);
        }

        /// <summary>
        /// Uses one client for both steps, so instance details are saved before organizations are
        /// synced; HandleWebServiceException may throw a friendlier wrapper, and otherwise the
        /// original exception is rethrown with its stack.
        /// </summary>
        public void Update()
        {
            try
            {
                using (IExternalInstanceIrisClientBase wsClient = GetWebServiceClient())
                {
                    UpdateInstance(wsClient);
                    UpdateInstanceOrgs(wsClient);
                }
            }
            catch (Exception ex)
            {
                HandleWebServiceException(ex);
                throw;
            }
        }

        #region Web Service Methods

        /// <summary>
        /// Returns false on any failure unless throwException is set, in which case the error is
        /// mapped and thrown like the other calls; the flag is also forwarded to the remote Check.
        /// </summary>
        public bool Check(bool throwException = false)
        {
            try
            {
                using (IExternalInstanceIrisClientBase wsClient = GetWebServiceClient())
                {
                    return wsClient.Check(throwException);
                }
            }
            catch (Exception ex)
            {
                if (throwException)
                {
                    HandleWebServiceException(ex);
                    throw;
                }
                return false;
            }
        }
        /// <summary>
        /// Like each call below, opens a client for this one operation and disposes it when the
        /// call returns.
        /// </summary>
        public Instance GetInstance()
        {
            try
            {
                using (IExternalInstanceIrisClientBase wsClient = GetWebServiceClient())
                {
                    return wsClient.GetInstance();
                }
            }
            catch (Exception ex)
            {
                HandleWebServiceException(ex);
                throw;
            }
        }

        public IEnumerable<InstanceOrg> GetInstanceOrgs()
        {
            try
            {
                using (IExternalInstanceIrisClientBase wsClient = GetWebServiceClient())
                {
                    return wsClient.GetInstanceOrgs();
                }
            }
            catch (Exception ex)
            {
                HandleWebServiceException(ex);
                throw;
            }
        }

        public IEnumerable<InstanceResourceHeader> SearchResourceHeaders(ResourceQuery query, OrderedOffset orderedOffset)
        {
            try
            {
                using (IExternalInstanceIrisClientBase wsClient = GetWebServiceClient())
                {
                    return wsClient.SearchResourceHeaders(query, orderedOffset);
                }
            }
            catch (Exception ex)
            {
                HandleWebServiceException(ex);
                throw;
            }
        }

        public InstanceResource GetResource(int resourceId)
        {
            try
            {
                using (IExternalInstanceIrisClientBase wsClient = GetWebServiceClient())
                {
                    return wsClient.GetResource(resourceId);
                }
            }
            catch (Exception ex)
            {
                HandleWebServiceException(ex);
                throw;
            }
        }

        public InstanceResourceDefinition GetResourceDefinition(int resourceId, int definitionId)
        {
            try
            {
                using (IExternalInstanceIrisClientBase wsClient = GetWebServiceClient())
                {
                    return wsClient.GetResourceDefinition(resourceId, definitionId);
                }
            }
            catch (Exception ex)
            {
                HandleWebServiceException(ex);
                throw;
            }
        }

        public IEnumerable<InstancePersonHeader> SearchPersonHeaders(PersonQuery query, OrderedOffset orderedOffset)
        {
            try
            {
                using (IExternalInstanceIrisClientBase wsClient = GetWebServiceClient())
                {
                    return wsClient.SearchPersonHeaders(query, orderedOffset);
                }
            }
            catch (Exception ex)
            {
                HandleWebServiceException(ex);
                throw;
            }
        }

        public InstancePerson GetPerson(int personId)
        {
            try
            {
                using (IExternalInstanceIrisClientBase wsClient = GetWebServiceClient())
                {
                    return wsClient.GetPerson(personId);
                }
            }
            catch (Exception ex)
            {
                HandleWebServiceException(ex);
                throw;
            }
        }

        public InstancePersonDefinition GetPersonDefinition(int personId, int definitionId)
        {
            try
            {
                using (IExternalInstanceIrisClientBase wsClient = GetWebServiceClient())
                {
                    return wsClient.GetPersonDefinition(personId, definitionId);
                }
            }
            catch (Exception ex)
            {
                HandleWebServiceException(ex);
                throw;
            }
        }

        #endregion

        #region IDisposable Support

        /// <summary>
        /// Only drops the cached instance state; afterwards VerifyInstance throws, so this object
        /// can make no further web calls.
        /// </summary>
        public void Dispose()
        {
            _instance = null;
            _apiUser = null;
            _instanceOrgs = null;
        }

        #endregion

        /// <summary>
        /// Instance and API user are both looked up by the same id, and the organizations are those
        /// whose ParentId equals it.
        /// </summary>
        private void InitializeInstance(int instanceId)
        {
            _instance = _repository.Get<Instance>(instanceId);
            _apiUser = _repository.Get<InstanceApiUser>(instanceId);
            _instanceOrgs = _repository.GetAll<InstanceOrg>().Where(io => io.ParentId == instanceId);

            if (_instance == null || _apiUser == null || _instanceOrgs == null)
                throw new Exception($"External instance not found with ID: {instanceId}");
        }

        private void VerifyInstance()
        {
            if (_instance == null || _apiUser == null || _instanceOrgs == null)
                throw new Exception("External instance was not initialized");
        }

        /// <summary>
        /// Example: a URL ending in "/v2/soap" gets the V2 client, but the match is exact, so
        /// ".../v2/soap/" or any other ending falls back to V1.
        /// </summary>
        private IExternalInstanceIrisClientBase GetWebServiceClient()
        {
            VerifyInstance();

            if (_instance.ApplicationApiUrl.EndsWith("/v2/soap"))
                return new ExternalInstanceIrisClientV2(_instance, _apiUser, _instanceOrgs);
            else
                return new ExternalInstanceIrisClientV1(_instance, _apiUser, _instanceOrgs);
        }

        /// <summary>
        /// Overwrites the stored record's id, name, version, contact and organization fields with
        /// the remote values, then saves immediately.
        /// </summary>
        private void UpdateInstance(IExternalInstanceIrisClientBase client)
        {
            Instance wsInstance = client.GetInstance();

            _instance.InstanceId = wsInstance.InstanceId;
            _instance.Name = wsInstance.Name;
            _instance.Version = wsInstance.Version;
            _instance.ContactName = wsInstance.ContactName;
            _instance.ContactEmail = wsInstance.ContactEmail;
            _instance.ContactPhone = wsInstance.ContactPhone;
            _instance.OrganizationName = wsInstance.OrganizationName;
            _instance.OrganizationCity = wsInstance.OrganizationCity;
            _instance.OrganizationStateOrProvince = wsInstance.OrganizationStateOrProvince;

            _repository.Update(_instance);
            _repository.Save();
        }

        private void UpdateInstanceOrgs(IExternalInstanceIrisClientBase client)
        {
            // Materialized so the comparisons below work on a fixed snapshot of the stored
            // organizations.
            List<InstanceOrg> instanceOrgs = _repository.GetAll<InstanceOrg>().Where(io => io.ParentId == _instance.Id).ToList();
            IEnumerable<InstanceOrg> wsInstanceOrgs = client.GetInstanceOrgs();

            // Added, updated and removed depend on how InstanceOrg defines equality; Intersect
            // yields the remote copies, so updates write remote values, while Except yields stored
            // entities with no remote match.
            IEnumerable<InstanceOrg> added = wsInstanceOrgs.Where(io => !instanceOrgs.Contains(io));
            IEnumerable<InstanceOrg> updated = wsInstanceOrgs.Intersect(instanceOrgs);
            IEnumerable<InstanceOrg> removed = instanceOrgs.Except(wsInstanceOrgs);

            foreach (InstanceOrg instanceOrg in added)
            {
                _repository.Add(instanceOrg);
            }
            foreach (InstanceOrg instanceOrg in updated)
            {
                _repository.Update(instanceOrg);
            }
            foreach (InstanceOrg instanceOrg in removed)
            {
                // Role assignments matching the organization's InstanceId and Id are removed
                // before the organization itself.
                _repository.RemoveAll<UserInstanceOrgRole>(m => m.InstanceId == instanceOrg.InstanceId && m.OrgId == instanceOrg.Id);
                _repository.Remove(instanceOrg);
            }

            // One Save after all three passes persists the adds, updates and removals.
            _repository.Save();
        }

        /// <summary>
        /// The specific WCF exceptions are tested before CommunicationException because they derive
        /// from it; an unmatched type leaves the message empty, so the method returns and the
        /// caller rethrows the original.
        /// </summary>
        private void HandleWebServiceException(Exception exception)
        {
            string message = string.Empty;

            if (exception is EndpointNotFoundException || exception is ProtocolException)
                message = $"External IRIS \"{_instance.Name}\" is not available at: {_instance.ApplicationApiUrl}";
            else if (exception is SecurityNegotiationException)
                message = $"External IRIS \"{_instance.Name}\" does not have a valid certificate";
            else if (exception is MessageSecurityException)
                message = $"External IRIS \"{_instance.Name}\" does not have valid credentials";
            else if (exception is CommunicationException)
                message = $"External IRIS \"{_instance.Name}\" encountered an error";

            if (!string.IsNullOrEmpty(message))
                throw new Exception(message, exception);
        }

        public void Execute(ScheduledTask task)
        {
            // Example: ParameterList ["7"] gives instanceId 7, while an empty list, two entries or
            // ["x"] throws.
            if (task.ParameterList.Count != 1 || !int.TryParse(task.ParameterList[0], out int instanceId))
                throw new Exception("Expected Instance ID parameter.");

            InitializeInstance(instanceId);

            // Sets the next recurrence from settings, falling back to 72, before Update, so the
            // interval is set even if the update throws.
            task.RecurInterval = _settings.GetValue<double>(CustomSettings.ExternalInstanceUpdateInterval, 72d);

            Update();
        }
    }
}

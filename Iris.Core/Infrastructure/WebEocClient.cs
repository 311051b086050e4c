using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Iris.Core.Model;
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;

using ModelChild = Miroro.Common.Core.Model.ModelChild<Iris.Core.Model.WebEoc>;
using ModelChildJoin = Miroro.Common.Core.Model.ModelChildJoin<Iris.Core.Model.WebEoc, Iris.Core.Model.Org>;

namespace Iris.Core.Infrastructure
{
	using WebEoc = Iris.Core.Model.WebEoc;

	public partial class WebEocClient : InfrastructureService, IWebEocClient, IScheduledTask
    {
        private readonly IRepository _repository;
        private readonly IEnumerable<Org> _orgs;
        private readonly IServiceResolver _serviceResolver;

        public WebEocClient(IRepository repository, IServiceResolver serviceResolver)
            : this(repository, repository.GetAll<Org>().Where(o => o.Id != 1), serviceResolver, false)
        {
        }

        public WebEocClient(IRepository repository, IEnumerable<Org> orgs, IServiceResolver serviceResolver, bool isManualConstruction)
        {
            _repository = repository;
            _orgs = orgs;
            _serviceResolver = serviceResolver;
        }

        public void Execute(ScheduledTask task)
        {
            int webEocId;
            // The task must carry exactly one parameter, and it must parse as an integer.
            if (task.ParameterList.Count != 1 || !int.TryParse(task.ParameterList[0], out webEocId))
            {
                throw new Exception("Expected WebEOC Configuration ID parameter.");
            }

            var webEoc = _repository.Get<WebEoc>(webEocId);
            // The interval is copied from the configuration before sending, so it still updates if
            // Send throws.
            task.RecurInterval = webEoc.SendInterval;
            Send(webEoc);
        }

        public bool Check(WebEoc webEoc, bool throwException = false)
        {
            try
            {
                using (var client = new ApiClient(webEoc))
                {
                    var request = client.Client.PingAsync(client.Credentials);
                    request.Wait();
                    // The reply is compared ignoring case.
                    return string.Equals(request.Result, "pong", StringComparison.OrdinalIgnoreCase);
                }
            }
            catch (Exception ex)
            {
                // When throwException is false, any failure, including a reply other than "pong",
                // yields false.
                if (throwException)
                {
                    HandleWebServiceException(ex, webEoc);
                    throw;
                }

                return false;
            }
        }

        public WebEocSendResults Send(WebEoc webEoc)
        {
            // Initialization runs before execution on every send.
            InitializeDataOperations(webEoc);
            return ExecuteDataOperations(webEoc);
        }

        public void Purge(WebEoc webEoc)
        {
            var exceptions = new ConcurrentBag<Exception>();

            using (var client = new ApiClient(webEoc))
            {
                var instance = GetInstance();
                var joinFields = GetJoinFields(webEoc);
                var dtoUtility = new ModelDtoUtility(instance, webEoc, joinFields);

                // Deletes run in parallel. Each fault is collected rather than thrown, so one
                // failed delete does not stop the others.
                Task.WhenAll(GetExternalIds(client, instance.InstanceId).SelectMany(p => p.Value.Select(e => Task.Factory.StartNew(() =>
                {
                    ExecuteDelete(client, dtoUtility, p.Key, e);
                }
                ).ContinueWith(t => { if (t.IsFaulted) exceptions.Add(t.Exception.InnerException); }))).ToArray()).Wait();
            }

            // Local rows for this configuration are removed even when some remote deletes failed.
            // The collected failures are thrown only after the save.
            _repository.RemoveAll<WebEocData>(wd => wd.ParentId == webEoc.Id);
            _repository.Save();

            if (exceptions.Count > 0)
            {
                throw new AggregateException("Purge failed", exceptions);
            }
        }

        private Instance GetInstance()
        {
            return _repository.Get<Instance>(1);
        }

        private static IDictionary<WebEocType, string> GetJoinFields(WebEoc webEoc)
        {
            try
            {
                using (var client = new ApiClient(webEoc))
                {
                    var joinFields = new Dictionary<WebEocType, string>();
                    var joinTypes = WebEocTypeInfo.GetChildJoinTypes();
                    var request = client.Client.GetDataByDataIdAsync(client.Credentials, client.WebEoc.BoardName, "JoinField", 1);

                    request.Wait();

                    foreach (var joinType in joinTypes)
                    {
                        string fieldName = @"JoinField_" + joinType;
                        // A match needs a space before the field name and a non-empty
                        // double-quoted value. Join types with no match are left out of the
                        // dictionary.
                        var fieldMatch = Regex.Match(request.Result, " " + fieldName + "=\"([^\"]+)\"");
                        if (fieldMatch.Success)
                        {
                            joinFields.Add(joinType, fieldMatch.Groups[1].Value);
                        }
                    }

                    return joinFields;
                }
            }
            catch (Exception ex)
            {
                HandleWebServiceException(ex, webEoc);
                throw;
            }
        }

        private IQueryable<WebEocData> GetDataOperations(WebEoc webEoc)
        {
            var webEocOrgs = _repository.GetAll<WebEocOrg>();
            // A row is kept only if its org is in _orgs and is linked to this configuration
            // through a WebEocOrg row.
            return _repository.GetAll<WebEocData>().Where(wd => wd.ParentId == webEoc.Id && _orgs.Any(o => o.Id == wd.OrgId) && webEocOrgs.Any(wo => wo.ParentId == wd.ParentId && wo.JoinId == wd.OrgId));
        }
    }
}

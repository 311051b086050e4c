/*
 * Manages records of remote Iris instances other than the local one, and reads their resources and
 * personnel through ExternalInstanceIrisClient. Add and Update store the instance's API URL and
 * credentials, while ReplaceUserRoles syncs which users hold which roles in the instance's orgs.
 * Handlers wired in the constructor check the URL on add and update and block changes to the
 * record with Id 1. Searches first check that the caller may read every org the query names, then
 * call the remote client, each call in its own resolver sub-scope. Search results and errors are
 * written back onto the query objects instead of being returned or thrown.
 */
using Iris.Core.Infrastructure;
using Iris.Hub.Core.Model;
using Miroro.Common.Core;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Threading.Tasks;

namespace Iris.Core.Model
{
    public class ExternalInstance : ModelEntityService<Instance, IExternalInstanceService>, IExternalInstanceService
    {
        /// <summary>
        /// Read by GetOrgs to match role and permission rows to the signed-in user.
        /// </summary>
        private readonly ICurrentUser _currentUser;
        /// <summary>
        /// Used by Add to queue an IExternalInstanceIrisClient task for the new instance.
        /// </summary>
        private readonly IScheduler _scheduler;
        /// <summary>
        /// Source of the sub-scopes in which each search call gets its own repository and settings.
        /// </summary>
        private readonly IServiceResolver _serviceResolver;

        public ExternalInstance(
            IRepository repository,
            IAuthorizer authorizer,
            ILogger<IExternalInstanceService> logger,
            IUserSettingsProvider settings,
            ICurrentUser currentUser,
            IScheduler scheduler,
            IServiceResolver serviceResolver)
            : base(repository, authorizer, logger, settings)
        {
            _currentUser = currentUser;
            _scheduler = scheduler;
            _serviceResolver = serviceResolver;
            // The URL check and the local-instance guard live in these handlers, so Add, Update
            // and removal need not repeat them.
            Adding += HandleAdding;
            Updating += HandleUpdating;
            Removing += HandleRemoving;
        }

        public override Instance GetDefault(bool isTemplate = false)
        {
            // The "N/A" values mark an instance that has not yet been filled in from the remote
            // side; IsInitialized tests InstanceId against the same placeholder. Updated uses the
            // smallest value SQL Server's datetime accepts, so the placeholder can still be
            // stored. Name comes from the system setting, with a bracketed fallback.
            Instance instance = new Instance()
            {
                InstanceId = "N/A",
                Name = _settings.GetSystemValue(CustomSettings.InstanceName, "[Instance Name]"),
                Version = "N/A",
                OperatingSystem = "N/A",
                Database = "N/A",
                Updated = SqlDateTime.MinValue.Value,
                IpAddress = "N/A"
            };
            return instance;
        }

        /// <summary>
        /// Same placeholder as the other overload, but with the API URL set, which HandleAdding
        /// requires.
        /// </summary>
        public Instance GetDefault(string applicationApiUrl, bool isTemplate = false)
        {
            Instance instance = GetDefault(isTemplate);
            instance.ApplicationApiUrl = applicationApiUrl;
            return instance;
        }

        /// <summary>
        /// Order matters here: the permission check, then OnAdding (URL validation), then storing
        /// the instance. The first Save comes before the API user is added so the user row can
        /// refer to instance.Id. The scheduled task is created last, runs from now, and gets the
        /// instance Id as its only string argument.
        /// </summary>
        public Instance Add(string applicationApiUrl, string username, string password)
        {
            AssertPermission((int)OperationType.Create);
            Instance instance = GetDefault(applicationApiUrl);
            OnAdding(instance);
            instance = _repository.Add(instance);
            OnAdded(instance);
            _repository.Save();
            _repository.Add(new InstanceApiUser { InstanceId = instance.Id, Username = username, Password = password });
            _repository.Save();
            _scheduler.Add(new ScheduledTask(typeof(IExternalInstanceIrisClient), DateTime.Now, new string[] { instance.Id.ToString() }));
            Log((int)LogEvent.Create, instance);
            return instance;
        }

        /// <summary>
        /// Works on a copy so the updating handlers see both the stored original and the changed
        /// model. The client is built before any change and asked to Update only after Save.
        /// </summary>
        public Instance Update(int instanceId, string applicationApiUrl, string username, string password)
        {
            Instance instanceOrig = GetSafe(instanceId);
            Instance instance = (Instance)instanceOrig.Copy(false, true);
            // The API user row is fetched by the instance's Id, the same key Add gave it.
            InstanceApiUser instanceApiUser = _repository.Get<InstanceApiUser>(instanceId);
            ExternalInstanceIrisClient client = new ExternalInstanceIrisClient(_repository, _settings, instanceId);
            AssertPermission((int)OperationType.Update, instanceOrig, instance);
            instance.ApplicationApiUrl = applicationApiUrl;
            OnUpdating(instanceOrig, instance);
            instance = _repository.UpdatePartial(instance)
                .Set(m => m.ApplicationApiUrl)
                .Update();
            // An empty password keeps the stored one and changes only the username; GetApiUser
            // returns a blank password, so a form that sends it back unchanged does not overwrite
            // the credential.
            if (string.IsNullOrEmpty(password))
            {
                instanceApiUser.Username = username;
                instanceApiUser = _repository.UpdatePartial(instanceApiUser)
                    .Set(m => m.Username)
                    .Update();
            }
            else
            {
                instanceApiUser.Username = username;
                instanceApiUser.Password = password;
                instanceApiUser = _repository.UpdatePartial(instanceApiUser)
                    .Set(m => m.Username)
                    .Set(m => m.Password)
                    .Update();
            }
            OnUpdated(instanceOrig, instance);
            _repository.Save();
            client.Update();
            Log((int)LogEvent.Update, instance);
            return instance;
        }

        /// <summary>
        /// Makes the instance's stored roles equal the given set. Example: stored {A, B}, given {B,
        /// C} adds C and removes A. A null set counts as empty and removes every stored role.
        /// Except relies on UserInstanceOrgRole's own equality and drops duplicates.
        /// </summary>
        public IEnumerable<UserInstanceOrgRole> ReplaceUserRoles(int instanceId, IEnumerable<UserInstanceOrgRole> userRoles)
        {
            Instance instanceOrig = GetSafe(instanceId);
            Instance instance = (Instance)instanceOrig.Copy(false, true);
            List<UserInstanceOrgRole> instanceUserRoleOrig = _repository.GetAll<UserInstanceOrgRole>().Where(uior => uior.InstanceId == instanceId).ToList();
            if (userRoles == null) userRoles = Enumerable.Empty<UserInstanceOrgRole>();
            IEnumerable<UserInstanceOrgRole> userRolesAdd = userRoles.Except(instanceUserRoleOrig);
            IEnumerable<UserInstanceOrgRole> userRolesRemove = instanceUserRoleOrig.Except(userRoles);
            List<UserInstanceOrgRole> userRolesNew = new List<UserInstanceOrgRole>();
            AssertPermission((int)OperationType.Update, instanceOrig, instance);
            OnUpdating(instanceOrig, instance);
            foreach (UserInstanceOrgRole uior in userRolesAdd)
            {
                // The check happens inside the add loop before Save, so a mismatched instance ID
                // throws without the pending changes having been saved.
                if (uior.InstanceId != instanceId) throw new Exception($"Instance IDs of {typeof(UserInstanceOrgRole).GetPluralDescription()} must match.");
                userRolesNew.Add(_repository.Add(uior));
            }
            foreach (UserInstanceOrgRole uior in userRolesRemove)
            {
                _repository.Remove(uior);
            }
            OnUpdated(instanceOrig, instance);
            _repository.Save();
            // A removal and an addition are logged as separate events, each only when something of
            // that kind happened.
            if (userRolesRemove.Any()) Log((int)LogEvent.RemoveChild, instanceOrig, typeof(UserInstanceOrgRole).GetDescription());
            if (userRolesAdd.Any()) Log((int)LogEvent.AddChild, instanceOrig, typeof(UserInstanceOrgRole).GetDescription());
            return userRolesNew;
        }

        /// <summary>
        /// Permission is checked against the stored instance, then the remote check runs;
        /// throwException is passed through to the client.
        /// </summary>
        public bool Check(int id, bool throwException = false)
        {
            Instance instance = GetSafe(id);
            ExternalInstanceIrisClient client = new ExternalInstanceIrisClient(_repository, _settings, id);
            AssertPermission((int)OperationType.Read, instance);
            return client.Check(throwException);
        }

        /// <summary>
        /// GetQueryOrgIds turns "no org named" into all of the instance's orgs, so the check always
        /// covers what the remote search can return.
        /// </summary>
        public void SearchResources(InstanceAssetQuery query)
        {
            AssertPermission<Resource>((int)OperationType.Read, GetQueryOrgIds(query));
            SearchAssetsInternal(
                _serviceResolver,
                query,
                (IExternalInstanceIrisClient c, AssetQuery q, OrderedOffset oo) => { return c.SearchResourceHeaders(CastQuery<ResourceQuery>(q), oo); }
            );
        }

        /// <summary>
        /// Org IDs from every query are checked together before any search starts, so one
        /// unauthorized org stops the whole batch. Each query then runs on its own task. Search
        /// errors are stored on each query, not thrown, so the returned task does not fault because
        /// of them.
        /// </summary>
        public Task SearchResources(IEnumerable<InstanceAssetQuery> queries)
        {
            IEnumerable<int> orgIds = queries.Select(q => GetQueryOrgIds(q)).SelectMany(orgId => orgId);
            AssertPermission<Resource>((int)OperationType.Read, orgIds);
            return Task.WhenAll(queries.Select(query => Task.Run(() => SearchAssetsInternal(
                _serviceResolver,
                query,
                (IExternalInstanceIrisClient c, AssetQuery q, OrderedOffset oo) => { return c.SearchResourceHeaders(CastQuery<ResourceQuery>(q), oo); }))));
        }

        /// <summary>
        /// Fetches only the single page named by the query's offset, rather than every page.
        /// </summary>
        public void SearchResources(InstanceAssetQueryOffset query)
        {
            AssertPermission<Resource>((int)OperationType.Read, GetQueryOrgIds(query));
            SearchAssetsInternal(
                _serviceResolver,
                query,
                (IExternalInstanceIrisClient c, AssetQuery q, OrderedOffset oo) => { return c.SearchResourceHeaders(CastQuery<ResourceQuery>(q), oo); }
            );
        }

        public Task SearchResources(IEnumerable<InstanceAssetQueryOffset> queries)
        {
            IEnumerable<int> orgIds = queries.Select(q => GetQueryOrgIds(q)).SelectMany(orgId => orgId);
            AssertPermission<Resource>((int)OperationType.Read, orgIds);
            return Task.WhenAll(queries.Select(query => Task.Run(() => SearchAssetsInternal(
                _serviceResolver,
                query,
                (IExternalInstanceIrisClient c, AssetQuery q, OrderedOffset oo) => { return c.SearchResourceHeaders(CastQuery<ResourceQuery>(q), oo); }))));
        }

        /// <summary>
        /// The remote record must be fetched before its org is known, so permission is checked
        /// afterwards. A null result is returned without any check.
        /// </summary>
        public InstanceResource GetResource(int instanceId, int resourceId)
        {
            ExternalInstanceIrisClient client = new ExternalInstanceIrisClient(_repository, _settings, instanceId);
            InstanceResource instanceResource = client.GetResource(resourceId);
            if (instanceResource != null) AssertPermission<Resource>((int)OperationType.Read, instanceResource.OrgId);
            return instanceResource;
        }

        /// <summary>
        /// GetResource is called only for its permission check on the resource's org; its result is
        /// discarded.
        /// </summary>
        public InstanceResourceDefinition GetResourceDefinition(int instanceId, int resourceId, int definitionId)
        {
            GetResource(instanceId, resourceId);
            ExternalInstanceIrisClient client = new ExternalInstanceIrisClient(_repository, _settings, instanceId);
            return client.GetResourceDefinition(resourceId, definitionId);
        }

        public void SearchPersonnel(InstanceAssetQuery query)
        {
            AssertPermission<Person>((int)OperationType.Read, GetQueryOrgIds(query));
            SearchAssetsInternal(
                _serviceResolver,
                query,
                (IExternalInstanceIrisClient c, AssetQuery q, OrderedOffset oo) => { return c.SearchPersonHeaders(CastQuery<PersonQuery>(q), oo); }
            );
        }

        public Task SearchPersonnel(IEnumerable<InstanceAssetQuery> queries)
        {
            IEnumerable<int> orgIds = queries.Select(q => GetQueryOrgIds(q)).SelectMany(orgId => orgId);
            AssertPermission<Person>((int)OperationType.Read, orgIds);
            return Task.WhenAll(queries.Select(query => Task.Run(() => SearchAssetsInternal(
                _serviceResolver,
                query,
                (IExternalInstanceIrisClient c, AssetQuery q, OrderedOffset oo) => { return c.SearchPersonHeaders(CastQuery<PersonQuery>(q), oo); }))));
        }

        public void SearchPersonnel(InstanceAssetQueryOffset query)
        {
            AssertPermission<Person>((int)OperationType.Read, GetQueryOrgIds(query));
            SearchAssetsInternal(
                _serviceResolver,
                query,
                (IExternalInstanceIrisClient c, AssetQuery q, OrderedOffset oo) => { return c.SearchPersonHeaders(CastQuery<PersonQuery>(q), oo); }
            );
        }

        public Task SearchPersonnel(IEnumerable<InstanceAssetQueryOffset> queries)
        {
            IEnumerable<int> orgIds = queries.Select(q => GetQueryOrgIds(q)).SelectMany(orgId => orgId);
            AssertPermission<Person>((int)OperationType.Read, orgIds);
            return Task.WhenAll(queries.Select(query => Task.Run(() => SearchAssetsInternal(
                _serviceResolver,
                query,
                (IExternalInstanceIrisClient c, AssetQuery q, OrderedOffset oo) => { return c.SearchPersonHeaders(CastQuery<PersonQuery>(q), oo); }))));
        }

        public InstancePerson GetPerson(int instanceId, int personId)
        {
            ExternalInstanceIrisClient client = new ExternalInstanceIrisClient(_repository, _settings, instanceId);
            InstancePerson instancePerson = client.GetPerson(personId);
            if (instancePerson != null) AssertPermission<Person>((int)OperationType.Read, instancePerson.OrgId);
            return instancePerson;
        }

        /// <summary>
        /// As in GetResourceDefinition, GetPerson is called only for its org permission check.
        /// </summary>
        public InstancePersonDefinition GetPersonDefinition(int instanceId, int personId, int definitionId)
        {
            GetPerson(instanceId, personId);
            ExternalInstanceIrisClient client = new ExternalInstanceIrisClient(_repository, _settings, instanceId);
            return client.GetPersonDefinition(personId, definitionId);
        }

        public bool IsInitialized(Instance model)
        {
            // Case-insensitive, so any casing of the "N/A" placeholder counts as not initialized.
            return !model.InstanceId.Equals("N/A", StringComparison.OrdinalIgnoreCase);
        }

        public InstanceApiUser GetApiUser(int instanceId)
        {
            // Id 0 stands for an instance not yet saved, so an empty API user is returned without
            // touching the repository.
            if (instanceId == 0) return new InstanceApiUser();
            InstanceApiUser instanceApiUser = _repository.Get<InstanceApiUser>(instanceId);
            AssertPermission((int)OperationType.Read, instanceApiUser.Instance);
            // The password is always blanked in the returned copy; only InstanceId and Username
            // are exposed.
            return new InstanceApiUser()
            {
                InstanceId = instanceApiUser.InstanceId,
                Username = instanceApiUser.Username,
                Password = string.Empty
            };
        }

        public IEnumerable<User> GetUsers()
        {
            _authorizer.AssertPermission<User>((int)OperationType.Read);
            // Only standard, non-reserved users are offered, ordered by name.
            return _repository.GetAll<User>().Where(u => u.Type == UserType.Standard && !u.IsReserved).OrderBy(u => u.Name);
        }

        public IEnumerable<UserInstanceOrgRole> GetUserOrgRoles(int instanceId)
        {
            _authorizer.AssertPermission<User>((int)OperationType.Read);
            // Sorted by user (Parent), then org, then role name.
            return _repository.GetAll<UserInstanceOrgRole>().Where(uior => uior.InstanceId == instanceId).OrderBy(uior => uior.Parent.Name).ThenBy(uior => uior.Org.Name).ThenBy(uior => uior.Role.Name);
        }

        public IEnumerable<InstanceOrg> GetOrgs(int instanceId)
        {
            _authorizer.AssertPermission<Instance>((int)OperationType.Read);
            return _repository.GetAll<InstanceOrg>().Where(io => io.ParentId == instanceId).OrderBy(io => io.Name);
        }

        /// <summary>
        /// Maps the type to its target id via the authorizer, then defers to the (targetId,
        /// operationId) overload.
        /// </summary>
        public IEnumerable<InstanceOrg> GetOrgs<TTarget>(int operationId)
        {
            return GetOrgs(_authorizer.GetOperationTarget<TTarget>(), operationId);
        }

        /// <summary>
        /// A permission matches when its target is the given one or all targets, and its operation
        /// is the given one or All. Users without such a role in local org 1 get only the instance
        /// orgs where one of their own instance roles grants a match. Users with it get every
        /// InstanceOrg, across all instances, ordered by name.
        /// </summary>
        public IEnumerable<InstanceOrg> GetOrgs(int targetId, int operationId)
        {
            IQueryable<UserOrgRole> uors = _repository.GetAll<UserOrgRole>();
            IQueryable<RolePermission> rps = _repository.GetAll<RolePermission>();
            // If user is a super admin within the local instance then return all instance orgs
            if (!uors.Join(rps, uor => uor.RoleId, rp => rp.ParentId, (uor, rp) => new { uor, rp })
                .Where(h => h.uor.ParentId == _currentUser.CurrentUser.Id && h.uor.OrgId == 1 && (h.rp.TargetId == Target.AllTargetsId || h.rp.TargetId == targetId) && (h.rp.OperationId == (int)OperationType.All || h.rp.OperationId == operationId)).Any())
            {
                return _repository.GetAll<UserInstanceOrgRole>()
                    .Join(rps, uior => uior.RoleId, rp => rp.ParentId, (uior, rp) => new { uior, rp })
                    .Where(h => h.uior.ParentId == _currentUser.CurrentUser.Id && (h.rp.TargetId == Target.AllTargetsId || h.rp.TargetId == targetId) && (h.rp.OperationId == (int)OperationType.All || h.rp.OperationId == operationId))
                    .OrderBy(h => h.uior.Org.Name).Select(h => h.uior.Org);
            }
            IQueryable<InstanceOrg> ios = _repository.GetAll<InstanceOrg>().OrderBy(m => m.Name);
            return ios;
        }

        public Role GetApiRole()
        {
            // The role name comes from a system setting, with a fixed default.
            string roleName = _settings.GetSystemValue(CustomSettings.ExternalApiRoleName, "External IRIS API");
            Role role = _repository.GetByName<Role>(roleName);
            AssertPermission((int)OperationType.Read, role);
            return role;
        }

        /// <summary>
        /// Id 1 is the local instance, and a name of "N/A" marks a placeholder. Both are hidden
        /// from every query this service builds on its context entities.
        /// </summary>
        protected override IQueryable<Instance> GetContextEntities()
        {
            return base.GetContextEntities().Where(
                i => i.Id != 1 && !i.Name.Equals("N/A", StringComparison.OrdinalIgnoreCase)
            );
        }

        private void HandleAdding(object sender, ModelEventArgs<Instance> e)
        {
            ValidateUrl(e.Model);
        }

        private void HandleUpdating(object sender, ModelUpdateEventArgs<Instance> e)
        {
            // The guard looks at the original model, so an update cannot get past it by changing
            // the Id on the copy.
            EnforceExternalInstance(e.OriginalModel);
            ValidateUrl(e.Model);
        }

        private void HandleRemoving(object sender, ModelEventArgs<Instance> e)
        {
            EnforceExternalInstance(e.Model);
        }

        private void ValidateUrl(Instance model)
        {
            if (string.IsNullOrWhiteSpace(model.ApplicationApiUrl))
            {
                throw new Exception("Application URL is required.");
            }
        }

        /// <summary>
        /// Id 1 is the local instance. Update and removal through this service throw for it.
        /// </summary>
        private void EnforceExternalInstance(Instance model)
        {
            if (model.Id == 1)
            {
                throw new Exception("Local instance is immutable by this service class.");
            }
        }

        /// <summary>
        /// A null list skips the check entirely. Otherwise every requested org must be among the
        /// permitted ones. Example: requested {2, 5} and permitted {2, 3} throws naming 5.
        /// </summary>
        private void AssertPermission<TTarget>(int operationId, IEnumerable<int> orgIds)
        {
            if (orgIds == null) return;
            IEnumerable<int> orgIdsPerm = GetOrgs<TTarget>(operationId).Select(o => o.Id);
            IEnumerable<int> orgIdsUnperm = orgIds.Except(orgIdsPerm);
            if (orgIdsUnperm.Any())
            {
                throw new Exception("Not authorized for Organization IDs: " + string.Join(", ", orgIdsUnperm));
            }
        }

        /// <summary>
        /// Used for single records fetched from a remote instance; their OrgId must be among the
        /// orgs GetOrgs allows.
        /// </summary>
        private void AssertPermission<TTarget>(int operationId, int orgId)
        {
            IEnumerable<int> orgIdsPerm = GetOrgs<TTarget>(operationId).Select(o => o.Id);
            if (!orgIdsPerm.Contains(orgId))
            {
                throw new Exception("Not authorized for Organization ID: " + orgId);
            }
        }

        private IEnumerable<int> GetQueryOrgIds(InstanceAssetQuery query)
        {
            // A query that names no org searches all of the instance's orgs.
            return query.Query.OrgIds != null && query.Query.OrgIds.Any() ? query.Query.OrgIds
                : _repository.GetAll<InstanceOrg>().Where(io => io.ParentId == query.InstanceId).Select(io => io.Id).ToList();
        }

        /// <summary>
        /// Throws InvalidCastException, naming the expected type, for null or a query of another
        /// subclass. This turns a wrong query type into a clear error that the search wrapper
        /// stores on the query.
        /// </summary>
        private static TQuery CastQuery<TQuery>(AssetQuery query)
            where TQuery : AssetQuery
        {
            if (query == null || !(query is TQuery)) throw new InvalidCastException($"Query was expected to be non-null and of type: {typeof(TQuery).Name}");
            return (TQuery)query;
        }

        /// <summary>
        /// Fetches every page of a search. The first call goes out alone because it is expected to
        /// fill in firstPage.PageCount; the loop reads that value to know how many pages remain.
        /// </summary>
        private static void SearchAssetsInternal(
            IServiceResolver serviceResolver,
            InstanceAssetQuery query,
            Func<IExternalInstanceIrisClient, AssetQuery, OrderedOffset, IEnumerable<InstanceAssetHeader>> searchFunc
        )
        {
            try
            {
                ConcurrentDictionary<int, IEnumerable<InstanceAssetHeader>> pageMap = new ConcurrentDictionary<int, IEnumerable<InstanceAssetHeader>>();
                OrderedPage firstPage = new OrderedPage();
                // The search argument is evaluated before GetOrAdd runs, so each page is fetched
                // exactly once whatever the dictionary does.
                pageMap.GetOrAdd(
                    firstPage.Page,
                    SearchAssetsInternal(serviceResolver, query.InstanceId, query.Query, firstPage, searchFunc)
                );
                // The upper bound of Parallel.For is exclusive, hence the +1. If the first page is
                // 1 and PageCount is 3, pages 2 and 3 are fetched at the same time. If PageCount
                // has no value, .Value throws and the catch below stores the error.
                Parallel.For(firstPage.Page + 1, firstPage.PageCount.Value + 1, page =>
                {
                    pageMap.GetOrAdd(
                        page,
                        SearchAssetsInternal(serviceResolver, query.InstanceId, query.Query, new OrderedPage { Page = page }, searchFunc)
                    );
                });
                // Pages finish in any order, so they are sorted by page number before being
                // flattened into one sequence.
                query.Results = pageMap
                    .OrderBy(kvp => kvp.Key)
                    .Select(kvp => kvp.Value)
                    .SelectMany(m => m);
            }
            catch (Exception ex)
            {
                // Failures from any page, including permission or cast errors raised inside
                // searchFunc, are recorded on the query and the partial results are dropped.
                query.Exception = ex;
            }
        }

        private static void SearchAssetsInternal(
            IServiceResolver serviceResolver,
            InstanceAssetQueryOffset query,
            Func<IExternalInstanceIrisClient, AssetQuery, OrderedOffset, IEnumerable<InstanceAssetHeader>> searchFunc
        )
        {
            try
            {
                // Unlike the full search, this passes the caller's OrderedOffset through unchanged
                // and fetches one page.
                query.Results = SearchAssetsInternal(serviceResolver, query.InstanceId, query.Query, query.OrderedOffset, searchFunc);
            }
            catch (Exception ex)
            {
                query.Exception = ex;
            }
        }

        private static IEnumerable<InstanceAssetHeader> SearchAssetsInternal(
            IServiceResolver serviceResolver,
            int instanceId,
            AssetQuery query,
            OrderedOffset orderedOffset,
            Func<IExternalInstanceIrisClient, AssetQuery, OrderedOffset, IEnumerable<InstanceAssetHeader>> searchFunc)
        {
            // Each call gets its own sub-scope, so parallel page fetches and batched queries do
            // not share this service's repository or settings.
            using (IServiceResolver sr = serviceResolver.GetSubScope())
            {
                IRepository repository = sr.GetService<IRepository>();
                ISystemSettingsProvider settings = sr.GetService<ISystemSettingsProvider>();
                ExternalInstanceIrisClient client = new ExternalInstanceIrisClient(repository, settings, instanceId);
                return searchFunc(client, query, orderedOffset);
            }
        }
    }
}

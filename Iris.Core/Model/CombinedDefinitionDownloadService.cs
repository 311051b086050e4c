/*
 * Provides permission-checked access to definition download settings and data for both resource
 * and position definitions. It reads and saves the service URL and refresh interval, reporting
 * counts from the client. It maps definition ids to the assets that reference them. It also runs
 * header and full downloads. Update, DownloadHeaders and Download assert update permission on
 * DefinitionConfig before doing any work. Header results from both kinds are merged into the
 * resource result, and full downloads use two per-kind services that share the repository, client,
 * resolver and status ids.
 */
using Iris.Core.Infrastructure;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Belrelin.Core.Api.V2;
using Belrelin.Core.Model.Position;
using Belrelin.Core.Model.Resource;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Iris.Core.Model
{
    public class CombinedDefinitionDownloadService : InfrastructureService<ICombinedDefinitionDownloadService>, ICombinedDefinitionDownloadService
    {
        private readonly ISystemSettingsProvider _settings;
        private readonly IDefinitionBelrelinClient _definitionClient;
        private readonly IScheduler _scheduler;
        private readonly IServiceResolver _serviceResolver;

        public CombinedDefinitionDownloadService(IRepository repository, IAuthorizer authorizer,
            ILogger<ICombinedDefinitionDownloadService> logger, ISystemSettingsProvider settings,
            IDefinitionBelrelinClient definitionClient, IScheduler scheduler, IServiceResolver serviceResolver)
            : base(repository, authorizer, logger)
        {
            _settings = settings;
            _definitionClient = definitionClient;
            _scheduler = scheduler;
            _serviceResolver = serviceResolver;
        }

        public string GetServiceUrl()
        {
            return _settings.GetValue<string>(CustomSettings.DefinitionServiceUrl);
        }

        public double GetRefreshInterval()
        {
            // 2 is passed as the fallback value for when no interval has been stored.
            return _settings.GetValue<double>(CustomSettings.DefinitionServiceRefreshInterval, 2d);
        }

        public void Update(string serviceUrl, double refreshInterval)
        {
            _authorizer.AssertPermission<DefinitionConfig>((int)OperationType.Update);
            _settings.SetValue<string>(CustomSettings.DefinitionServiceUrl, serviceUrl);
            _settings.SetValue<double>(CustomSettings.DefinitionServiceRefreshInterval, refreshInterval);
            _settings.Save();
            // Settings are saved before the scheduler is rebuilt. The replacement task then starts
            // now and repeats at the new interval.
            _scheduler.ReplaceAll(new ScheduledTask(typeof(IDefinitionBelrelinClient), DateTime.Now, refreshInterval));
        }

        public DefinitionFullDownloadResults RefreshCounts()
        {
            return _definitionClient.RefreshCounts();
        }

        public DefinitionFullDownloadResults GetCounts()
        {
            return _definitionClient.GetCounts();
        }

        public IEnumerable<string> GetExistingFemaIds()
        {
            // The sequence is lazy and is re-queried on each enumeration. An id present in both
            // tables appears twice.
            return _repository.GetAll<DefinitionResource>().Select(d => d.FemaId)
                .Concat(_repository.GetAll<DefinitionPosition>().Select(d => d.FemaId));
        }

        public IDictionary<string, IEnumerable<Asset>> GetReferenceMap(IEnumerable<string> femaIds)
        {
            // Resources without a definition are skipped. Contains runs once per row, so femaIds
            // is enumerated many times and should be a materialised collection.
            var resourceMap = _repository.GetAll<Resource>()
                .Where(r => r.Definition != null && femaIds.Contains(r.Definition.FemaId))
                .GroupBy(r => r.Definition.FemaId)
                .Select(g => g)
                .ToDictionary(g => g.Key, g => g.Cast<Asset>());

            // Positions are grouped by their join's id, and each group holds the parent assets
            // rather than the positions themselves.
            var personMap = _repository.GetAll<PersonPosition>()
                .Where(pd => femaIds.Contains(pd.Join.FemaId))
                .GroupBy(pd => pd.Join.FemaId, pd => pd.Parent)
                .Select(g => g)
                .ToDictionary(g => g.Key, g => g.Cast<Asset>());

            // If an id has both resource and person references, the second ToDictionary throws on
            // the duplicate key instead of merging the two lists.
            return resourceMap.Concat(personMap).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }

        public DefinitionHeaderDownloadResults DownloadHeaders()
        {
            _authorizer.AssertPermission<DefinitionConfig>((int)OperationType.Update);
            var resourceResults = _definitionClient.DownloadHeaders<DefinitionResource>();
            var positionResults = _definitionClient.DownloadHeaders<DefinitionPosition>();

            // The position results are folded into the resource result object, which is mutated
            // and returned. For example, 3 resource adds plus 2 position adds report AddCount 5.
            foreach (Exception error in positionResults.Errors)
            {
                resourceResults.Errors.Add(error);
            }

            resourceResults.Counts.AddCount += positionResults.Counts.AddCount;
            resourceResults.Counts.UpdateCount += positionResults.Counts.UpdateCount;
            resourceResults.Counts.ObsoleteCount += positionResults.Counts.ObsoleteCount;
            resourceResults.Counts.ExistingNationalTierCount += positionResults.Counts.ExistingNationalTierCount;
            resourceResults.Counts.ExistingLocalTierCount += positionResults.Counts.ExistingLocalTierCount;
            // Headers are combined lazily, with resource headers first and position headers after
            // them.
            resourceResults.Headers = resourceResults.Headers.Concat<DefinitionHeader>(positionResults.Headers);

            return resourceResults;
        }

        public DefinitionFullDownloadResults Download(IDictionary<string, DefinitionUpdateOption> defOptions)
        {
            _authorizer.AssertPermission<DefinitionConfig>((int)OperationType.Update);
            // Both status ids are read once and given to both per-kind services, so resources and
            // positions get the same initial and obsolete status.
            var initialStatusId = _settings.GetValue<int>(CustomSettings.InitialStatusId);
            var obsoleteStatusId = _settings.GetValue<int>(CustomSettings.ObsoleteStatusId);

            var resourceService = new DefinitionResourceDownloadService(_repository, _definitionClient, _serviceResolver, initialStatusId, obsoleteStatusId);
            var positionService = new DefinitionPositionDownloadService(_repository, _definitionClient, _serviceResolver, initialStatusId, obsoleteStatusId);

            // Initializers run in order, so resources download before positions. If the resource
            // download throws, no position download happens and no result is returned.
            return new DefinitionFullDownloadResults()
            {
                ResourceResults = resourceService.Download(defOptions),
                PositionResults = positionService.Download(defOptions)
            };
        }
    }
}

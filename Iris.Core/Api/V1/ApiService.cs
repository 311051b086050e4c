using Iris.Core.Api;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Api;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Utility;
using Belrelin.Core.Api.V2;
using Belrelin.Core.Model.Resource;
using System.Collections.Generic;
using System.Linq;

namespace Iris.Core.Api.V1
{
    /// <summary>Version 1 API service.</summary>
    public class ApiService : Iris.Core.Api.ApiService, IApiService, Api.IApiService
    {
        /// <summary>Initializes a new instance of the <see cref="ApiService"/> class.</summary>
        /// <param name="repository">The repository.</param>
        /// <param name="currentUser">The current user.</param>
        /// <param name="authorizer">The authorizer.</param>
        /// <param name="logger">The logger.</param>
        /// <param name="settings">The settings.</param>
        public ApiService(IRepository repository,
            IApiCurrentUser currentUser,
            IApiAuthorizer authorizer,
            ILogger<Iris.Core.Api.IApiService> logger,
            ApplicationSettings settings)
            : base(repository, currentUser, authorizer, logger, settings)
        {
        }

        /// <summary>GetInstance method.</summary>
        /// <returns></returns>
        public InstanceDto GetInstance(string ip)
        {
            // Record 1 is the only instance this method reads; a missing row yields null rather
            // than an error.
            var instance = _repository.Get<Instance>(1);
            // Logged before the null check, so a lookup that finds nothing is still recorded, with
            // a null instance.
            Log<Instance>(104, instance, ip);

            if (instance == null)
            {
                return null;
            }

            return new InstanceDto(instance);
        }

        /// <summary>GetOrgs method.</summary>
        /// <returns></returns>
        public IEnumerable<OrgDto> GetOrgs(string ip)
        {
            // Because this method is an iterator, nothing here runs until the caller starts
            // enumerating, so both the log entry and the authorizer call are deferred.
            Log<Org>(105, ip);

            // Only orgs the authorizer returns are exposed; if it returns none, the caller gets an
            // empty sequence.
            var orgs = _apiAuthorizer.GetOrgs();
            foreach (var org in orgs)
            {
                yield return new OrgDto(org);
            }
        }

        /// <summary>Resource Headers list.</summary>
        /// <param name="orderedOffset">The ordered offset.</param>
        /// <returns></returns>
        public ResourceHeaderSetDto GetResourceHeaders(string ip, OrderedOffset orderedOffset)
        {
            // orderedOffset.ToString() throws on a null offset before any query is built.
            Log<Resource>(106, ip, orderedOffset.ToString());

            IQueryable<Resource> models = GetContextEntities<Resource>();

            return new ResourceHeaderSetDto(GetPage(models, orderedOffset), orderedOffset);
        }

        /// <summary>Resource Headers list.</summary>
        /// <param name="orgId">The organization id.</param>
        /// <param name="orderedOffset">The ordered offset.</param>
        /// <returns></returns>
        public ResourceHeaderSetDto GetResourceHeaders(string ip, int orgId, OrderedOffset orderedOffset)
        {
            Log<Resource>(107, ip, orgId.ToString(), orderedOffset.ToString());

            // An orgId of 1 switches the org filter off, so it returns the same set as the
            // overload without orgId. Any other id narrows the results to that org within the
            // current context.
            IQueryable<Resource> models = GetContextEntities<Resource>()
                .Where(r => orgId == 1 || r.OrgId == orgId);

            return new ResourceHeaderSetDto(GetPage(models, orderedOffset), orderedOffset);
        }

        /// <summary>Search Resource Headers.</summary>
        /// <param name="query">The search query.</param>
        /// <param name="orderedOffset">The ordered offset.</param>
        /// <returns></returns>
        public ResourceHeaderSetDto SearchResourceHeaders(string ip, string query, OrderedOffset orderedOffset)
        {
            // Calling ToString on query makes a null query throw here, before the search runs.
            Log<Resource>(108, ip, query.ToString(), orderedOffset.ToString());

            var models = SearchContextAssets<Resource>(query);

            return new ResourceHeaderSetDto(GetPage(models, orderedOffset), orderedOffset);
        }

        /// <summary>Search Resource Headers.</summary>
        /// <param name="orgId">The organization id.</param>
        /// <param name="query">The search query.</param>
        /// <param name="orderedOffset">The ordered offset.</param>
        /// <returns></returns>
        public ResourceHeaderSetDto SearchResourceHeaders(string ip, int orgId, string query, OrderedOffset orderedOffset)
        {
            Log<Resource>(109, ip, orgId.ToString(), query.ToString(), orderedOffset.ToString());

            // Same orgId 1 rule as the unsearched overloads. The filter is composed onto the
            // search query rather than applied in memory.
            var models = SearchContextAssets<Resource>(query)
                .Where(r => orgId == 1 || r.OrgId == orgId);

            return new ResourceHeaderSetDto(GetPage(models, orderedOffset), orderedOffset);
        }

        /// <summary>Search Resource Headers.</summary>
        /// <param name="query">The search query.</param>
        /// <param name="orderedOffset">The ordered offset.</param>
        /// <returns></returns>
        public ResourceHeaderSetDto SearchResourceHeaders(string ip, ResourceQuery query, OrderedOffset orderedOffset)
        {
            Log<Resource>(110, ip, query.ToString(), orderedOffset.ToString());

            // The structured query overloads have no orgId variant, so any org narrowing must come
            // from the query itself.
            var models = SearchContextAssets<Resource>(query);

            return new ResourceHeaderSetDto(GetPage(models, orderedOffset), orderedOffset);
        }

        /// <summary>Resource list.</summary>
        /// <param name="orderedOffset">The ordered offset.</param>
        /// <returns></returns>
        public ResourceSetDto GetResources(string ip, OrderedOffset orderedOffset)
        {
            Log<Resource>(111, ip, orderedOffset.ToString());

            IQueryable<Resource> models = GetContextEntities<Resource>();

            return new ResourceSetDto(GetPage(models, orderedOffset), orderedOffset);
        }

        /// <summary>Resource list.</summary>
        /// <param name="orgId">The organization id.</param>
        /// <param name="orderedOffset">The ordered offset.</param>
        /// <returns></returns>
        public ResourceSetDto GetResources(string ip, int orgId, OrderedOffset orderedOffset)
        {
            Log<Resource>(112, ip, orgId.ToString(), orderedOffset.ToString());

            IQueryable<Resource> models = GetContextEntities<Resource>()
                .Where(r => orgId == 1 || r.OrgId == orgId);

            return new ResourceSetDto(GetPage(models, orderedOffset), orderedOffset);
        }

        /// <summary>Search Resource list.</summary>
        /// <param name="query">The search query.</param>
        /// <param name="orderedOffset">The ordered offset.</param>
        /// <returns></returns>
        public ResourceSetDto SearchResources(string ip, string query, OrderedOffset orderedOffset)
        {
            Log<Resource>(113, ip, query, orderedOffset.ToString());

            var models = SearchContextAssets<Resource>(query);

            return new ResourceSetDto(GetPage(models, orderedOffset), orderedOffset);
        }

        /// <summary>Search Resource list.</summary>
        /// <param name="orgId">The organization id.</param>
        /// <param name="query">The search query.</param>
        /// <param name="orderedOffset">The ordered offset.</param>
        /// <returns></returns>
        public ResourceSetDto SearchResources(string ip, int orgId, string query, OrderedOffset orderedOffset)
        {
            Log<Resource>(114, ip, orgId.ToString(), query, orderedOffset.ToString());

            var models = SearchContextAssets<Resource>(query)
                .Where(r => orgId == 1 || r.OrgId == orgId);

            return new ResourceSetDto(GetPage(models, orderedOffset), orderedOffset);
        }

        /// <summary>Search Resource list.</summary>
        /// <param name="query">The search query.</param>
        /// <param name="orderedOffset">The ordered offset.</param>
        /// <returns></returns>
        public ResourceSetDto SearchResources(string ip, ResourceQuery query, OrderedOffset orderedOffset)
        {
            Log<Resource>(115, ip, query.ToString(), orderedOffset.ToString());

            var models = SearchContextAssets<Resource>(query);

            return new ResourceSetDto(GetPage(models, orderedOffset), orderedOffset);
        }

        /// <summary>Resource details.</summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public ResourceDto GetResource(string ip, int id)
        {
            // Reading through the context entities means an id outside the caller's context
            // returns null, just like an id that does not exist. SingleOrDefault throws if more
            // than one row matches.
            var model = GetContextEntities<Resource>()
                .Where(r => r.Id == id)
                .SingleOrDefault();
            // Logged even when nothing is found, with a null model.
            Log<Resource>(116, model, ip);

            if (model == null)
            {
                return null;
            }

            return new ResourceDto(model);
        }

        /// <summary>Resource definition details.</summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public Belrelin.Core.Api.V2.DefinitionResourceDto GetResourceDefinition(string ip, int id)
        {
            // Null comes back both when the resource is not found and when it has no definition.
            // Callers cannot tell these two cases apart.
            var model = GetContextEntities<Resource>()
                .Where(r => r.Id == id)
                .Select(r => r.Definition)
                .SingleOrDefault();
            // Logged under the definition type, not Resource, and logged before the null check.
            Log<DefinitionResource>(117, model, ip);

            if (model == null)
            {
                return null;
            }

            return new Belrelin.Core.Api.V2.DefinitionResourceDto(model);
        }
    }
}

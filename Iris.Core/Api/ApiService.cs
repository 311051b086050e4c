/*
 * Base for API services that limit queries to the organizations the current user may read.
 * GetContextEntities builds that org-filtered set, and both search helpers start from it. Keyword
 * searches use a LinqKit predicate on name or status name, with alias added for resources.
 * Structured AssetQuery searches expand their own expression. GetPage orders by Name and then
 * hands off to the base paging.
 */
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using LinqKit;
using Miroro.Common.Core.Api;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Iris.Core.Api
{
    public abstract class ApiService : ModelServiceBase<IApiService>, IApiService
    {
        protected IApiAuthorizer _apiAuthorizer;

        public ApiService(IRepository repository, IApiCurrentUser currentUser, IApiAuthorizer authorizer, ILogger<IApiService> logger, ApplicationSettings settings)
            : base(repository, authorizer, logger, new UserSettingsProvider<User, UserSetting>(repository, settings, currentUser))
        {
            // Keeps the authorizer as IApiAuthorizer so GetOrgs can be called on it.
            _apiAuthorizer = authorizer;
        }

        protected IQueryable<TModel> GetContextEntities<TModel>()
            where TModel : ModelBase, IModelOrg
        {
            // Only the ids of orgs the user can read are kept; entities whose OrgId is not among
            // them are dropped.
            var orgs = _apiAuthorizer.GetOrgs<TModel>((int)OperationType.Read).Select(o => o.Id);
            return _repository.GetAll<TModel>()
                .Where(m => orgs.Contains(m.OrgId));
        }

        protected IQueryable<TModel> GetPage<TModel>(IQueryable<TModel> models, OrderedOffset orderedOffset)
            where TModel : ModelBase, IModelEntity
        {
            OrdererList<TModel> orderer = new OrdererList<TModel>
            {
                new Orderer<TModel, string>(m => m.Name, true)
            };

            return base.GetPage(models, orderer, orderedOffset);
        }

        protected IQueryable<TAsset> SearchContextAssets<TAsset>(string query)
            where TAsset : Asset
        {
            return Search<TAsset>(GetContextEntities<TAsset>(), query, GetSearchPredicate<TAsset>);
        }

        protected IQueryable<TAsset> SearchContextAssets<TAsset>(AssetQuery query)
            where TAsset : Asset
        {
            // Expand inlines any nested expressions so the query provider can translate the
            // filter.
            return GetContextEntities<TAsset>()
                .Where(query.GetExpression<TAsset>().Expand());
        }

        private Expression<Func<TAsset, bool>> GetSearchPredicate<TAsset>(string keyword)
            where TAsset : Asset
        {
            var predicate = PredicateBuilder.New<TAsset>()
                .Or(m => m.Name.Contains(keyword))
                .Or(m => m.Status.Name.Contains(keyword));

            // The extra Resource clause needs a Resource-typed expression, so the predicate is
            // cast through object both ways; this works because TAsset is Resource here.
            if (typeof(TAsset) == typeof(Resource))
            {
                predicate = (object)GetSearchPredicate((object)predicate as Expression<Func<Resource, bool>>, keyword) as Expression<Func<TAsset, bool>>;
            }

            return predicate;
        }

        private Expression<Func<Resource, bool>> GetSearchPredicate(Expression<Func<Resource, bool>> orPredicate, string keyword)
        {
            // Adds an alias match to the name and status-name clauses.
            return orPredicate
                .Or(m => m.Alias.Contains(keyword));
        }
    }
}

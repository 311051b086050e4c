/*
 * Serves one paged list that merges resource definitions and position definitions into
 * DefinitionCombined rows. GetAll and Search each gather one queryable per definition type,
 * unfiltered or keyword-filtered, and pass the pair to GetPage. GetPage projects both into
 * DefinitionCombined, concatenates them and lets the base class apply the shared _orderers and the
 * offset. Keyword filtering builds an OR predicate over members common to both types, then adds
 * core-capability clauses through the type-specific overloads.
 */
namespace Belrelin.Core.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Data;
    using System.Linq;
    using System.Linq.Expressions;
    using LinqKit;
    using Newtonsoft.Json;
    using Miroro.Common.Core.Model;
    using Miroro.Common.Core.Infrastructure;
    using Miroro.Common.Core.Utility;
    using Belrelin.Core.Model;

    public abstract class DefinitionCombinedBaseService : ModelServiceBase<IDefinitionCombinedBaseService>, IDefinitionCombinedBaseService
    {
        /// <summary>
        /// Sort rules passed to the base GetPage; the constructor fills them with a single
        /// ascending orderer on Name, which both projected types share.
        /// </summary>
        protected readonly OrdererList<DefinitionCombined> _orderers;

        public DefinitionCombinedBaseService(IRepository repository, IAuthorizer authorizer, ILogger<IDefinitionCombinedBaseService> logger, IUserSettingsProvider settings)
            : base(repository, authorizer, logger, settings)
        {
            _orderers = new OrdererList<DefinitionCombined>()
            {
                new Orderer<DefinitionCombined, string>(m => m.Name, isAscending: true),
            };
        }

        /// <summary>
        /// Unfiltered listing: both full sets go to GetPage, so a page is drawn from resources and
        /// positions together.
        /// </summary>
        public IEnumerable<DefinitionCombined> GetAll(OrderedOffset orderedOffset)
        {
            var resources = GetContextEntities<Model.Resource.DefinitionResource>();
            var positions = GetContextEntities<Model.Position.DefinitionPosition>();

            return GetPage(resources, positions, orderedOffset);
        }

        /// <summary>
        /// Same path as GetAll, except each set is filtered by the query before the two are merged.
        /// </summary>
        public IEnumerable<DefinitionCombined> Search(string query, OrderedOffset orderedOffset)
        {
            var resources = SearchContextEntities<Model.Resource.DefinitionResource>(query);
            var positions = SearchContextEntities<Model.Position.DefinitionPosition>(query);

            return GetPage(resources, positions, orderedOffset);
        }

        /// <summary>
        /// Gets the unfiltered queryable set of TDef items, suitable to be passed to SearchContextEntities().  Supports base class of either Belrelin.Core.Model.Resource.DefinitionResource or Belrelin.Core.Model.Position.DefinitionPosition.
        /// </summary>
        protected virtual IQueryable<TDef> GetContextEntities<TDef>()
            where TDef : Definition
        {
            // Subclasses can override this to narrow the base set; SearchContextEntities starts
            // from it, so the narrowing also applies to searches.
            return _repository.GetAll<TDef>();
        }

        /// <summary>
        /// Filters queryable set of TDef items by query string, using the predicate from GetSearchPredicate().  Supports base class of either Belrelin.Core.Model.Resource.DefinitionResource or Belrelin.Core.Model.Position.DefinitionPosition.
        /// </summary>
        protected virtual IQueryable<TDef> SearchContextEntities<TDef>(string query)
            where TDef : Definition
        {
            // Base Search receives the unfiltered set and a function that turns a keyword into a
            // predicate via GetSearchPredicate.
            return Search(GetContextEntities<TDef>(), query, keyword => GetSearchPredicate<TDef>(keyword));
        }

        /// <summary>
        /// Creates predicate for filtering TDef items by keyword.  Searches Name, BrarotraId, Status, Category, CoreCapabilityPrimary and CoreCapabilitySecondary (and related MissionAreaCoreCapabilities).  Supports base class of either Belrelin.Core.Model.Resource.DefinitionResource or Belrelin.Core.Model.Position.DefinitionPosition.
        /// </summary>
        /// <typeparam name="TDef">Main model which has the specified properties.  Accepts DefinitionResource or DefinitionPosition.</typeparam>
        protected virtual Expression<Func<TDef, bool>> GetSearchPredicate<TDef>(string keyword)
            where TDef : Definition
        {
            // Starting from False makes the chain a pure OR: an entity matches when any clause
            // below is true, and with no clause added nothing would match. For example, keyword
            // "Fire" matches a row whose Category.Name is "Firefighting".
            var orPredicate = PredicateBuilder.False<TDef>();

            orPredicate = orPredicate.Or(m => m.Name.Contains(keyword));
            orPredicate = orPredicate.Or(m => m.FemaId.Contains(keyword));
            orPredicate = orPredicate.Or(m => m.Status.Name.Contains(keyword));
            orPredicate = orPredicate.Or(m => m.Category.Name.Contains(keyword));
            orPredicate = orPredicate.Or(m => m.CoreCapabilityPrimary.Name.Contains(keyword));
            // Also matches when any mission area linked to the primary core capability has a
            // parent whose Name contains the keyword.
            orPredicate = orPredicate.Or(m => m.CoreCapabilityPrimary.MissionAreas.Any(ma => ma.Parent.Name.Contains(keyword)));
            orPredicate = orPredicate.Or(m => m.CoreCapabilitySecondary.Name.Contains(keyword));
            orPredicate = orPredicate.Or(m => m.CoreCapabilitySecondary.MissionAreas.Any(ma => ma.Parent.Name.Contains(keyword)));

            // The generic clauses only reach Definition members, so the CoreCapabilities
            // collections are added per concrete type. Because TDef equals the tested type, each
            // cast is between identical types and does not yield null. For any other TDef, only
            // the common clauses are returned.
            if (typeof(TDef) == typeof(Model.Position.DefinitionPosition))
            {
                orPredicate = GetSearchPredicate(orPredicate as Expression<Func<Model.Position.DefinitionPosition, bool>>, keyword) as Expression<Func<TDef, bool>>;
            }
            else if (typeof(TDef) == typeof(Model.Resource.DefinitionResource))
            {
                orPredicate = GetSearchPredicate(orPredicate as Expression<Func<Model.Resource.DefinitionResource, bool>>, keyword) as Expression<Func<TDef, bool>>;
            }

            return orPredicate;
        }

        /// <summary>
        /// Adds predicates for filtering a DefinitionPosition model by keyword.  Searches CoreCapabilities Names and their MissionArea Names.
        /// </summary>
        protected virtual Expression<Func<Model.Position.DefinitionPosition, bool>> GetSearchPredicate(Expression<Func<Model.Position.DefinitionPosition, bool>> orPredicate, string keyword)
        {
            // Matches a position when any of its core-capability join rows has a Join whose Name
            // contains the keyword. The next clause checks the mission-area parents of those same
            // capabilities.
            orPredicate = orPredicate.Or(m => m.CoreCapabilities.Any(dpcc => dpcc.Join.Name.Contains(keyword)));
            orPredicate = orPredicate.Or(m => m.CoreCapabilities.Any(dpcc => dpcc.Join.MissionAreas.Any(ma => ma.Parent.Name.Contains(keyword))));

            return orPredicate;
        }

        /// <summary>
        /// Adds predicates for filtering a DefinitionResource model by keyword.  Searches CoreCapabilities Names and their MissionArea Names.
        /// </summary>
        protected virtual Expression<Func<Model.Resource.DefinitionResource, bool>> GetSearchPredicate(Expression<Func<Model.Resource.DefinitionResource, bool>> orPredicate, string keyword)
        {
            // Same two clauses as the position overload, applied over the resource's
            // CoreCapabilities join rows.
            orPredicate = orPredicate.Or(m => m.CoreCapabilities.Any(drcc => drcc.Join.Name.Contains(keyword)));
            orPredicate = orPredicate.Or(m => m.CoreCapabilities.Any(drcc => drcc.Join.MissionAreas.Any(ma => ma.Parent.Name.Contains(keyword))));

            return orPredicate;
        }

        /// <summary>
        /// Creates final queryable set of DefinitionCombined to get the requested "page" of DefinitionCombined.
        /// </summary>
        protected virtual IQueryable<DefinitionCombined> GetPage(IQueryable<Model.Resource.DefinitionResource> resources, IQueryable<Model.Position.DefinitionPosition> positions, OrderedOffset orderedOffset)
        {
            // The descriptions are looked up once, outside the projection, so each projected row
            // only copies a captured string.
            var type = typeof(DefinitionCombinedType);
            var resourceType = type.GetDescription(DefinitionCombinedType.Resource.ToString());
            var positionType = type.GetDescription(DefinitionCombinedType.Position.ToString());

            // Both projections fill the same DefinitionCombined members and differ only in Type
            // and TypeName. FemaId lands in BrarotraId. Concat keeps every row of both sets, and
            // an Id alone does not say which set a row came from; Type does.
            var all = resources.Select(dr => new DefinitionCombined()
                {
                    Type = DefinitionCombinedType.Resource,
                    TypeName = resourceType,
                    Id = dr.Id,
                    BrarotraId = dr.FemaId,
                    Name = dr.Name,
                    Tier = dr.Tier,
                    IsPublished = dr.IsPublished,
                    Status = dr.Status,
                    Category = dr.Category,
                    CoreCapabilityPrimary = dr.CoreCapabilityPrimary
                })
                .Concat(positions.Select(dp => new DefinitionCombined()
                {
                    Type = DefinitionCombinedType.Position,
                    TypeName = positionType,
                    Id = dp.Id,
                    BrarotraId = dp.FemaId,
                    Name = dp.Name,
                    Tier = dp.Tier,
                    IsPublished = dp.IsPublished,
                    Status = dp.Status,
                    Category = dp.Category,
                    CoreCapabilityPrimary = dp.CoreCapabilityPrimary
                }));

            // Ordering and offset are applied after the merge, so one page can mix resources and
            // positions.
            return base.GetPage(all, _orderers, orderedOffset);
        }
    }
}

using LinqKit;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace Belrelin.Core.Model.Resource
{
    /// <summary>
    /// Provides CRUD management service functions for <see cref="Capability"/>.
    /// </summary>
    public class CapabilityService : ModelEntityService<Capability, ICapabilityService>, ICapabilityService, INationalTierReferenceService<Capability>, IImportHandler
    {
        /// <summary>
        /// The component and metric services are used only in UpdateUnifiedReferences, to store
        /// referenced Component and Metric models.
        /// </summary>
        private readonly IComponentService _componentService;
        private readonly IMetricService _metricService;

        /// <summary>
        /// Initializes a new instance of <see cref="CapabilityService"/> for the specific repository, authorizer, logger, and settings instance.
        /// </summary>
        /// <param name="repository">Holds an instance of the data repository used for storing model entities.</param>
        /// <param name="authorizer">Holds an instance of the authorizer used for determining authorization of users for actions on a model entity or the model service itself.</param>
        /// <param name="logger">Holds an instance of the logger used for logging actions performed on models handled by this service.</param>
        /// <param name="settings">Holds an instance of the user settings used for application-dependent behaviors recognized by a user across multiple site instances.</param>
        /// <param name="componentService">Serves as a service reference for the handling of models that exist externally to this model service at the model, <see cref="Component"/>.</param>
        /// <param name="metricService">Serves as a service reference for the handling of models that exist externally to this model service at the model, <see cref="Metric"/>.</param>
        public CapabilityService(IRepository repository, IAuthorizer authorizer, ILogger<ICapabilityService> logger, IUserSettingsProvider settings, IComponentService componentService, IMetricService metricService)
            : base(repository, authorizer, logger, settings)
        {
            _componentService = componentService;
            _metricService = metricService;

            //  Represents the preferred active default sorting rules.
            _orderers.Clear();
            // The base orderers are cleared first, so only these apply. Component name is the
            // first sort key, then metric name, then Ability.
            _orderers.Add(new Orderer<Capability, string>(m => m.Component.Name, true));
            _orderers.Add(new Orderer<Capability, string>(m => m.Metric.Name, true));
            _orderers.Add(new Orderer<Capability, string>(m => m.Ability, true));
        }

        /// <summary>
        /// Adds a model and reuses any existing model with the same Component, Metric and Capability.
        /// </summary>
        /// <param name="model">Model to add.</param>
        /// <returns></returns>
        public override Capability Add(Capability model)
        {
            //  Make sure we're authorized before anything else.
            AssertPermission((int)OperationType.Create, model);

            //  Basic model logic handling may continue.
            model = AddInternal(model);
            // AddInternal runs with isUnified false, so an existing Capability with the same
            // ComponentId, MetricId and Ability is returned instead of a new row. The permission
            // check still applies when a match is returned.
            return model;
        }

        /// <summary>
        /// Updates a model and handles any unique name requirements of the model service.  Throws a NationalTierReferenceException
        /// when the model is referenced by a published National Tier definition.
        /// </summary>
        /// <param name="model">Model to update.</param>
        /// <returns></returns>
        /// <exception cref="NationalTierReferenceException">Thrown when this item is the subject of a National Tier reference.</exception>
        public override Capability Update(Capability model)
        {
            // Same as Update(model, false): the edit is refused while any published National Tier
            // definition uses this Capability.
            return Update(model, false);
        }

        /// <summary>
        /// Updates a model and handles any unique name requirements of the model service.  Throws a NationalTierReferenceException
        /// when the model is referenced by a published National Tier definition.
        /// </summary>
        /// <param name="model">Model to update.</param>
        /// <returns></returns>
        /// <exception cref="NationalTierReferenceException">Thrown when this item is the subject of a National Tier reference.</exception>
        public override Capability UpdateUnified(Capability model)
        {
            return UpdateUnified(model, false);
        }

        /// <summary>
        /// Gets any references in the case of a Capability's National Tier Definitions.
        /// </summary>
        /// <param name="id">Id of the model being searched for National Tier References.</param>
        /// <returns></returns>
        public IEnumerable<Definition> GetNationalTierReferences(int id)
        {
            // Only definitions that are both National Tier and published count. The query is
            // deferred, and the update paths read it only through Any().
            var results = from drc in _repository.GetAll<DefinitionResourceCapability>()
                          let dr = drc.Parent
                          where drc.CapabilityId == id && dr.Tier == Tier.National && dr.IsPublished
                          orderby dr.Name
                          select dr;

            return results;
        }

        /// <summary>
        /// Updates a model and handles any unique name requirements of the model service.  Throws a NationalTierReferenceException
        /// when the model is referenced by a published National Tier definition.
        /// </summary>
        /// <param name="model">Model to update.</param>
        /// <param name="forceNationalTierUpdate">Indicates whether or not the update will be forced with the concept that any National Tier references will
        /// need to be handled by the calling code outside of this service.</param>
        /// <returns></returns>
        /// <exception cref="NationalTierReferenceException">Thrown when this item is the subject of a National Tier reference.</exception>
        public Capability Update(Capability model, bool forceNationalTierUpdate)
        {
            //  If we find that this Capability already belongs to one of many National Tier Definitions...
            if (!forceNationalTierUpdate && GetNationalTierReferences(model.Id).Any())
            {
                //  ...block the edit because it will affect a published Definition that has already been applied.
                throw new NationalTierReferenceException("Item is referenced by a published National Tier definition.");
            }

            //  We can continue.
            return base.Update(model);
        }

        /// <summary>
        /// Passing true skips the National Tier check. Any such references must then be handled by
        /// the caller.
        /// </summary>
        public Capability UpdateUnified(Capability model, bool forceNationalTierUpdate)
        {
            //  If we find that this Capability already belongs to one of many National Tier Definitions...
            if (!forceNationalTierUpdate && GetNationalTierReferences(model.Id).Any())
            {
                //  ...block the edit because it will affect a published Definition that has already been applied.
                throw new NationalTierReferenceException("Item is referenced by a published National Tier definition.");
            }

            //  We can continue.
            return base.UpdateUnified(model);
        }

        /// <summary>
        /// Gets a collection of <see cref="Component"/> models.
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerable<Component> GetComponents()
        {
            //  Make sure we're authorized before anything else.
            _authorizer.AssertPermission<Component>((int)OperationType.Read);

            //  Basic model logic handling may continue.
            return _repository.GetAll<Component>().OrderBy(m => m.Name);
        }

        /// <summary>
        /// Gets a collection of <see cref="Metric"/> models.
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerable<Metric> GetMetrics()
        {
            //  Make sure we're authorized before anything else.
            _authorizer.AssertPermission<Metric>((int)OperationType.Read);

            //  Basic model logic handling may continue.
            return _repository.GetAll<Metric>().OrderBy(m => m.Name);
        }

        /// <summary>
        /// Handles the import portion of a model being imported by implementing the IImportHandler.  This provides a method of allowing the model service
        /// to externally handle import for a given model via its own logic.  The handler should do whatever is necessary to resolve child models internally
        /// within the handler and ensure that related models do not call upon the ImportModelManager to add more child models.  The idea is that this import
        /// handler control the models at the parent/child level.  Any access to ImportModelManager can also provide for import handling of models at the
        /// ImportModelTypeMetaData level that would be related to the model, but because the service is designed to handle things at the parent and child level,
        /// the child level may still be included here (used when Exporting).
        /// 
        /// KEY NOTE: It's important to make sure the IImportHandler uses ImportHandler<TModel> or another already existing and managed IImportHandler to handle certain responsibilities:
        ///             1)  The IImportHandler will make sure the model is not of ModelInternal.IsInternal = true and is not a duplicate of another model already in the database.
        ///             2)  The IImportHandler will handle generic source Id to target Id mapping from one model to another.
        ///         These are very important in keeping the import manager, results, and source Id to target Id map intact.  Other than that, all other responsibility and control is up
        ///         to the model service and how it wishes to interact.
        ///         
        ///         The import handler then needs to also always use the IModelHandler manager to GetModelTypeMetaData to ensure the model type and identifier are mapped properly. IModelMetaData.GetId will return the target Id from the current source Id.  GetModelMetaData always returns the source Id after the handler is done.
        /// </summary>
        /// <param name="model">Model to import.</param>
        /// <param name="manager">Reference to the import model manager used in calling up Import handlers.</param>
        /// <param name="modelTypeMeta">Reference to model meta data related to the current model being passed in.  This is a convenience to prevent having to lookup the meta data in the manager.</param>
        /// <returns></returns>
        public ModelBase Import(ImportModelManager manager, ImportModelTypeMetaData modelTypeMeta, ModelBase model)
        {
            //  Validations
            if (model == null || !(model is Capability)) { throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(Capability).Name); }

            //  Imports and uses the intances of ImportHandler<T> directly for basic importation.  These types are child specific, I'm telling
            //  the generic handler keep workin' it for me...
            var importHandler = new ImportHandler<Capability>(_repository, _authorizer);

            //  Call up the Component import handler
            var capability = (Capability)model;

            //  Call up ImportHandler
            int? componentId = (manager.GetModelTypeMetaData(typeof(Component)).GetId(capability.ComponentId));
            // GetId turns the ids from the import source into ids in the target database, so the
            // match below compares against target rows.
            int? metricId = (manager.GetModelTypeMetaData(typeof(Metric)).GetId(capability.MetricId));

            // Two null abilities match each other, and other abilities are compared with
            // OrdinalIgnoreCase. SingleOrDefault throws when more than one row matches, so this
            // relies on the Component, Metric and Ability combination staying unique.
            var match = _repository.GetAll<Capability>().Where(c =>
                c.ComponentId == componentId
                && c.MetricId == metricId
                && (c.Ability == null && capability.Ability == null || c.Ability.Equals(capability.Ability, StringComparison.OrdinalIgnoreCase))
            ).SingleOrDefault();
            if (match != null)
            {
                // The existing row is reused. ReuseSkipChildren is given both the source id and
                // the matched id, and the info message records the reuse in the import results.
                modelTypeMeta.ReuseSkipChildren(capability.Id, match.Id);
                modelTypeMeta.Results.InfoMessages.Add("Used existing Capability: " + capability.Name);
                return match;
            }
            else
            {
                // With no match, the generic ImportHandler takes over. Per the summary above, it
                // checks for internal models and duplicates and maps the source id to the target
                // id.
                return importHandler.Import(manager, modelTypeMeta, model);
            }
        }

        /// <summary>
        /// Builds a predicate matching the keyword against the Component name, Metric name or Capability.
        /// </summary>
        /// <param name="keyword">Keyword to search for.</param>
        /// <returns></returns>
        protected override Expression<Func<Capability, bool>> GetSearchPredicate(string keyword)
        {
            // Starting from False makes the chain of Or calls a match-any test. The keyword may
            // hit the component name, the metric name or Ability.
            var predicate = PredicateBuilder.False<Capability>();
            predicate = predicate.Or(m => m.Component.Name.Contains(keyword));
            predicate = predicate.Or(m => m.Metric.Name.Contains(keyword));
            predicate = predicate.Or(m => m.Ability.Contains(keyword));
            return predicate;
        }

        /// <summary>
        /// Adds a new instance of a model to the <see cref="ModelSet{TModel}"/> and otherwise acknowledges additional model service requirements per
        /// the inheriting model service type. Model entities are first filtered with any existing object with the (ComponentId, MetricId & Ability)
        /// combination.
        /// </summary>
        /// <param name="model">Model being added.</param>
        /// <returns></returns>
        protected override Capability AddInternal(Capability model, bool isUnified = false)
        {
            //  If the target model service API is designed for masters...
            if (isUnified && model.Component != null && model.Component.Name != null && model.Metric != null && model.Metric.Name != null)
            {
                //  ...always filter using the name of the target within a master copy.
                var match = _repository.GetAll<Capability>().Where(c =>
                    c.Component.Name.Equals(model.Component.Name, StringComparison.OrdinalIgnoreCase)
                    && c.Metric.Name.Equals(model.Metric.Name, StringComparison.OrdinalIgnoreCase)
                    && (c.Ability == null && model.Ability == null || c.Ability.Equals(model.Ability, StringComparison.OrdinalIgnoreCase))
                ).FirstOrDefault();

                //  If we found a match, just return that as the result.
                if (match != null) { return match; }
            }
            //  ...otherwise we're dealing with master or isolated branch copies...
            else
            {
                //  ...with master and isolated branches, filter using the ID of the target.
                var match = _repository.GetAll<Capability>().Where(c =>
                    c.ComponentId == model.ComponentId
                    && c.MetricId == model.MetricId
                    && (c.Ability == null && model.Ability == null || c.Ability.Equals(model.Ability, StringComparison.OrdinalIgnoreCase))
                ).FirstOrDefault();

                //  If we found a match, just return that as the result.
                if (match != null) { return match; }
            }

            //  ...continue as we would and allow basic model object behaviors to handle it.
            model = base.AddInternal(model, isUnified);

            //  Log this custom action.
            Log((int)LogEvent.Create, model);

            //  Return the results.
            return model;
        }

        /// <summary>
        /// Refuses an update when another Capability, found by Id other than this one, already has
        /// the same Component, Metric and Ability. Unified updates compare component and metric
        /// names when both are present, and other updates compare ids. A conflict throws a plain
        /// Exception before the base update runs.
        /// </summary>
        protected override Capability UpdateInternal(Capability model, Capability modelOrig, bool isUnified = false)
        {
            // Holds one true per conflicting row. Only Any() is evaluated, so at most a single row
            // is read.
            IEnumerable<bool> existing;
            //  If the target model service API is designed for masters...
            if (isUnified && model.Component != null && model.Component.Name != null && model.Metric != null && model.Metric.Name != null)
            {
                //  ...always filter using the name of the target within a master copy...
                existing = _repository.GetAll<Capability>().Where(c =>
                     c.Id != model.Id
                    && c.Component.Name.Equals(model.Component.Name, StringComparison.OrdinalIgnoreCase)
                    && c.Metric.Name.Equals(model.Metric.Name, StringComparison.OrdinalIgnoreCase)
                    && (c.Ability == null && model.Ability == null || c.Ability.Equals(model.Ability, StringComparison.OrdinalIgnoreCase))
                ).Select(c => true);
            }
            //  ...otherwise we're dealing with master or isolated branch copies...
            else
            {
                //  ...with master and isolated branches, filter using the ID of the target...
                existing = _repository.GetAll<Capability>().Where(c =>
                     c.Id != model.Id
                    && c.ComponentId == model.ComponentId
                    && c.MetricId == model.MetricId
                    && (c.Ability == null && model.Ability == null || c.Ability.Equals(model.Ability, StringComparison.OrdinalIgnoreCase))
                ).Select(c => true);
            }

            //  If the modified model has a unique component name value that is already in use by another Capability...
            if (existing.Any())
            {
                //  ...report that more changes are needed.
                throw new Exception("Another Capability exists with the same Component, Metric, Capability.");
            }
            else
            {
                //  ...otherwise, may continue.
                return base.UpdateInternal(model, modelOrig, isUnified);
            }
        }

        /// <summary>
        /// The base references are resolved first. The component and metric are then stored through
        /// their own services, and the ids that come back replace the foreign keys.
        /// </summary>
        protected override Capability UpdateUnifiedReferences(Capability model)
        {
            model = base.UpdateUnifiedReferences(model);

            // Only update Component's reference if the master value does not exists by calling the service directly
            // This method also updates branch values which we do not want here yet.
            if (model.Component != null)
            {
                model.Component = _componentService.Add(model.Component);
                // Keeps the foreign key in step with the entity returned by Add, so the saved
                // Capability points at that component.
                model.ComponentId = model.Component.Id;
            }
            // A null Metric leaves MetricId unchanged. The same holds for Component above.
            if (model.Metric != null)
            {
                model.Metric = _metricService.Add(model.Metric);
                model.MetricId = model.Metric.Id;
            }
            return model;
        }
    }
}

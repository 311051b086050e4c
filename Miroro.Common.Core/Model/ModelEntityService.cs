using LinqKit;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Miroro.Common.Core.Model
{
    /// <summary>
    /// An abstract service class providing the basis for providing access to a repository of data models.
    /// </summary>
    /// <typeparam name="TTarget">Target model type.</typeparam>
    /// <typeparam name="TModel">The model type.</typeparam>
    /// <typeparam name="TLog">The log model type.</typeparam>
    public class ModelEntityService<TTarget, TModel, TLog>
        : ModelService<TTarget, TModel, TLog>, IModelEntityService<TModel>
        where TTarget : ModelBase, IModelEntity
        where TModel : ModelBase, IModelEntity, new()
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelEntityService{TTarget,TModel,TLog}"/> class.
        /// </summary>
        /// <param name="repository">A repository.</param>
        /// <param name="authorizer">An authorizer.</param>
        /// <param name="logger">A logger.</param>
        /// <param name="settings">User settings.</param>
        /// <exception cref="System.ArgumentNullException">
        /// repository
        /// or
        /// authorizer
        /// or
        /// logger
        /// or
        /// settings
        /// </exception>
        /// <exception cref="System.ArgumentException">Model type is not sortable;modelType</exception>
        public ModelEntityService(IRepository repository, IAuthorizer authorizer, ILogger<TLog> logger, IUserSettingsProvider settings)
            : base(repository, authorizer, logger, settings)
        {
            // Every entity service orders by Name. This orderer is added after any the base
            // constructor registered.
            _orderers.Add(new Orderer<TModel, String>(m => m.Name));
        }

        #endregion

        #region Model Events

        /// <summary>
        /// Occurs before adding a model.
        /// </summary>
        public event EventHandler<ModelEventArgs<TModel>> Adding;

        /// <summary>
        /// Occurs after a model was added.
        /// </summary>
        public event EventHandler<ModelEventArgs<TModel>> Added;

        /// <summary>
        /// Occurs before updating a model.
        /// </summary>
        public event EventHandler<ModelUpdateEventArgs<TModel>> Updating;

        /// <summary>
        /// Occurs after a model was updated.
        /// </summary>
        public event EventHandler<ModelUpdateEventArgs<TModel>> Updated;

        /// <summary>
        /// Occurs before removing a model.
        /// </summary>
        public event EventHandler<ModelEventArgs<TModel>> Removing;

        /// <summary>
        /// Occurs after a model was removed.
        /// </summary>
        public event EventHandler<ModelEventArgs<TModel>> Removed;

        #endregion

        #region Implementation of IModelServiceBase<TModel>

        /// <summary>
        /// Gets all models in the repository.
        /// </summary>
        /// <returns>The models in the repository.</returns>
        /// <exception cref="System.ArgumentNullException">orderAndOffset</exception>
        /// <exception cref="System.ArgumentException">Model type is not sortable</exception>
        public virtual IEnumerable<TModel> GetAll()
        {
            // Only a type-level Read check applies here; single entities are not checked. The
            // query is passed on unexecuted to Order.
            var entities = GetContextEntities();
            return Order(entities);
        }

        /// <summary>
        /// Gets all models in the repository.
        /// </summary>
        /// <param name="orderedOffset">The ordered offset to get.</param>
        /// <returns>The models in the repository.</returns>
        /// <exception cref="System.ArgumentNullException">orderAndOffset</exception>
        /// <exception cref="System.ArgumentException">Model type is not sortable</exception>
        public virtual IEnumerable<TModel> GetAll(OrderedOffset orderedOffset)
        {
            // Paging and ordering come from orderedOffset through GetPage.
            var entities = GetContextEntities();
            return GetPage(entities, orderedOffset);
        }

        /// <summary>
        /// Searches for models in the repository based on the specified query.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns>The models in the repository matching the query.</returns>
        /// <exception cref="System.ArgumentNullException">query</exception>
        /// <exception cref="System.ArgumentException">query
        /// or
        /// Model type is not sortable</exception>
        public virtual IEnumerable<TModel> Search(string query)
        {
            // The query is filtered through GetSearchPredicate, which overrides can widen.
            var entities = SearchContextEntities(query);
            return Order(entities);
        }

        /// <summary>
        /// Gets the models in the repository based on the specified query.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="orderedOffset">The ordered offset to get.</param>
        /// <returns>The models in the repository matching the query.</returns>
        /// <exception cref="System.ArgumentNullException">orderAndOffset</exception>
        /// <exception cref="System.ArgumentException">query
        /// or
        /// Model type is not sortable</exception>
        public virtual IEnumerable<TModel> Search(string query, OrderedOffset orderedOffset)
        {
            var entities = SearchContextEntities(query);
            return GetPage(entities, orderedOffset);
        }

        /// <summary>
        /// Gets the model in the repository with the specified key value.
        /// </summary>
        /// <param name="id">The model id.</param>
        /// <returns>The model in the repository.</returns>
        public virtual TModel Get(int id)
        {
            // Existence is checked before permission, so an unknown id throws not-found whatever
            // the caller's rights.
            var model = GetSafe(id);
            AssertPermission((int)OperationType.Read, model);
            return model;
        }

        /// <summary>
        /// Gets the model in the repository with the specified model name.
        /// </summary>
        /// <param name="name">The model name.</param>
        /// <returns>The model in the repository.</returns>
        public virtual TModel Get(string name)
        {
            var model = GetSafe(name);
            AssertPermission((int)OperationType.Read, model);
            return model;
        }

        /// <summary>
        /// Adds the specified model to the repository.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>The model added to the repository.</returns>
        /// <exception cref="System.ArgumentNullException">If the specified model is null.</exception>
        public virtual TModel Add(TModel model)
        {
            // Create permission is judged against the incoming unsaved model.
            AssertPermission((int)OperationType.Create, model);
            model = AddInternal(model);
            // Logged only after AddInternal has saved. A failed save throws and leaves no log
            // entry.
            Log((int)LogEvent.Create, model);
            return model;
        }

        /// <summary>
        /// Adds the unified (and necessary related) model(s) to the repository.
        /// </summary>
        /// <param name="model">The unified model.</param>
        /// <returns>The model added to the repository.</returns>
        /// <exception cref="System.ArgumentNullException">If the specified model is null.</exception>
        public virtual TModel AddUnified(TModel model)
        {
            AssertPermission((int)OperationType.Create, model);
            // The unified path passes the model through UpdateUnifiedReferences and stores it with
            // AddFull instead of Add.
            model = AddInternal(model, true);
            Log((int)LogEvent.Create, model);
            return model;
        }

        /// <summary>
        /// Updates the specified model in the repository.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>The model updated in the repository.</returns>
        /// <exception cref="System.ArgumentNullException">If the specified model is null.</exception>
        public virtual TModel Update(TModel model)
        {
            // The original is loaded by the incoming Id. The authorizer receives both the stored
            // and the new model so it can judge the change itself.
            var modelOrig = GetSafe(model.Id);
            AssertPermission((int)OperationType.Update, modelOrig, model);
            model = UpdateInternal(model, modelOrig);
            Log((int)LogEvent.Update, model);
            return model;
        }

        /// <summary>
        /// Updates the unified (and necessary related) model(s) in the repository.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>The model updated in the repository.</returns>
        /// <exception cref="System.ArgumentNullException">If the specified model is null.</exception>
        public virtual TModel UpdateUnified(TModel model)
        {
            var modelOrig = GetSafe(model.Id);
            AssertPermission((int)OperationType.Update, modelOrig, model);
            model = UpdateInternal(model, modelOrig, true);
            Log((int)LogEvent.Update, model);
            return model;
        }

        /// <summary>
        /// Removes the model in the repository with the specified key value.
        /// </summary>
        /// <param name="id">The model id.</param>
        /// <returns>The model removed from the repository.</returns>
        public virtual TModel Remove(int id)
        {
            var model = GetSafe(id);
            AssertPermission((int)OperationType.Delete, model);
            // Delete permission is checked against the stored row, not against any caller-supplied
            // instance.
            model = RemoveInternal(model);
            Log((int)LogEvent.Delete, model);
            return model;
        }

        /// <summary>
        /// Removes the specified model from the repository.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>The model removed from the repository.</returns>
        public virtual TModel Remove(TModel model)
        {
            // Only Id is taken from the passed model; the stored row is reloaded.
            return Remove(model.Id);
        }

        /// <summary>
        /// Permission is checked against the instance passed in, which is not reloaded. Only
        /// Information events are returned.
        /// </summary>
        public virtual IEnumerable<Log> GetLogs(TModel model)
        {
            AssertPermission((int)OperationType.Read, model);

            return _logger.GetAll(model, LogEventType.Information);
        }

        #endregion

        #region Model Safety Methods

        /// <summary>
        /// Fetches the specified model by key ids; throwing an exception if something went wrong.
        /// </summary>
        /// <param name="id">The data model identifier.</param>
        /// <returns>Model with the specified model id.</returns>
        /// <exception cref="System.Exception">Unable to safely fetch a data model instance with the specified key id.</exception>
        protected virtual TModel GetSafe(int id)
        {
            // Throws rather than returning null; every Get, Update and Remove relies on a non-null
            // result.
            var entity = _repository.Get<TModel>(id);
            if (entity == null)
            {
                throw new Exception(String.Format("Data model ({0}) not found in repository with key value(s): {1}", typeof(TModel).Name, id));
            }
            return entity;
        }

        /// <summary>
        /// Fetches the specified model by name; throwing an exception if something went wrong.
        /// </summary>
        /// <param name="name">The model name.</param>
        /// <returns>Model with the specified model name.</returns>
        /// <exception cref="System.Exception">Unable to safely fetch a data model instance with the specified key id.</exception>
        protected virtual TModel GetSafe(string name)
        {
            // Uses the repository's name lookup and throws when no entity carries that name.
            var entity = _repository.GetByName<TModel>(name);
            if (entity == null)
            {
                throw new Exception(String.Format("Data model ({0}) not found in repository with name value: {1}", typeof(TModel).Name, name));
            }
            return entity;
        }

        #endregion

        #region Entity Query Builder Methods

        /// <summary>
        /// Gets all entities/databases this service has permission to see.
        /// </summary>
        /// <returns>Entities database this service has permission to see.</returns>
        protected virtual IQueryable<TModel> GetContextEntities()
        {
            // Every list and search query passes through here, so this type-level Read check
            // guards all of them. Overrides that narrow visibility must keep the check.
            AssertPermission((int)OperationType.Read);
            return _repository.GetAll<TModel>();
        }

        /// <summary>
        /// Gets all entities/databases this service has permission to see (w/ matching specified keywords/text value).
        /// </summary>
        /// <param name="query">Query to filter by.</param>
        /// <returns>Entities database this service has permission to see.</returns>
        protected virtual IQueryable<TModel> SearchContextEntities(string query)
        {
            // The base Search combines one predicate per keyword, each built by
            // GetSearchPredicate.
            return Search(GetContextEntities(), query, GetSearchPredicate);
        }

        /// <summary>
        /// Gets the search predicate for the specified keyword.
        /// </summary>
        /// <param name="keyword">The single search keyword to find.</param>
        /// <returns>The search predicate.</returns>
        protected virtual Expression<Func<TModel, bool>> GetSearchPredicate(string keyword)
        {
            // Starting from New lets the first Or become the whole predicate. Overrides add
            // further fields with more Or calls.
            var filter = PredicateBuilder.New<TModel>();
            filter = filter.Or(m => m.Name.Contains(keyword));
            return filter;
        }

        #endregion

        #region Model Add/Update/Remove Methods

        /// <summary>
        /// Adds the model in the repository.
        /// </summary>
        /// <param name="model">The model to add.</param>
        /// <param name="isUnified">Flag indicating whether or not this is a unified add (i.e., forcing API to add full model)/sub model management services.</param>
        /// <returns>The added model.</returns>
        protected virtual TModel AddInternal(TModel model, bool isUnified = false)
        {
            OnAdding(model, isUnified);
            if (isUnified)
            {
                // References are resolved before AddFull, so AddFull receives the model returned
                // by UpdateUnifiedReferences.
                model = UpdateUnifiedReferences(model);
                model = _repository.AddFull(model);
            }
            else
                model = _repository.Add(model);
            OnAdded(model, isUnified);

            // A single Save commits the add together with anything event handlers changed.
            _repository.Save();
            return model;
        }

        /// <summary>
        /// Updates the model in the repository.
        /// </summary>
        /// <param name="model">The model to update.</param>
        /// <param name="modelOrig">The original model value (if different).</param>
        /// <param name="isUnified">Flag indicating whether or not this is a unified update (i.e., replacing model) or update/sub model management services.</param>
        /// <returns>The updated model.</returns>
        protected virtual TModel UpdateInternal(TModel model, TModel modelOrig, bool isUnified = false)
        {
            OnUpdating(modelOrig, model, isUnified);
            if (isUnified)
            {
                model = UpdateUnifiedReferences(model);
                // The unified path replaces the model with UpdateFull. The plain path below uses
                // Update.
                model = _repository.UpdateFull(model);
            }
            else
                model = _repository.Update(model);
            OnUpdated(modelOrig, model, isUnified);

            // Updated handlers run before this Save, so a handler that throws stops the commit.
            _repository.Save();
            return model;
        }

        /// <summary>
        /// Removes the model from the repository.
        /// </summary>
        /// <param name="model">The model to remove.</param>
        /// <returns>The removed model.</returns>
        protected virtual TModel RemoveInternal(TModel model)
        {
            OnRemoving(model);
            // The repository's return value is not used; the instance passed in is returned.
            _repository.Remove(model);
            OnRemoved(model);

            _repository.Save();
            return model;
        }

        /// <summary>
        /// Sets model references to their unified/tracked instance.
        /// </summary>
        /// <param name="model">The model to update the references of.</param>
        /// <returns>Model with updated references.</returns>
        protected virtual TModel UpdateUnifiedReferences(TModel model)
        {
            // No-op by default. Subclasses override it to swap references before AddFull or
            // UpdateFull.
            return model;
        }

        #endregion

        #region Event Trigger Methods

        /// <summary>
        /// Occurs before adding a model.
        /// </summary>
        /// <param name="model">The model being added.</param>
        protected virtual void OnAdding(TModel model, bool isUnified = false)
        {
            var adding = Adding;
            if (adding != null) adding(this, new ModelEventArgs<TModel>(model, isUnified));
        }

        /// <summary>
        /// Occurs after a model was added.
        /// </summary>
        /// <param name="model">The model that was added.</param>
        protected virtual void OnAdded(TModel model, bool isUnified = false)
        {
            var added = Added;
            if (added != null) added(this, new ModelEventArgs<TModel>(model, isUnified));
        }

        /// <summary>
        /// Occurs before updating a model.
        /// </summary>
        /// <param name="modelOrig">The original model being updated.</param>
        /// <param name="modelNew">The new model to update.</param>
        protected virtual void OnUpdating(TModel modelOrig, TModel modelNew, bool isUnified = false)
        {
            var updating = Updating;
            if (updating != null) updating(this, new ModelUpdateEventArgs<TModel>(modelOrig, modelNew, isUnified));
        }

        /// <summary>
        /// Occurs after a model was updated.
        /// </summary>
        /// <param name="modelOrig">The original model updated.</param>
        /// <param name="modelNew">The new model that was updated.</param>
        protected virtual void OnUpdated(TModel modelOrig, TModel modelNew, bool isUnified = false)
        {
            var updated = Updated;
            if (updated != null) updated(this, new ModelUpdateEventArgs<TModel>(modelOrig, modelNew, isUnified));
        }

        /// <summary>
        /// Occurs before removing a model.
        /// </summary>
        /// <param name="model">The model being removed.</param>
        protected virtual void OnRemoving(TModel model)
        {
            var removing = Removing;
            if (removing != null) removing(this, new ModelEventArgs<TModel>(model));
            
            // Children are removed after the Removing handlers and before the model itself. An
            // override of OnRemoving that skips base also skips this removal.
            _repository.RemoveChildren(model as IModelEntity);
        }

        /// <summary>
        /// Occurs after a model was removed.
        /// </summary>
        /// <param name="model">The model that was removed.</param>
        protected virtual void OnRemoved(TModel model)
        {
            var removed = Removed;
            if (removed != null) removed(this, new ModelEventArgs<TModel>(model));
        }

        #endregion
    }

    /// <summary>
    /// An abstract service class providing the basis for providing access to a repository of data models.
    /// </summary>
    /// <typeparam name="TModel">The type of model.</typeparam>
    /// <typeparam name="TLog">The log model type.</typeparam>
    public class ModelEntityService<TModel, TLog>
        : ModelEntityService<TModel, TModel, TLog>
        where TModel : ModelBase, IModelEntity, new()
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelEntityService{TModel, TLog}" /> class.
        /// </summary>
        /// <param name="repository">A repository.</param>
        /// <param name="authorizer">An authorizer.</param>
        /// <param name="logger">A logger.</param>
        /// <param name="settings">User settings.</param>
        /// <exception cref="System.ArgumentNullException">
        /// repository
        /// or
        /// authorizer
        /// or
        /// logger
        /// or
        /// settings
        /// </exception>
        /// <exception cref="System.ArgumentException">Model type is not sortable;modelType</exception>
        public ModelEntityService(IRepository repository, IAuthorizer authorizer, ILogger<TLog> logger, IUserSettingsProvider settings)
            : base(repository, authorizer, logger, settings)
        {
        }

        #endregion
    }
}

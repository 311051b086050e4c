using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Utility;

namespace Miroro.Common.Core.Model
{
    /// <summary>
    /// An abstract service class providing the basis for providing access to a repository of child data models.
    /// </summary>
    /// <typeparam name="TTarget">Target model type.</typeparam>
    /// <typeparam name="TParent">The parent model type.</typeparam>
    /// <typeparam name="TChild">The child model type.</typeparam>
    /// <typeparam name="TLog">The log model type.</typeparam>
    public class ModelChildService<TTarget, TParent, TChild, TLog>
        : ModelService<TTarget, TChild, TLog>, IModelChildService<TParent, TChild>
        where TTarget : ModelBase, IModelEntity
        where TParent : ModelBase, IModelEntity
        where TChild : ModelChild<TParent>, new()
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelChildService{TTarget,TParent,TChild,TLog}" /> class.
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
        public ModelChildService(IRepository repository, IAuthorizer authorizer, ILogger<TLog> logger, IUserSettingsProvider settings)
            : base(repository, authorizer, logger, settings)
        {
            // A Name ordering is registered only when the child type also implements IModelEntity.
            // The property is looked up by name, so a missing Name throws at construction.
            if (typeof(IModelEntity).IsAssignableFrom(typeof(TChild)))
            {
                // Ordering by Name
                var paramExpr = Expression.Parameter(typeof(TChild), "m"); // build expression for Name
                var nameProp = Expression.Lambda<Func<TChild, String>>(Expression.Property(paramExpr, "Name"), paramExpr);
                _orderers.Add(new Orderer<TChild, String>(nameProp));
            }
        }

        #endregion

        #region Model Events

        /// <summary>
        /// Occurs before adding a model.
        /// </summary>
        public event EventHandler<ModelEventArgs<TChild>> Adding;

        /// <summary>
        /// Occurs after a model was added.
        /// </summary>
        public event EventHandler<ModelEventArgs<TChild>> Added;

        /// <summary>
        /// Occurs before updating a model.
        /// </summary>
        public event EventHandler<ModelUpdateEventArgs<TChild>> Updating;

        /// <summary>
        /// Occurs after a model was updated.
        /// </summary>
        public event EventHandler<ModelUpdateEventArgs<TChild>> Updated;

        /// <summary>
        /// Occurs before removing a model.
        /// </summary>
        public event EventHandler<ModelEventArgs<TChild>> Removing;

        /// <summary>
        /// Occurs after a model was removed.
        /// </summary>
        public event EventHandler<ModelEventArgs<TChild>> Removed;

        #endregion

        #region Implementation of IModelChildService<TParent,TChild>

        /// <summary>
        /// Gets all models in the repository for the specified model identifier.
        /// </summary>
        /// <param name="id">The model id.</param>
        /// <returns>The models in the repository for the specified model key value.</returns>
        public virtual IEnumerable<TChild> GetAll(int id)
        {
            // Access to children is granted through the parent: Read on the parent allows listing
            // all its children. A missing parent throws before any permission check.
            var parent = GetParentSafe(id);
            AssertPermission((int)OperationType.Read, parent);

            // Filters on ParentId and applies every registered orderer.
            return Order(_repository.GetAll<TChild>(m => m.ParentId == id));
        }

        /// <summary>
        /// Gets the model in the repository for the specified model key value(s).
        /// </summary>
        /// <param name="keyValues">The model's key value(s).</param>
        /// <returns>The model in the repository for the specified model key value(s).</returns>
        public virtual TChild Get(params object[] keyValues)
        {
            var model = GetSafe(keyValues);
            // Read permission is checked against the child's stored parent, not against the child.
            AssertPermission((int)OperationType.Read, model.Parent);
            return model;
        }

        /// <summary>
        /// Gets default model data.
        /// </summary>
        /// <param name="id">The parent model id.</param>
        /// <param name="isTemplate">Specifies whether or not the data is a template; else a new default.</param>
        /// <returns>The model based on default data.</returns>
        public virtual TChild GetDefault(int id, bool isTemplate = false)
        {
            var model = base.GetDefault(isTemplate);
            model.ParentId = id;
            // An id of 0 yields a model with no parent and skips the lookup. Any other id must
            // exist, or GetParentSafe throws.
            model.Parent = ((id == default(int)) ? default(TParent) : GetParentSafe(id));
            return model;
        }

        /// <summary>
        /// Adds the specified model to the repository.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>The model added to the repository.</returns>
        /// <exception cref="System.Exception"></exception>
        /// <exception cref="System.ArgumentNullException">If the specified model is null.</exception>
        public virtual TChild Add(TChild model)
        {
            // Adding a child is authorised as an Update on its parent, not as a Create.
            var parent = GetParentSafe(model.ParentId);
            AssertPermission((int)OperationType.Update, parent);

            // Adding handlers see the model before it reaches the repository. Added handlers run
            // before Save, so a handler that throws prevents the commit.
            OnAdding(model);
            model = _repository.Add(model);
            OnAdded(model);

            _repository.Save();

            Log(_targetId, (int)LogEvent.AddChild, parent, typeof(TChild).GetDescription());
            return model;
        }

        /// <summary>
        /// Updates the specified model in the repository.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="origKeyValues">The original model key values (if values have changed).</param>
        /// <returns>The model updated in the repository.</returns>
        /// <exception cref="System.Exception"></exception>
        /// <exception cref="System.ArgumentNullException">If the specified model is null.</exception>
        public virtual TChild Update(TChild model, params object[] origKeyValues)
        {
            // Pass origKeyValues when the key itself changes. Without them the original is looked
            // up by the new key, which throws if no row has that key.
            var modelOrig = (origKeyValues.Length > 0 ? GetSafe(origKeyValues) : GetSafe(model.GetKeyValues()));
            // Moving a child to another parent is rejected, so a single permission check on the
            // original parent covers the whole update.
            if (model.ParentId != modelOrig.ParentId)
                throw new Exception("Parent cannot be changed in an update.");
            AssertPermission((int)OperationType.Update, modelOrig.Parent);

            OnUpdating(modelOrig, model);
            // Equals compares keys only. With the same key the row is updated in place; with a
            // changed key the original is removed and the new model added, both committed by the
            // single Save.
            if (model.Equals(modelOrig))
                model = _repository.Update(model);
            else
            {
                _repository.Remove(modelOrig);
                model = _repository.Add(model);
            }
            OnUpdated(modelOrig, model);

            _repository.Save();

            Log(_targetId, (int)LogEvent.UpdateChild, modelOrig.Parent, typeof(TChild).GetDescription());
            return model;
        }

        /// <summary>
        /// Removes the specified model in the repository.
        /// </summary>
        /// <param name="keyValues">The model key value(s).</param>
        /// <returns>The model removed in the repository.</returns>
        public virtual TChild Remove(params object[] keyValues)
        {
            var model = GetSafe(keyValues);
            // The parent is captured before removal so the log entry still names it.
            var parent = model.Parent;

            AssertPermission((int)OperationType.Update, model.Parent);

            OnRemoving(model);
            model = _repository.Remove(model);
            OnRemoved(model);

            _repository.Save();

            Log(_targetId, (int)LogEvent.RemoveChild, parent, typeof(TChild).GetDescription());
            return model;
        }

        /// <summary>
        /// Removes the specified model from the repository.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>The model removed from the repository.</returns>
        public virtual TChild Remove(TChild model)
        {
            // Only the keys of the passed instance are used; the stored row is reloaded and
            // removed.
            return Remove(model.GetKeyValues());
        }

        #endregion

        #region Model Safety Methods

        /// <summary>
        /// Gets the model's parent by id; otherwise throws an exception.
        /// </summary>
        /// <param name="id">The parent model id to fetch.</param>
        /// <returns>The model with the specified id.</returns>
        /// <exception cref="System.Exception">If a model with the specified id was not found.</exception>
        protected virtual TParent GetParentSafe(int id)
        {
            // Throws rather than returning null, so callers can use the parent without a null
            // check.
            var parent = _repository.Get<TParent>(id);
            if (parent == null)
                throw new Exception(String.Format("Parent data model ({0}) not found in repository with key value(s): {1}", typeof(TParent).Name, id));
            return parent;
        }

        /// <summary>
        /// Gets the model; otherwise throws an exception.
        /// </summary>
        /// <param name="keyValues">The model's key value(s)</param>
        /// <returns>The model with the specified key value(s).</returns>
        /// <exception cref="System.Exception">If a model with the specified key value was not found.</exception>
        protected virtual TChild GetSafe(params object[] keyValues)
        {
            // Every key value is listed in the message, joined by ", ".
            var model = _repository.Get<TChild>(keyValues);
            if (model == null)
                throw new Exception(String.Format("Data model ({0}) not found in repository with key value(s): {1}", typeof(TChild).Name, String.Join(", ", keyValues)));
            return model;
        }

        #endregion

        #region Event Trigger Methods

        /// <summary>
        /// Occurs before adding a model.
        /// </summary>
        /// <param name="model">The model being added.</param>
        protected virtual void OnAdding(TChild model, bool isUnified = false)
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot cause a NullReferenceException. The other trigger methods follow the same
            // pattern.
            var adding = Adding;
            if (adding != null) adding(this, new ModelEventArgs<TChild>(model, isUnified));
        }

        /// <summary>
        /// Occurs after a model was added.
        /// </summary>
        /// <param name="model">The model that was added.</param>
        protected virtual void OnAdded(TChild model, bool isUnified = false)
        {
            var added = Added;
            if (added != null) added(this, new ModelEventArgs<TChild>(model, isUnified));
        }

        /// <summary>
        /// Occurs before updating a model.
        /// </summary>
        /// <param name="modelOrig">The original model being updated.</param>
        /// <param name="modelNew">The new model to update.</param>
        protected virtual void OnUpdating(TChild modelOrig, TChild modelNew, bool isUnified = false)
        {
            var updating = Updating;
            if (updating != null) updating(this, new ModelUpdateEventArgs<TChild>(modelOrig, modelNew, isUnified));
        }

        /// <summary>
        /// Occurs after a model was updated.
        /// </summary>
        /// <param name="modelOrig">The original model updated.</param>
        /// <param name="modelNew">The new model that was updated.</param>
        protected virtual void OnUpdated(TChild modelOrig, TChild modelNew, bool isUnified = false)
        {
            var updated = Updated;
            if (updated != null) updated(this, new ModelUpdateEventArgs<TChild>(modelOrig, modelNew, isUnified));
        }

        /// <summary>
        /// Occurs before removing a model.
        /// </summary>
        /// <param name="model">The model being removed.</param>
        protected virtual void OnRemoving(TChild model)
        {
            var removing = Removing;
            if (removing != null) removing(this, new ModelEventArgs<TChild>(model));
        }

        /// <summary>
        /// Occurs after a model was removed.
        /// </summary>
        /// <param name="model">The model that was removed.s</param>
        protected virtual void OnRemoved(TChild model)
        {
            var removed = Removed;
            if (removed != null) removed(this, new ModelEventArgs<TChild>(model));
        }

        #endregion
    }

    /// <summary>
    /// An abstract service class providing the basis for providing access to a repository of child data models.
    /// </summary>
    /// <typeparam name="TParent">The parent model type.</typeparam>
    /// <typeparam name="TChild">The child model type.</typeparam>
    /// <typeparam name="TLog">The log model type.</typeparam>
    public class ModelChildService<TParent, TChild, TLog>
        : ModelChildService<TParent, TParent, TChild, TLog>
        where TParent : ModelBase, IModelEntity
        where TChild : ModelChild<TParent>, new()
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelChildService{TParent,TChild,TLog}" /> class.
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
        public ModelChildService(IRepository repository, IAuthorizer authorizer, ILogger<TLog> logger, IUserSettingsProvider settings)
            : base(repository, authorizer, logger, settings)
        {
        }

        #endregion
    }
}

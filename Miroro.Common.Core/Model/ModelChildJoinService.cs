using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Utility;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Miroro.Common.Core.Model
{
    /// <summary>
    /// An abstract service class providing the basis for providing access to a repository of child/join data models.
    /// </summary>
    /// <typeparam name="TParent">The parent model type.</typeparam>
    /// <typeparam name="TJoin">The join model type.</typeparam>
    /// <typeparam name="TChild">Th child model type.</typeparam>
    /// <typeparam name="TLog">The log model type.</typeparam>
    public class ModelChildJoinService<TParent, TJoin, TChild, TLog>
        : ModelChildService<TParent, TChild, TLog>
        where TParent : ModelBase, IModelEntity
        where TJoin : ModelBase, IModelEntity
        where TChild : ModelChildJoin<TParent, TJoin>, new()
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelChildJoinService{TParent,TJoin,TChild,TLog}" /> class.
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
        public ModelChildJoinService(IRepository repository, IAuthorizer authorizer, ILogger<TLog> logger, IUserSettingsProvider settings)
            : base(repository, authorizer, logger, settings)
        {
            // Note: ordering is overridden by Name property in names are present

            if (typeof(IModelEntity).IsAssignableFrom(typeof(TJoin)))
            {
                // Ordering by Join Name

                var paramExpr = Expression.Parameter(typeof(TChild), "m"); // build expression for Join Name
                // Builds m => m.Join.Name at runtime. The properties are looked up by name, so
                // renaming Join or Name on the child type makes construction throw.
                var nameExpr = Expression.Property(paramExpr, "Join");
                var joinNameExpr = Expression.Property(nameExpr, "Name");
                var nameProp = Expression.Lambda<Func<TChild, String>>(joinNameExpr, paramExpr);
                // Added after the base constructor's orderers, so it follows any Name ordering the
                // base registered.
                _orderers.Add(new Orderer<TChild, String>(nameProp));
            }



        }

        #endregion

        #region Overrides of ModelChildService<TParent,TChild>

        /// <summary>
        /// Adds the specified model to the repository.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>The model added to the repository.</returns>
        /// <exception cref="System.ArgumentNullException">If the specified model is null.</exception>
        public override TChild Add(TChild model)
        {
            var parent = GetParentSafe(model.ParentId);
            AssertPermission((int)OperationType.Update, parent);

            // The join is added before the child so both are tracked together and committed by the
            // one Save below. This override raises no Adding or Added events.
            _repository.Add(model.Join);
            model = _repository.Add(model);

            _repository.Save();

            Log((int)LogEvent.AddChild, parent, typeof(TChild).GetDescription());
            return model;
        }

        /// <summary>
        /// Updates the specified model in the repository.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="origKeyValues">The original model key values (if values have changed).</param>
        /// <returns>The model updated in the repository.</returns>
        /// <exception cref="System.ArgumentNullException">If the specified model is null.</exception>
        public override TChild Update(TChild model, params object[] origKeyValues)
        {
            // The original is looked up by ParentId and JoinId from the incoming model, and
            // origKeyValues is not used. The parent is taken from that stored original.
            var modelOrig = GetSafe(model.ParentId, model.JoinId);
            AssertPermission((int)OperationType.Update, modelOrig.Parent);

            _repository.Update(model.Join);

            model.Join = null; // the two must NOT be related; else auto-saving in EF6
            // From here on the returned child no longer references its join.
            model = _repository.Update(model);

            _repository.Save();
            Log((int)LogEvent.UpdateChild, modelOrig.Parent, typeof(TChild).GetDescription());
            return model;
        }

        /// <summary>
        /// Removes the specified model in the repository.
        /// </summary>
        /// <param name="keyValues">The model key value(s).</param>
        /// <returns>The model removed in the repository.</returns>
        public override TChild Remove(params object[] keyValues)
        {
            // Removing a child counts as an Update on its parent. This override raises no Removing
            // or Removed events.
            var model = GetSafe(keyValues);
            var parent = model.Parent;

            AssertPermission((int)OperationType.Update, model.Parent);

            model = _repository.Remove(model);
            // The child is deleted before its join, and the join id is read from the removed
            // child. Both deletes are committed together by Save.
            _repository.Remove<TJoin>(model.JoinId);

            _repository.Save();

            Log((int)LogEvent.RemoveChild, parent, typeof(TChild).GetDescription());
            return model;
        }

        #endregion
    }
}

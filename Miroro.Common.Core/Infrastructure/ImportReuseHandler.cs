/*
 * Import handler that, when a model matcher finds an existing model for an incoming one, decides
 * whether to reuse the existing model, add the incoming one, or do nothing. The choice depends on
 * whether the match is partial or full and on two flags, _requireFullMatch and _addIfMissing. An
 * optional distinctor alters a model before it is added. Adds through the base handler fail unless
 * _addIfMissing is set.
 */
using System;
using Miroro.Common.Core.Utility;
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
    public class ImportReuseHandler<TModel> : ImportHandler<TModel> where TModel : ModelBase
    {
        protected readonly IModelMatcher<TModel> _matcher;
        protected readonly IModelDistinctor<TModel> _distinctor;
        protected readonly bool _requireFullMatch;
        protected readonly bool _addIfMissing;

        /// <summary>
        /// Defaults: a matcher over the given repository, no distinctor, full match required, and
        /// no adding.
        /// </summary>
        public ImportReuseHandler(IRepository repository, IAuthorizer authorizer)
            : this(repository, authorizer, new ModelMatcher<TModel>(repository), null, true, false)
        {
        }

        public ImportReuseHandler(IRepository repository, IAuthorizer authorizer, bool requireFullMatch, bool addIfMissing)
            : this(repository, authorizer, new ModelMatcher<TModel>(repository), null, requireFullMatch, addIfMissing)
        {
        }

        public ImportReuseHandler(IRepository repository, IAuthorizer authorizer, IModelMatcher<TModel> matcher)
            : this(repository, authorizer, matcher, null, true, false)
        {
        }

        public ImportReuseHandler(IRepository repository, IAuthorizer authorizer, IModelMatcher<TModel> matcher, bool requireFullMatch)
            : this(repository, authorizer, matcher, null, requireFullMatch, false)
        {
        }

        public ImportReuseHandler(IRepository repository, IAuthorizer authorizer, IModelMatcher<TModel> matcher, bool requireFullMatch, bool addIfMissing)
            : this(repository, authorizer, matcher, null, requireFullMatch, addIfMissing)
        {
        }

        public ImportReuseHandler(IRepository repository, IAuthorizer authorizer, IModelMatcher<TModel> matcher, IModelDistinctor<TModel> distinctor, bool requireFullMatch, bool addIfMissing)
            : base(repository, authorizer)
        {
            _matcher = matcher;
            _distinctor = distinctor;
            _requireFullMatch = requireFullMatch;
            _addIfMissing = addIfMissing;
        }

        protected override TModel GetCollision(TModel model)
        {
            return _matcher.GetMatch(model);
        }

        protected override CollisionResult HandleCollision(ImportModelManager manager, ImportModelTypeMetaData modelTypeMeta, TModel model, TModel collisionModel)
        {
            // Reuse or add model.
            CollisionResult result = null;
            // A partial match reuses the existing model if it is also a full match or if a full
            // match is not required. Under _requireFullMatch, a partial-only match becomes an add
            // only with _addIfMissing and a distinctor. With no partial match, the model is added
            // only with _addIfMissing. Every other case returns action None with no model.
            if (_matcher.IsPartialMatch(model, collisionModel))
            {
                if (!_requireFullMatch || _matcher.IsFullMatch(model, collisionModel))
                    result = CreateReuseModelResult(manager, modelTypeMeta, model, collisionModel);
                else if (_addIfMissing && _distinctor != null)
                {
                    result = CreateAddModelResult(manager, modelTypeMeta, model);
                }
            }
            else if (_addIfMissing)
                result = CreateAddModelResult(manager, modelTypeMeta, model);

            if (result == null)
                return new CollisionResult { Action = ImportModelAction.None, Model = null };
            else
                return result;
        }

        protected virtual CollisionResult CreateReuseModelResult(ImportModelManager manager, ImportModelTypeMetaData modelTypeMeta, TModel model, TModel collisionModel)
        {
            // The counter is raised when the result is created, before the caller acts on it.
            modelTypeMeta.Results.Reused++;
            return new CollisionResult { Action = ImportModelAction.Reuse, Model = collisionModel };
        }

        protected virtual CollisionResult CreateAddModelResult(ImportModelManager manager, ImportModelTypeMetaData modelTypeMeta, TModel model)
        {
            // The distinctor changes the incoming model itself before it is returned for adding.
            if (_distinctor != null)
                _distinctor.MakeDistinct(model);
            return new CollisionResult { Action = ImportModelAction.Add, Model = model };
        }

        protected override TModel AddModel(ImportModelManager manager, ImportModelTypeMetaData modelTypeMeta, TModel model)
        {
            // Without _addIfMissing, any add routed here throws "<type description> was not
            // found.".
            if (_addIfMissing)
                return base.AddModel(manager, modelTypeMeta, model);
            else
                throw new Exception(typeof(TModel).GetDescription() + " was not found.");
        }
    }
}

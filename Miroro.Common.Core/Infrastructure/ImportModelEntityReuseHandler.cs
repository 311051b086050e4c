using Miroro.Common.Core.Utility;
using System;

using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	#region ImportModelEntityReuseHandler

	/// <summary>
	/// Handler that compares a model with existing data based on unique name, resulting in
	/// update or skip actions.
	/// </summary>
	public class ImportModelEntityReuseHandler<TModel> : ImportReuseHandler<TModel>
		where TModel : ModelBase, IModelEntity
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="authorizer"></param>
		public ImportModelEntityReuseHandler(IRepository repository, IAuthorizer authorizer)
			: this(repository, authorizer, new ModelEntityMatcher<TModel>(repository), null, true, false) { }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="authorizer"></param>
		/// <param name="requireFullMatch"></param>
		/// <param name="addIfMissing"></param>
		public ImportModelEntityReuseHandler(IRepository repository, IAuthorizer authorizer, bool requireFullMatch, bool addIfMissing)
			: this(repository, authorizer, new ModelEntityMatcher<TModel>(repository),
				new ModelNameGenerator<TModel>(new ModelEntityMatcher<TModel>(repository), m => m.Name), requireFullMatch, addIfMissing) { }
				
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="authorizer"></param>
		/// <param name="matcher"></param>
		/// <param name="distinctor"></param>
		/// <param name="requireFullMatch"></param>
		/// <param name="addIfMissing"></param>
		public ImportModelEntityReuseHandler(IRepository repository, IAuthorizer authorizer, IModelMatcher<TModel> matcher, IModelDistinctor<TModel> distinctor, bool requireFullMatch, bool addIfMissing)
			: base(repository, authorizer, matcher, distinctor, requireFullMatch, addIfMissing)
		{ }

		/// <summary>
		/// Create collision result to reuse an existing model.
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="modelTypeMeta"></param>
		/// <param name="model"></param>
		/// <param name="collisionModel"></param>
		/// <returns></returns>
		protected override CollisionResult CreateReuseModelResult(ImportModelManager manager,
			ImportModelTypeMetaData modelTypeMeta, TModel model, TModel collisionModel)
		{
			// Maps the import id to the existing entity's id so references to this model resolve
			// to the reused entity.
			modelTypeMeta.Reuse(model.Id, collisionModel.Id);
			modelTypeMeta.Results.InfoMessages.Add("Used existing " + modelTypeMeta.Type.GetDescription() + ": " + collisionModel.Name);
			// Reuse makes Import leave the collision loop and return the existing model without
			// adding anything.
			return new CollisionResult() { Action = ImportModelAction.Reuse, Model = collisionModel };
		}

		/// <summary>
		/// Create collision result to add a model.
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="modelTypeMeta"></param>
		/// <param name="model"></param>
		/// <returns></returns>
		protected override CollisionResult CreateAddModelResult(ImportModelManager manager,
			ImportModelTypeMetaData modelTypeMeta, TModel model)
		{
			// The name is captured first so a change made by the distinctor can be detected and
			// reported.
			string prevName = model.Name;
			// The distinctor may rename the model to avoid a clash; when it is null the name never
			// changes.
			if (_distinctor != null) _distinctor.MakeDistinct(model);
			// Case-insensitive, so a change of letter case alone is not reported as a rename.
			if (!model.Name.Equals(prevName, StringComparison.OrdinalIgnoreCase))
			{
				modelTypeMeta.Results.InfoMessages.Add("Renamed " + modelTypeMeta.Type.GetDescription() + " from \"" + prevName + "\" to \"" + model.Name + "\"");
			}
			// Add makes Import check the possibly renamed model for collisions again before adding
			// it.
			return new CollisionResult() { Action = ImportModelAction.Add, Model = model };
		}
	}
	#endregion

	#region ImportModelEntityReuseOrAddHandler

	/// <summary>
	/// Handler that compares a model with existing data based on unique name, resulting in
	/// update, add, or skip actions.
	/// </summary>
	public class ImportModelEntityReuseOrAddHandler<TModel> : ImportModelEntityReuseHandler<TModel>
		where TModel : ModelBase, IModelEntity
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="authorizer"></param>
		public ImportModelEntityReuseOrAddHandler(IRepository repository, IAuthorizer authorizer)
			: this(repository, authorizer, new ModelEntityMatcher<TModel>(repository),
				new ModelNameGenerator<TModel>(new ModelEntityMatcher<TModel>(repository), m => m.Name)) { }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="authorizer"></param>
		/// <param name="matcher"></param>
		/// <param name="distinctor"></param>
		public ImportModelEntityReuseOrAddHandler(IRepository repository, IAuthorizer authorizer, IModelMatcher<TModel> matcher, IModelDistinctor<TModel> distinctor)
			: base(repository, authorizer, matcher, distinctor, true, true)
		{ }
	}
	#endregion
}

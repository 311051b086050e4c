using System;
using System.Collections.Generic;
using System.Reflection;

using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	#region ImportHandler

	/// <summary>
	/// ImportHandler that provides a basic framework for implementing
	/// custom import logic.
	/// </summary>
	public class ImportHandler<TModel> : IImportHandler where TModel : ModelBase
	{
		protected readonly IRepository _repository;
		private readonly IAuthorizer _authorizer;
		private readonly HashSet<int> _authorizedTargetSet;
		/// <summary>
		/// Hash of the last model whose references were remapped; it stops a second call for the
		/// same model from translating ids that are already translated.
		/// </summary>
		private int _lastReferenceUpdateModelHash;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="authorizer"></param>
		public ImportHandler(IRepository repository, IAuthorizer authorizer)
		{
			_repository = repository;
			_authorizer = authorizer;
			_authorizedTargetSet = new HashSet<int>();
			_lastReferenceUpdateModelHash = 0;
		}

		/// <summary>
		/// Import.
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="modelTypeMeta"></param>
		/// <param name="model"></param>
		/// <returns></returns>
		public virtual ModelBase Import(ImportModelManager manager, ImportModelTypeMetaData modelTypeMeta, ModelBase model)
		{
			if (model == null || !(model is TModel)) throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(TModel).Name);
			TModel m = (TModel)model;
			UpdateReferenceIds(manager, modelTypeMeta, m);
			// Locking on the runtime type serializes collision checks and adds across all handler
			// instances of that type, so two models cannot both miss a collision and both be
			// added.
			lock (GetType())
			{
				TModel collisionModel = GetCollision(m);
				if (collisionModel != null)
				{
					CollisionResult cr = new CollisionResult() { Action = ImportModelAction.Add, Model = m };
					// HandleCollision may change the model, for example by renaming it, so the
					// collision is checked again until none remains or another action is chosen.
					while (collisionModel != null)
					{
						cr = HandleCollision(manager, modelTypeMeta, m, collisionModel);
						if (cr.Action == ImportModelAction.Add) collisionModel = GetCollision(m);
						else
						{
							break;
						}
					}
					// Other actions return whatever model HandleCollision chose, which may be an
					// existing one or null.
					if (cr.Action == ImportModelAction.Add) return AddModel(manager, modelTypeMeta, cr.Model);
					else return cr.Model;
				}
				return AddModel(manager, modelTypeMeta, m);
			}
		}

		/// <summary>
		/// Updates int references.
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="modelTypeMeta"></param>
		/// <param name="model"></param>
		public void UpdateReferenceIds(ImportModelManager manager, ImportModelTypeMetaData modelTypeMeta, TModel model)
		{
			int hash = model.GetHashCode();
			if (hash != _lastReferenceUpdateModelHash)
			{
				foreach (KeyValuePair<PropertyInfo, Type> kvp in modelTypeMeta.References)
				{
					PropertyInfo pi = kvp.Key;
					object piValue = pi.GetValue(model);
					if (piValue != null)
					{
						// Reference properties hold ids from the import data; they are replaced
						// with refMeta.GetId's result, or cleared when the referenced type is not
						// in the map.
						int refId = (int)piValue;
						ImportModelTypeMetaData refMeta = manager.GetModelTypeMetaData(kvp.Value);
						if (refMeta != null) pi.SetValue(model, refMeta.GetId(refId));
						else pi.SetValue(model, null);
					}
				}
				_lastReferenceUpdateModelHash = hash;
			}
		}

		/// <summary>
		/// Checks the user's claims for the current operation.
		/// </summary>
		/// <param name="targetId"></param>
		protected void AssertPermission(int targetId)
		{
			// Permission is checked once per target and cached for this handler's lifetime; a
			// failed check throws before the target is cached.
			if (_authorizedTargetSet.Contains(targetId)) return;
			_authorizer.AssertPermission(targetId, (int)OperationType.Create);
			_authorizedTargetSet.Add(targetId);
		}

		/// <summary>
		/// Get a collision between the model and existing data
		/// or another import model, if one exists.
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
		protected virtual TModel GetCollision(TModel model)
		{
			// Null means no collision, so Import adds the model directly.
			return default(TModel);
		}

		/// <summary>
		/// Handle a collision between the model data and existing
		/// data or another import model.
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="modelTypeMeta"></param>
		/// <param name="model"></param>
		/// <param name="collisionModel"></param>
		/// <returns></returns>
		protected virtual CollisionResult HandleCollision(ImportModelManager manager, ImportModelTypeMetaData modelTypeMeta,
			TModel model, TModel collisionModel)
		{
			return new CollisionResult() { Action = ImportModelAction.None, Model = default(TModel) };
		}
		
		/// <summary>
		/// Attempt to add a model to the repository.
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="modelTypeMeta"></param>
		/// <param name="model"></param>
		/// <returns></returns>
		protected virtual TModel AddModel(ImportModelManager manager, ImportModelTypeMetaData modelTypeMeta, TModel model)
		{
			int tempId = 0;
			AssertPermission(modelTypeMeta.TargetId);
			if (model is IModelEntity) 
			{
				IModelEntity entity = (IModelEntity)model;
				tempId = entity.Id;
				// The import id is cleared so the repository assigns a new one. Without
				// PersistChanges the id stays 0, so the import id is recorded against 0.
				entity.Id = 0;
			}
			if (manager.PersistChanges)
			{
				model = _repository.Add(model);
				_repository.Save();
			}
			if (model is IModelEntity) modelTypeMeta.Add(tempId, ((IModelEntity)model).Id);
			return model;
		}

		/// <summary>
		/// Represents intentions for resolving an import
		/// collision.
		/// </summary>
		protected class CollisionResult
		{
			public ImportModelAction Action { get; set; }

			public TModel Model { get; set; }
		}
	}
	#endregion
}

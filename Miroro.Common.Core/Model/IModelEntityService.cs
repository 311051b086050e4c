/*
 * Declares the entity contract, an int Id and a Name, and a disposable service over such entities.
 * The service lists entities with an optional ordered offset, searches by query, and looks them up
 * by id or name. It gives a default or template instance, adds and updates in plain and unified
 * forms, removes by id or instance, and reads a model's logs. Each kind of change has a before
 * event and an after event, such as Adding and Added.
 */
using System;
using System.Collections.Generic;
using Miroro.Common.Core.Utility;

namespace Miroro.Common.Core.Model
{
	public interface IModelEntity : IModelBase
	{
		int Id { get; set; }
		string Name { get; set; }
	}

	public interface IModelEntityService<TModel> : IDisposable
		where TModel : ModelBase, IModelEntity, new()
	{
		#region Events

		event EventHandler<ModelEventArgs<TModel>> Adding;
		event EventHandler<ModelEventArgs<TModel>> Added;
		event EventHandler<ModelUpdateEventArgs<TModel>> Updating;
		event EventHandler<ModelUpdateEventArgs<TModel>> Updated;
		event EventHandler<ModelEventArgs<TModel>> Removing;
		event EventHandler<ModelEventArgs<TModel>> Removed;

		#endregion
		#region Public Methods

		IEnumerable<TModel> GetAll();

		IEnumerable<TModel> GetAll(OrderedOffset orderedOffset);

		IEnumerable<TModel> Search(string query);

		IEnumerable<TModel> Search(string query, OrderedOffset orderedOffset);

		TModel Get(int id);

		TModel Get(string name);

		TModel GetDefault(bool isTemplate = false);

		TModel Add(TModel model);

		TModel AddUnified(TModel model);

		TModel Update(TModel model);

		TModel UpdateUnified(TModel model);

		TModel Remove(int id);

		TModel Remove(TModel model);

		#endregion
		#region Getters/Setters

		IEnumerable<Log> GetLogs(TModel model);

		#endregion
	}
}

/*
 * Declares a disposable service for the child records of a parent entity. It reads children by
 * parent id or by key values, gives a default or template child for a parent, and adds, updates
 * and removes children. Update receives the original key values alongside the changed model. Each
 * kind of change has a before event and an after event, and the update events use their own
 * argument type.
 */
using System;
using System.Collections.Generic;

namespace Miroro.Common.Core.Model
{
	public interface IModelChildService<TParent, TChild> : IDisposable
		where TParent : ModelBase, IModelEntity
		where TChild : ModelChild<TParent>, new()
	{
		#region Events

		event EventHandler<ModelEventArgs<TChild>> Adding;
		event EventHandler<ModelEventArgs<TChild>> Added;
		event EventHandler<ModelUpdateEventArgs<TChild>> Updating;
		event EventHandler<ModelUpdateEventArgs<TChild>> Updated;
		event EventHandler<ModelEventArgs<TChild>> Removing;
		event EventHandler<ModelEventArgs<TChild>> Removed;

		#endregion
		#region Public Methods

		IEnumerable<TChild> GetAll(int id);

		TChild Get(params object[] keyValues);

		TChild GetDefault(int id, bool isTemplate = false);

		TChild Add(TChild model);

		TChild Update(TChild model, params object[] origKeyValues);

		TChild Remove(params object[] keyValues);

		TChild Remove(TChild model);

		#endregion
	}
}

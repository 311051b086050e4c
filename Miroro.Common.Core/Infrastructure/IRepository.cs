/*
 * Declares a disposable data repository over ModelBase types. It offers queryable reads with
 * optional predicates, lookup by key values or by name, get-or-add, plain and full adds and
 * updates, and removal by keys, instance or predicate. Save and Discard act on pending changes. It
 * also exposes the known model types and a map from each type to its child types. Partial updates
 * use a builder: call UpdatePartial, chain Set for each property to write, then call Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	public interface IRepository : IDisposable
	{
		IEnumerable<Type> ModelTypes { get; }
		IDictionary<Type, IEnumerable<Type>> ChildModelTypeMap { get; }

		IQueryable<T> GetAll<T>() where T : ModelBase;
		IQueryable<T> GetAll<T>(Expression<Func<T, bool>> predicate) where T : ModelBase;
		T Get<T>(params object[] keyValues) where T : ModelBase;
		T GetByName<T>(string name) where T : ModelBase, IModelEntity;
		T GetOrAdd<T>(Expression<Func<T, bool>> predicate, T newModel) where T : ModelBase;
		T Add<T>(T model) where T : ModelBase;
		T AddFull<T>(T model) where T : ModelBase;
		T Update<T>(T model) where T : ModelBase;
		T UpdateFull<T>(T model) where T : ModelBase;
		IRepositoryUpdatePartialArgs<T> UpdatePartial<T>(T model) where T : ModelBase;
		T Remove<T>(params object[] keyValues) where T : ModelBase;
		T Remove<T>(T model) where T : ModelBase;
		ICollection<T> RemoveAll<T>(Expression<Func<T, bool>> predicate) where T : ModelBase;
		void RemoveChildren(IModelEntity model);
		void Save();
		void Discard();
	}

	public interface IRepositoryUpdatePartialArgs<T> where T : ModelBase
	{
		/// <summary>
		/// Returns the same builder, so Set calls chain before the final Update.
		/// </summary>
		IRepositoryUpdatePartialArgs<T> Set(Expression<Func<T, object>> property);
		T Update();
	}
}

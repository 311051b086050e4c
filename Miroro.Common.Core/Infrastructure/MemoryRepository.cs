/*
 * Keeps models in memory as a repository for tests, holding one dictionary per model type keyed by
 * each model's hash code. Add gives entity models an increasing Id per runtime type, and then
 * stores them through Update, which inserts or replaces. Every change takes effect at once, so
 * Save and Discard do nothing. UpdatePartial, RemoveChildren and ChildModelTypeMap throw
 * NotSupportedException.
 */
using Miroro.Common.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Miroro.Common.Core.Infrastructure
{
    public sealed class MemoryRepository : TestInfrastructureService, IRepository
    {
        /// <summary>
        /// Maps each model type to its Dictionary&lt;int, T&gt;, stored as object because the value
        /// type differs for each key.
        /// </summary>
        private readonly IDictionary<Type, object> _typeMap;
        /// <summary>
        /// The last Id handed out for each runtime type.
        /// </summary>
        private readonly IDictionary<Type, int> _idMap;

        public IEnumerable<Type> ModelTypes => _typeMap.Keys;

        public IDictionary<Type, IEnumerable<Type>> ChildModelTypeMap
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public MemoryRepository()
        {
            _typeMap = new Dictionary<Type, object>();
            _idMap = new Dictionary<Type, int>();
        }

        private Dictionary<int, T> GetMap<T>()
            where T : ModelBase
        {
            Type type = typeof(T);
            if (!_typeMap.ContainsKey(type))
                _typeMap[type] = new Dictionary<int, T>();
            return (Dictionary<int, T>)_typeMap[type];
        }

        private int GetNextId(Type type)
        {
            if (!_idMap.ContainsKey(type))
                _idMap[type] = 0;
            // Counters start at 0 and are incremented before returning, so the first entity of a
            // type gets Id 1, the next 2.
            return ++_idMap[type];
        }

        public IQueryable<T> GetAll<T>()
            where T : ModelBase
        {
            return GetMap<T>().Values.AsQueryable<T>();
        }

        public IQueryable<T> GetAll<T>(System.Linq.Expressions.Expression<Func<T, bool>> predicate)
            where T : ModelBase
        {
            return GetAll<T>().Where(predicate);
        }

        public T Get<T>(params object[] keyValues)
            where T : ModelBase
        {
            var map = GetMap<T>();
            // A model is found only when the static ModelBase.GetHashCode for the type and keys
            // gives the number its instance GetHashCode gave when it was stored.
            int hashCode = ModelBase.GetHashCode(typeof(T), keyValues);
            if (map.ContainsKey(hashCode))
                return map[hashCode];
            return null;
        }

        public T GetByName<T>(string name)
            where T : ModelBase, IModelEntity
        {
            return GetAll<T>().Where(m => m.Name.Equals(name, StringComparison.OrdinalIgnoreCase)).SingleOrDefault();
        }

        public T GetOrAdd<T>(System.Linq.Expressions.Expression<Func<T, bool>> predicate, T newModel)
            where T : ModelBase
        {
            var model = GetAll(predicate).FirstOrDefault();
            if (model == null)
                model = Add(newModel);
            return model;
        }

        public T Add<T>(T model)
            where T : ModelBase
        {
            if (model is IModelEntity)
            {
                var entity = (IModelEntity)model;
                // The Id counter is keyed by the model's runtime type, whereas storage uses the
                // generic type argument.
                entity.Id = GetNextId(entity.GetType());
            }

            return Update(model);
        }

        public T AddFull<T>(T model)
            where T : ModelBase
        {
            return Add(model);
        }

        public T Update<T>(T model)
            where T : ModelBase
        {
            var map = GetMap<T>();
            // Storing under the hash code replaces any model already held under the same code, so
            // this both inserts and overwrites.
            map[model.GetHashCode()] = model;
            return model;
        }

        public T UpdateFull<T>(T model)
            where T : ModelBase
        {
            return Update(model);
        }

        public IRepositoryUpdatePartialArgs<T> UpdatePartial<T>(T model)
            where T : ModelBase
        {
            throw new NotSupportedException();
        }

        public T Remove<T>(params object[] keyValues)
            where T : ModelBase
        {
            var model = Get<T>(keyValues);
            return model == null ? null : Remove(model);
        }

        public T Remove<T>(T model)
            where T : ModelBase
        {
            var map = GetMap<T>();
            int hashCode = model.GetHashCode();
            if (map.ContainsKey(hashCode))
            {
                var removedModel = map[hashCode];
                map.Remove(hashCode);
                // Returns the stored instance, which may be a different object from the argument,
                // or null when nothing is stored under that hash code.
                return removedModel;
            }
            return null;
        }

        public ICollection<T> RemoveAll<T>(System.Linq.Expressions.Expression<Func<T, bool>> predicate)
            where T : ModelBase
        {
            ICollection<T> removedItems = new List<T>();
            // The matches are copied with ToList first, because removing entries while enumerating
            // the dictionary's values would throw.
            foreach (var model in GetAll<T>(predicate).ToList())
            {
                removedItems.Add(Remove(model));
            }
            return removedItems;
        }

        public void RemoveChildren(IModelEntity model)
        {
            throw new NotSupportedException();
        }

        public void Save()
        {
            // No-op
        }

        public void Discard()
        {
            // No-op
        }

        public void Dispose()
        {
            // Each inner dictionary is cleared before the outer maps, so any reference still held
            // to one of them is emptied too. Id counters restart at 1 afterwards.
            foreach (var kvPair in _typeMap)
            {
                ((System.Collections.IDictionary)kvPair.Value).Clear();
            }
            _typeMap.Clear();
            _idMap.Clear();
        }
    }
}

/*
 * Implements the repository over an Entity Framework 6 DatabaseContext. Reads return deferred
 * queries, and writes only mark entities as added, modified or deleted, so nothing reaches the
 * database until Save calls SaveChanges. AddFull and UpdateFull copy a whole object graph into
 * tracked entities through DeepCopy, which walks each mapped collection property recursively and
 * removes dropped children through RemoveChildren. UpdatePartial returns a small builder that
 * collects property expressions and then copies only those properties. Save turns validation and
 * constraint failures into readable messages, and Discard rolls back pending tracked changes so
 * the same context can keep being used.
 */
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace Miroro.Common.Core.Infrastructure
{
    public sealed class DatabaseRepository : InfrastructureService, IRepository
    {
        /// <summary>
        /// Cache of mapped collection properties keyed by type full name, shared by all repository
        /// instances; writes take _typeCollectionMapLock.
        /// </summary>
        private static readonly IDictionary<string, IEnumerable<PropertyInfo>> _typeCollectionMap = new Dictionary<string, IEnumerable<PropertyInfo>>();
        private static readonly object _typeCollectionMapLock = new object();
        private readonly DatabaseContext _context;

        public IEnumerable<Type> ModelTypes => _context.LocalConfiguration.ModelTypes;

        public IDictionary<Type, IEnumerable<Type>> ChildModelTypeMap => _context.LocalConfiguration.ChildModelTypeMap;

        public DatabaseRepository(DatabaseContext context)
        {
            _context = context;
        }

        public IQueryable<T> GetAll<T>()
            where T : ModelBase
        {
            // Returns the set itself as a deferred query; nothing runs until it is enumerated.
            return _context.Set<T>();
        }

        public IQueryable<T> GetAll<T>(System.Linq.Expressions.Expression<Func<T, bool>> predicate)
            where T : ModelBase
        {
            return _context.Set<T>().Where(predicate);
        }

        public T Get<T>(params object[] keyValues)
            where T : ModelBase
        {
            // Find looks at entities already tracked by the context before querying the store, and
            // returns null when no row has those key values.
            return _context.Set<T>().Find(keyValues);
        }

        public T GetByName<T>(string name)
            where T : ModelBase, IModelEntity
        {
            // SingleOrDefault gives null when no name matches and throws when more than one does.
            return _context.Set<T>().Where(m => m.Name.Equals(name, StringComparison.OrdinalIgnoreCase)).SingleOrDefault();
        }

        public T GetOrAdd<T>(System.Linq.Expressions.Expression<Func<T, bool>> predicate, T newModel)
            where T : ModelBase
        {
            // This query runs against the store, so a model added but not yet saved is not found
            // and a second call before Save adds another one.
            var model = GetAll(predicate).FirstOrDefault();
            if (model == null)
                model = Add(newModel);
            return model;
        }

        public T Add<T>(T model)
            where T : ModelBase
        {
            // The entity is only marked Added; it is inserted on Save.
            return _context.Set<T>().Add(model);
        }

        public T AddFull<T>(T model)
            where T : ModelBase
        {
            // Create is used rather than the caller's instance, so the returned entity is a new
            // context-created object and the argument stays untracked.
            var modelEntry = _context.Entry(_context.Set<T>().Create());
            modelEntry.State = EntityState.Added;
            // The state is set to Added before copying so that child entities created during the
            // copy can be linked to a tracked parent.
            DeepCopy(model, modelEntry);
            return modelEntry.Entity;
        }

        public T Update<T>(T model)
            where T : ModelBase
        {
            // An entity already tracked needs no work, because change tracking records its edits
            // and it is returned as is.
            var modelEntry = _context.Entry(model);
            if (modelEntry.State == EntityState.Detached)
            {
                // For a detached model, any copy already loaded or stored under the same key
                // receives the scalar values, and that tracked copy is returned instead of the
                // argument.
                var similarModel = Get<T>(model.GetKeyValues());
                if (similarModel != null)
                {
                    modelEntry = _context.Entry(similarModel);
                    modelEntry.CurrentValues.SetValues(model);
                }
                else
                {
                    // With no stored copy the detached model itself is attached as Modified, so
                    // every column is written on Save.
                    modelEntry.State = EntityState.Modified;
                }
            }
            return modelEntry.Entity;
        }

        public T UpdateFull<T>(T model)
            where T : ModelBase
        {
            // The model must already exist under its key, because the stored copy is loaded and
            // overwritten, collections included.
            var modelEntry = _context.Entry(Get<T>(model.GetKeyValues()));
            modelEntry.State = EntityState.Modified;
            DeepCopy(model, modelEntry);
            return modelEntry.Entity;
        }

        public IRepositoryUpdatePartialArgs<T> UpdatePartial<T>(T model)
            where T : ModelBase
        {
            // Properties are collected by Set on the returned builder and applied only when its
            // Update is called.
            return new UpdatePartialArgs<T>(this, model);
        }

        public T Remove<T>(params object[] keyValues)
            where T : ModelBase
        {
            var model = Get<T>(keyValues);
            // Returns null when no model has the given keys, and removes nothing in that case.
            return model == null ? null : Remove(model);
        }

        public T Remove<T>(T model)
            where T : ModelBase
        {
            return _context.Set<T>().Remove(model);
        }

        public ICollection<T> RemoveAll<T>(System.Linq.Expressions.Expression<Func<T, bool>> predicate)
            where T : ModelBase
        {
            ICollection<T> removedItems = new List<T>();
            // Each match is only marked Deleted; the rows go on Save. Returns every model marked.
            foreach (var model in _context.Set<T>().Where(predicate))
            {
                removedItems.Add(_context.Set<T>().Remove(model));
            }
            return removedItems;
        }

        public void RemoveChildren(IModelEntity model)
        {
            // Types with no entry in ChildModelTypeMap have no children, so the method returns
            // early.
            var modelType = model.GetModelType();
            if (!ChildModelTypeMap.ContainsKey(modelType))
                return;

            // RemoveAll is found by reflection because child types are known only at run time and
            // must be supplied as its generic argument.
            var removeMethod = typeof(IRepository).GetMethod("RemoveAll");
            var lambaType = typeof(Func<,>);
            var boolType = typeof(bool);
            var childBaseType = typeof(ModelChildEntity<>);
            foreach (var childModelType in ChildModelTypeMap[modelType])
            {
                var childParameter = Expression.Parameter(childModelType, "c");
                // Builds c => c.ParentId == model.Id for the child type. For a parent with Id 7
                // this marks every child whose ParentId is 7.
                var lambda = Expression.Lambda(lambaType.MakeGenericType(childModelType, boolType), Expression.Equal(Expression.Property(childParameter, childModelType.GetProperty("ParentId")), Expression.Constant(model.Id)), childParameter);
                var removeMethodGeneric = removeMethod.MakeGenericMethod(childModelType);
                var children = (System.Collections.IEnumerable)removeMethodGeneric.Invoke(this, new object[] { lambda });

                // Children that are themselves ModelChildEntity subclasses can own further
                // children, so removal recurses down the tree.
                if (childModelType.IsSubclassOfGeneric(childBaseType))
                    foreach (var child in children)
                        RemoveChildren((IModelEntity)child);
            }
        }

        public void Save()
        {
            try
            {
                _context.SaveChanges();
            }
            catch (DbEntityValidationException ex)
            {
                // Rebuilds the message as one line per failing entity type, followed by an
                // indented property and message line for each error, and keeps the original
                // exception as inner.
                var errorMessages = new StringBuilder();
                foreach (var eve in ex.EntityValidationErrors)
                {
                    errorMessages.AppendFormat("{0} failed validation\n", eve.Entry.Entity.GetType());
                    foreach (var ve in eve.ValidationErrors)
                    {
                        errorMessages.AppendFormat("  {0}: {1}",
                            ve.PropertyName, ve.ErrorMessage);
                        errorMessages.AppendLine();
                    }
                }
                throw new DbEntityValidationException("Entity Validation Failed:\n" + errorMessages.ToString(), ex);
            }
            catch (DbUpdateException ex)
            {
                Exception inner = ex.InnerException;
                var sb = new StringBuilder();
                // The friendly name comes from the description of the first failing entry's model
                // type, falling back to "Item".
                var itemName = "Item";
                var entry = ex.Entries?.FirstOrDefault();
                if (entry?.Entity != null)
                    if (entry.Entity is ModelBase)
                        itemName = (entry.Entity as ModelBase).GetModelType().GetDescription();
                    else
                        itemName = entry.Entity.GetType().GetDescription();

                // The whole inner-exception chain is walked because the provider's error is
                // usually nested several levels below the DbUpdateException.
                while (inner != null)
                {
                    sb.AppendLine(inner.Message);
                    // SqlState is read by reflection, so the PostgreSQL provider is matched
                    // without referencing it. Its two codes get the same messages as the SQL
                    // Server numbers below.
                    var sqlState = inner.GetType().GetProperty("SqlState")?.GetValue(inner) as string; // PostgreSQL (Npgsql): 23503 as 547, 23505 as 2601
                    if (sqlState == "23503") { Discard(); throw new Exception("Remove all references to " + itemName + " before deleting it.", ex); }
                    if (sqlState == "23505") throw new Exception(itemName + " needs to be unique.", ex);
                    if (inner is SqlException)
                    {
                        var sqlError = inner as SqlException;
                        if (sqlError.Number == 547) // Foreign Key violation
                        {
                            // The transaction is no good, therefore let's start brand new
                            Discard();

                            // Throw a better looking error
                            throw new Exception("Remove all references to " + itemName + " before deleting it.", ex);
                        }
                        else if (sqlError.Number == 2601) // Unique Key violation (no primary key)
                        {
                            throw new Exception(itemName + " needs to be unique.", ex);
                        }
                        else if (sqlError.Number == 2627) // Unique Key violation (has primary key)
                        {
                            throw new Exception(itemName + " already exists.", ex);
                        }
                    }
                    inner = inner.InnerException;
                }
                // When no known code is found, the messages of all inner exceptions, one per line,
                // become the new message.
                throw new Exception(sb.ToString(), ex);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void Discard()
        {
            // Works on the underlying ObjectContext because its ObjectStateManager exposes entries
            // by state. Entries with no entity are skipped, and each refresh takes the stored
            // values and returns the entity to Unchanged.
            var context = ((IObjectContextAdapter)_context).ObjectContext;

            // Delete added
            foreach (ObjectStateEntry entry in context.ObjectStateManager.GetObjectStateEntries(EntityState.Added))
                if (entry.Entity != null)
                    context.DeleteObject(entry.Entity);
            // Refresh modified
            foreach (ObjectStateEntry entry in context.ObjectStateManager.GetObjectStateEntries(EntityState.Modified))
                if (entry.Entity != null)
                    context.Refresh(RefreshMode.StoreWins, entry.Entity);
            // Refresh deleted
            foreach (ObjectStateEntry entry in context.ObjectStateManager.GetObjectStateEntries(EntityState.Deleted))
                if (entry.Entity != null)
                    context.Refresh(RefreshMode.StoreWins, entry.Entity);
        }

        public void Dispose()
        {
            // The context is owned by this repository, so the repository cannot be used after
            // Dispose.
            _context.Dispose();
        }

        // Internal/private

        private static IEnumerable<PropertyInfo> GetCollectionProperties(Type type)
        {
            var typeName = type.FullName;
            if (_typeCollectionMap.ContainsKey(typeName))
                return _typeCollectionMap[typeName];

            var collectionType = typeof(ICollection<>);
            var notMapped = typeof(NotMappedAttribute);
            // Keeps readable and writable properties assignable to ICollection<>, skipping those
            // marked NotMapped, inherited attributes included.
            var collections = type.GetProperties().Where(p => p.CanRead && p.CanWrite && collectionType.IsAssignableFromGeneric(p.PropertyType) && !Attribute.IsDefined(p, notMapped, true));
            lock (_typeCollectionMapLock)
            {
                _typeCollectionMap[typeName] = collections;
            }
            return collections;
        }

        private void DeepCopy(ModelBase model, DbEntityEntry modelEntry)
        {
            var modelType = model.GetType();
            var dbModelType = modelEntry.Entity.GetType();
            // The tracked entity may be a context-created subclass of the model's type, so a
            // subclass is accepted as well as an exact match.
            if (modelType != dbModelType && !dbModelType.IsSubclassOf(modelType))
                throw new Exception("Cannot copy dissimilar objects.");

            // SetValues copies scalar properties only; collections are handled separately below.
            modelEntry.CurrentValues.SetValues(model);

            foreach (var colProp in GetCollectionProperties(model.GetModelType()))
            {
                DeepCopyCollection(model, modelEntry, colProp);
            }
        }

        private void DeepCopyCollection(ModelBase model, DbEntityEntry modelEntry, PropertyInfo colProp)
        {
            var colEntry = (DbCollectionEntry)modelEntry.Member(colProp.Name);
            if (colEntry == null)
                return;

            // Source items come from the incoming model and target items from the tracked entity.
            // The item set is taken from the collection's element type.
            var fromColItems = (IEnumerable<ModelBase>)colProp.GetValue(model);
            var toColItems = (IEnumerable<ModelBase>)colEntry.CurrentValue;
            var dbSet = _context.Set(colProp.PropertyType.GetGenericArguments()[0]);

            IEnumerable<ModelBase> addItems = new List<ModelBase>();
            IEnumerable<Tuple<ModelBase, ModelBase>> updateItems = null;
            IEnumerable<ModelBase> removeItems = null;

            if (fromColItems != null && toColItems != null)
            {
                foreach (var item in fromColItems)
                {
                    // Contains, Join and Except all compare items by their own equality, so an
                    // item counts as present when it equals a tracked one.
                    if (!toColItems.Contains(item))
                        (addItems as List<ModelBase>).Add(item);
                }

                updateItems = fromColItems.Join(toColItems, fromItem => fromItem, toItem => toItem, (fromItem, toItem) => new Tuple<ModelBase, ModelBase>(fromItem, toItem));
                // ToList fixes the list before removal begins, because removing from the set
                // changes the tracked collection. For source {A, B} and target {B, C}, C is
                // removed, B is updated from the incoming B, and A is created new.
                removeItems = toColItems.Except(fromColItems).ToList();
            }
            else
            {
                // When either side is null, all source items are added and all target items
                // removed.
                if (fromColItems != null)
                    addItems = fromColItems;
                if (toColItems != null)
                    removeItems = toColItems.ToList();
            }

            if (removeItems != null)
            {
                // Remove none existing items
                foreach (var item in removeItems)
                {
                    // Children of a removed entity are removed first, so the whole subtree is
                    // marked deleted together.
                    if (item is IModelEntity)
                        RemoveChildren((IModelEntity)item);
                    dbSet.Remove(item);
                }
            }

            if (updateItems != null)
            {
                // Replace changed items
                foreach (Tuple<ModelBase, ModelBase> itemTuple in updateItems)
                {
                    var itemEntry = _context.Entry(itemTuple.Item2);
                    if (itemEntry.Entity is IModelChild)
                        itemEntry.Member("Parent").CurrentValue = modelEntry.Entity;
                    DeepCopy(itemTuple.Item1, itemEntry);
                }
            }

            if (addItems != null)
            {
                // Add new items
                foreach (var item in addItems)
                {
                    // New items are created by the set rather than reused, then deep-copied so
                    // their own collections are added recursively.
                    var newItem = dbSet.Create();
                    var itemEntry = _context.Entry(newItem);
                    itemEntry.State = EntityState.Added;
                    if (itemEntry.Entity is IModelChild)
                        itemEntry.Member("Parent").CurrentValue = modelEntry.Entity;
                    DeepCopy(item, itemEntry);
                    dbSet.Add(newItem);
                }
            }
        }

        /// <summary>
        /// Works like the public Update, but a detached model with a stored copy has only the
        /// listed properties copied. Each expression is compiled and run against the model, so
        /// .Set(m =&gt; m.Name) copies only Name. A tracked model ignores the list, and a model
        /// with no stored copy is marked wholly Modified.
        /// </summary>
        private T Update<T>(T model, IEnumerable<System.Linq.Expressions.Expression<Func<T, object>>> updateProperties)
            where T : ModelBase
        {
            var modelEntry = _context.Entry(model);
            if (modelEntry.State == EntityState.Detached)
            {
                var similarModel = Get<T>(model.GetKeyValues());
                if (similarModel != null)
                {
                    modelEntry = _context.Entry(similarModel);
                    foreach (var property in updateProperties)
                    {
                        modelEntry.Property(property).CurrentValue = property.Compile()(model);

                    }
                }
                else
                {
                    modelEntry.State = EntityState.Modified;
                }
            }
            return modelEntry.Entity;
        }

        // Inner classes

        private class UpdatePartialArgs<T> : IRepositoryUpdatePartialArgs<T>
            where T : ModelBase
        {
            private readonly DatabaseRepository _repository;
            private readonly T _model;
            /// <summary>
            /// Property expressions collected in the order Set was called.
            /// </summary>
            private readonly List<System.Linq.Expressions.Expression<Func<T, object>>> _properties;

            public UpdatePartialArgs(DatabaseRepository repository, T model)
            {
                _repository = repository;
                _model = model;
                _properties = new List<System.Linq.Expressions.Expression<Func<T, object>>>();
            }

            public IRepositoryUpdatePartialArgs<T> Set(System.Linq.Expressions.Expression<Func<T, object>> property)
            {
                _properties.Add(property);
                // Returns itself so Set calls can be chained before Update.
                return this;
            }

            public T Update()
            {
                return _repository.Update(_model, _properties);
            }
        }
    }
}

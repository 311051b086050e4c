/*
 * Schedules a multi-pass import so that each model type is imported only after every type it
 * references by foreign key. The constructor builds one metadata entry per model type, holding its
 * references, target id and handler type, and then calls Reset. A caller repeats PrePassProcess,
 * queues work in Tasks and calls PostPassProcess until IsComplete is true. Each pass marks newly
 * importable types, and the post step waits for the tasks and then marks those types processed.
 * IsSkipping and GetResults read the per-type metadata, and Messages collects text from concurrent
 * work.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Reflection;
using System.Threading.Tasks;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;

namespace Miroro.Common.Core.Infrastructure
{
    public class ImportModelManager
    {
        public IServiceResolver ServiceResolver { get; private set; }
        public UserBase CurrentUser { get; private set; }

        public bool PersistChanges { get; private set; }
        public bool IsComplete { get; private set; }
        public IList<Task> Tasks { get; private set; }
        public ConcurrentBag<string> Messages { get; private set; }

        /// <summary>
        /// Holds one entry per listed model type and per type reached through a foreign-key
        /// property; no shown code removes keys after construction.
        /// </summary>
        private readonly IDictionary<Type, ImportModelTypeMetaData> _typeMap;

        /// <summary>
        /// Starts at -1 so the first PrePassProcess makes it 0; CalculateImportability compares it
        /// to each entry's Pass.
        /// </summary>
        private int _currentPass;

        public ImportModelManager(IServiceResolver serviceResolver, IDictionary<Type, Type> handlerTypeMap,
            bool persistChanges)
            : this(serviceResolver, handlerTypeMap, persistChanges, null)
        {
        }

        public ImportModelManager(IServiceResolver serviceResolver, IDictionary<Type, Type> handlerTypeMap,
            bool persistChanges, IEnumerable<Type> modelTypes)
        {
            _typeMap = new Dictionary<Type, ImportModelTypeMetaData>();

            ServiceResolver = serviceResolver;
            CurrentUser = serviceResolver.GetService<ICurrentUser>().CurrentUser;
            PersistChanges = persistChanges;

            Tasks = new List<Task>();
            Messages = new ConcurrentBag<string>();

            Reset();
            InitializeModelTypeMap(handlerTypeMap, modelTypes);
        }

        public void Reset()
        {
            _currentPass = -1;

            IsComplete = false;

            Tasks.Clear();

            foreach (var keyValuePair in _typeMap)
                keyValuePair.Value.Reset();
        }

        public void PrePassProcess()
        {
            _currentPass++;

            foreach (var keyValuePair in _typeMap)
                CalculateImportability(keyValuePair.Value);
        }

        public void PostPassProcess()
        {
            // Wait blocks until every queued task ends and rethrows failures as an
            // AggregateException, so no type is marked below until the pass's work has finished.
            Task.WhenAll(Tasks).Wait();
            Tasks.Clear();

            // Already processed types are ignored; each type found importable in this pass becomes
            // processed, and any type still not importable keeps the import incomplete for another
            // pass.
            IsComplete = true;
            foreach (var keyValuePair in _typeMap)
            {
                var meta = keyValuePair.Value;
                if (meta.Processed)
                    continue;

                if (meta.Importable)
                    meta.Processed = true;
                else
                    IsComplete = false;
            }
        }

        public ImportModelTypeMetaData GetModelTypeMetaData(string typeName)
        {
            // Type.GetType returns null for names it cannot resolve, which gives the same null as
            // an unmapped type.
            Type type = Type.GetType(typeName);
            if (type != null)
                return GetModelTypeMetaData(type);

            return null;
        }

        public ImportModelTypeMetaData GetModelTypeMetaData(Type type)
        {
            if (!_typeMap.ContainsKey(type))
                return null;

            return _typeMap[type];
        }

        public bool IsSkipping(ModelBase model)
        {
            var result = false;

            var meta = GetModelTypeMetaData(model.GetType());

            var entity = model as IModelEntity;
            if (entity != null)
                result = meta.IsSkipping(entity.Id);

            //Skip child if parent is skipping.
            var child = model as IModelChild;
            if (!result && child != null)
            {
                //We need to get the parent type, so we find the 'ParentId' property in the References builder.
                var parentType = meta.References.Where(kvp => kvp.Key.Name == "ParentId").First().Value;
                var parentMeta = GetModelTypeMetaData(parentType);
                result = parentMeta.IsSkippingChildren(child.ParentId);
                // Records the skipped child entity by its own id on its type's metadata.
                if (result && model is IModelChildEntity)
                    meta.Skip(entity.Id);
            }

            return result;
        }

        public ImportResults GetResults()
        {
            var typeResults = _typeMap
                .Where(kvp => { var meta = kvp.Value; return meta.Results.HasResults; })
                .Select(kvp => { var meta = kvp.Value; return meta.Results; });

            return new ImportResults(Messages, typeResults);
        }

        private void InitializeModelTypeMap(IDictionary<Type, Type> handlerTypeMap, IEnumerable<Type> modelTypes)
        {
            var repository = ServiceResolver.GetService<IRepository>();

            var foreignKeyType = typeof(ForeignKeyAttribute);

            if (modelTypes == null)
                modelTypes = repository.ModelTypes;

            foreach (Type modelType in modelTypes)
            {
                if (!_typeMap.ContainsKey(modelType))
                    _typeMap.Add(modelType, GetModelTypeMetaData(repository, handlerTypeMap, modelType));

                // Each foreign-key navigation property yields a pair of the key property named by
                // the attribute and the navigation property's type; a type pointing to itself is
                // left out so it can never wait on itself.
                var references =
                    from c in modelType.GetProperties().Select(p => new { p, fk = (ForeignKeyAttribute)Attribute.GetCustomAttribute(p, foreignKeyType) })
                    where c.fk != null && c.p.PropertyType != modelType // self references do not count
                    select new KeyValuePair<PropertyInfo, Type>(modelType.GetProperty(c.fk.Name), c.p.PropertyType);

                foreach (var reference in references)
                {
                    var propertyType = reference.Value;

                    _typeMap[modelType].References.Add(reference);

                    // Referenced types get an entry even when absent from modelTypes, so the
                    // lookup by reference type in CalculateImportability finds one; unless such a
                    // type is listed later, it has no references of its own and becomes importable
                    // in the first pass.
                    if (!_typeMap.ContainsKey(propertyType))
                        _typeMap.Add(propertyType, GetModelTypeMetaData(repository, handlerTypeMap, propertyType));
                }
            }
        }

        private static ImportModelTypeMetaData GetModelTypeMetaData(IRepository repository,
            IDictionary<Type, Type> handlerTypeMap, Type modelType)
        {
            // Stays null unless handlerTypeMap has the model type, which wins, or the type
            // subclasses ModelChild<>, which gets a reuse-or-add handler closed over the model
            // type.
            Type handlerType = null;

            // ModelTypes can be children of other Model types. We need to identify the true Model type that this type derives from.
            var type = modelType;
            // Follows Parent properties upward until it reaches a ModelEntity type or a type
            // without Parent; a child whose Parent is an entity type therefore takes that entity's
            // name.
            while (!typeof(ModelEntity).IsAssignableFrom(type))
            {
                var pi = type.GetProperty("Parent");
                if (pi == null)
                {
                    break;
                }

                type = pi.PropertyType;
            }
            // This name selects the Target row; SingleOrDefault gives the default id when none
            // matches and throws if several do.
            var typeName = type.Name;

            // Get the typeId.
            var typeId =
                (from t in repository.GetAll<Target>() where t.Type == typeName select t.Id).SingleOrDefault();

            // This will be the handler type that we want to register for this model type.
            if (handlerTypeMap.ContainsKey(modelType))
                handlerType = handlerTypeMap[modelType];
            else if (modelType.IsSubclassOfGeneric(typeof(ModelChild<>)))
                handlerType = typeof(ImportReuseOrAddHandler<>).MakeGenericType(modelType);

            return new ImportModelTypeMetaData(modelType, typeId, handlerType);
        }

        private void CalculateImportability(ImportModelTypeMetaData modelTypeMeta)
        {
            // Stops at types already importable or already checked this pass; marking Pass first
            // also ends recursion through reference cycles.
            if (modelTypeMeta.Importable || modelTypeMeta.Pass == _currentPass)
                return;

            // Mark the pass to prevent checking it more than once, regardless of importability.
            modelTypeMeta.Pass = _currentPass;

            if (modelTypeMeta.References.Count == 0)
            {
                // All types without references must be importable.
                modelTypeMeta.Importable = true;
            }
            else
            {
                // All reference model types must be importable.
                foreach (var reference in modelTypeMeta.References)
                {
                    var mtm = _typeMap[reference.Value];

                    CalculateImportability(mtm);

                    // A reference must be processed, meaning finished in an earlier pass, and not
                    // just importable. Example: A references B, and B has no references. Pass 0
                    // makes B importable but A returns here, so PostPassProcess marks B processed
                    // and leaves IsComplete false. Pass 1 finds B processed, so A becomes
                    // importable and is processed after that pass.
                    if (!mtm.Importable || !mtm.Processed)
                        return;
                }

                // All types with references will be importable if all of their references are importable.
                modelTypeMeta.Importable = true;
            }
        }
    }
}

/*
 * Writes repository models into one indented XML file at a new temporary path and returns that
 * path. Export writes every stored row of each type registered through Add(Type), following
 * foreign-key parents and child entities, and then the model collections passed to Add(models).
 * ExportAll writes every repository model type except ignored ones and does not follow relations.
 * Each object goes through a DataContractSerializer cached per type. A set of already-written
 * instances keeps an object from appearing twice in one export, and that set is cleared when the
 * export ends, whether it succeeds or fails.
 */
using Miroro.Common.Core.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
    public class XmlExporter
        : InfrastructureService<IExporter>, IXmlExporter
    {
        /// <summary>
        /// Name of the document element that wraps every serialized model.
        /// </summary>
        private readonly string _rootElementName;
        /// <summary>
        /// Prefix-to-URI pairs, each declared as an xmlns attribute on the root element.
        /// </summary>
        private readonly IDictionary<string, string> _nsPrefixMap;

        /// <summary>
        /// Types skipped by every export path, including when they are reached as parents or
        /// children.
        /// </summary>
        private readonly HashSet<Type> _ignoreTypeSet;
        private readonly HashSet<Type> _typeSet;
        /// <summary>
        /// Keyed by the generic argument given to Add, not by each model's runtime type. The stored
        /// enumerable is not enumerated until Export.
        /// </summary>
        private readonly IDictionary<Type, IEnumerable<ModelBase>> _modelMap;
        /// <summary>
        /// Per-type cache of the scalar properties copied by ConvertFromDynamicProxy.
        /// </summary>
        private readonly IDictionary<Type, IEnumerable<PropertyInfo>> _propertyMap;
        /// <summary>
        /// Holds the original instances, not proxy copies, so membership is checked against what
        /// the repository returned.
        /// </summary>
        private readonly HashSet<ModelBase> _exportedSet;

        private readonly IDictionary<Type, DataContractSerializer> _serializerMap;
        private readonly MethodInfo _getAllMethod;
        private readonly MethodInfo _getAllPredicateMethod;

        public XmlExporter(IRepository repository, IAuthorizer authorizer, ILogger<IExporter> logger, 
                    string rootElementName, IDictionary<string, string> nsPrefixMap)
                    : this(repository, authorizer, logger, rootElementName, nsPrefixMap, Enumerable.Empty<Type>())
        { }
        public XmlExporter(IRepository repository, IAuthorizer authorizer, ILogger<IExporter> logger, 
                    string rootElementName, IDictionary<string, string> nsPrefixMap, IEnumerable<Type> ignoreTypes) 
                    : base(repository, authorizer, logger)
        {
            _rootElementName = rootElementName;
            _nsPrefixMap = nsPrefixMap;

            _ignoreTypeSet = new HashSet<Type>(ignoreTypes);
            _typeSet = new HashSet<Type>();
            _modelMap = new Dictionary<Type, IEnumerable<ModelBase>>();
            _propertyMap = new Dictionary<Type, IEnumerable<PropertyInfo>>();
            _exportedSet = new HashSet<ModelBase>();

            _serializerMap = new Dictionary<Type, DataContractSerializer>();
            var repositoryType = typeof(IRepository);
            // The parameterless GetAll overload, closed over a model type at call time to load
            // every row.
            _getAllMethod = repositoryType.GetMethod("GetAll", Type.EmptyTypes);
            // Single throws unless exactly one GetAll overload takes parameters. That overload is
            // later given a predicate expression.
            _getAllPredicateMethod = repositoryType.GetMethods().Where(m => m.Name == "GetAll" && m.GetParameters().Length > 0).Single();
        }

        public void Add<TModel>() where TModel : ModelBase
        {
            Add(typeof(TModel));
        }
        public void Add(Type modelType)
        {
            // Throws through the authorizer before the type is recorded. Because the types are
            // kept in a set, duplicates collapse.
            AssertPermission(modelType);
            _typeSet.Add(modelType);
        }
        public void Add(IEnumerable<Type> modelTypes)
        {
            foreach (var type in modelTypes)
            {
                Add(type);
            }
        }

        public void Add<TModel>(TModel model) where TModel : ModelBase
        {
            Add(new[] { model });
        }
        public void Add<TModel>(IEnumerable<TModel> models) where TModel : ModelBase
        {
            // A second call with the same TModel throws, even if the first call came from the
            // single-model overload.
            var modelType = typeof(TModel);

            if (_modelMap.ContainsKey(modelType))
                throw new InvalidOperationException("Models of same type should only be added once.");
            
            _modelMap.Add(modelType, models);
        }

        public string ExportAll()
        {
            var filePath = Path.GetTempFileName();
            var xw = OpenXmlFile(filePath);

            try
            {
                // One unauthorized type aborts the whole export. The finally block still disposes
                // the writer.
                foreach (var type in _repository.ModelTypes.Except(_ignoreTypeSet))
                {
                    AssertPermission(type);
                
                    var models = (IEnumerable)_getAllMethod.MakeGenericMethod(type).Invoke(_repository, null);
                    var serializer = GetSerializer(type);
                
                    foreach (ModelBase model in models)
                    {
                        // Relations are not followed here, since every non-ignored type is written
                        // in its own pass anyway.
                        SerializeModel(serializer, xw, type, model, false);
                    }
                }

                // CloseXmlFile already disposes the writer. The Dispose in the finally block
                // covers the path where an exception skipped it.
                CloseXmlFile(xw);
            }
            finally
            {
                xw.Dispose();
                // Clearing lets the same exporter run another export without skipping objects
                // written last time.
                _exportedSet.Clear();
            }

            return filePath;
        }

        public string Export()
        {
            var filePath = Path.GetTempFileName();
            var xw = OpenXmlFile(filePath);

            try
            {
                // Types go first, so an explicit model already reached through a type pass is
                // skipped in SerializeModels.
                SerializeTypes(xw);
                SerializeModels(xw);

                CloseXmlFile(xw);
            }
            finally
            {
                xw.Dispose();
                _exportedSet.Clear();
            }

            return filePath;
        }

        private void AssertPermission(Type modelType)
        {
            var typeName = modelType.Name;
            // Matches Target rows on the type's simple name. Single throws if there is no match or
            // more than one.
            var targetId = _repository.GetAll<Target>(m => m.Type == typeName).Single().Id;
            _authorizer.AssertPermission(targetId, (int)OperationType.Read);
        }

        private bool IsReadAuthorized(Type modelType)
        {
            var typeName = modelType.Name;
            var target = _repository.GetAll<Target>(m => m.Type == typeName).SingleOrDefault();
            // A type with no Target row counts as readable, while SingleOrDefault still throws on
            // duplicate rows. This check skips quietly, where AssertPermission throws.
            return target == null || _authorizer.IsAuthorized(target.Id, (int)OperationType.Read);
        }

        private XmlWriter OpenXmlFile(string filePath)
        {
            var xws = new XmlWriterSettings { Indent = true };
            var xw = XmlWriter.Create(filePath, xws);

            // Opens the document and root element and leaves them open. Callers must end them with
            // CloseXmlFile.
            xw.WriteStartDocument();
            xw.WriteStartElement(_rootElementName);
            xw.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
            foreach (var kvp in _nsPrefixMap)
            {
                xw.WriteAttributeString("xmlns", kvp.Key, null, kvp.Value);
            }

            return xw;
        }
        private void CloseXmlFile(XmlWriter xw)
        {
            xw.WriteEndElement();
            xw.WriteEndDocument();
            xw.Close();
            xw.Dispose();
        }

        private DataContractSerializer GetSerializer(Type modelType)
        {
            // Serializers are built lazily, one per type, and reused across exports.
            if (!_serializerMap.ContainsKey(modelType))
                _serializerMap.Add(modelType, new DataContractSerializer(modelType));
            return _serializerMap[modelType];
        }

        private void SerializeTypes(XmlWriter xw)
        {
            foreach (var type in _typeSet.Except(_ignoreTypeSet))
            {
                var models = (IEnumerable)_getAllMethod.MakeGenericMethod(type).Invoke(_repository, null);
                var serializer = GetSerializer(type);

                foreach (ModelBase model in models)
                {
                    SerializeModel(serializer, xw, type, model, true);
                }
            }
        }
        private void SerializeModels(XmlWriter xw)
        {
            foreach (var kvp in _modelMap)
            {
                var modelType = kvp.Key;
                // The ignore set is checked here because Add(models) does not consult it. Explicit
                // models get no permission check.
                if (_ignoreTypeSet.Contains(modelType)) continue;

                var serializer = GetSerializer(modelType);
                foreach (ModelBase model in kvp.Value)
                {
                    // includeRelated takes its default of true, so parents and children of
                    // explicit models are written too.
                    SerializeModel(serializer, xw, modelType, model);
                }
            }
        }
        private void SerializeModel(DataContractSerializer serializer, XmlWriter xw, Type modelType, ModelBase model, bool includeRelated = true)
        {
            var m = model;
            // An object already written is skipped. This also ends recursion when parents and
            // children point back at each other.
            if (_exportedSet.Contains(model)) return;

            var type = model.GetType();
            // Entity Framework proxy types are generated subclasses. The serializer built for
            // modelType would otherwise meet a runtime type it was not created for.
            if (type.BaseType != null && type.Namespace == "System.Data.Entity.DynamicProxies")
            {
                // ModelEntity instances use their own Copy, and other types fall back on
                // reflection copying.
                if (model is ModelEntity) m = ((ModelEntity)model).Copy(false, true);
                else m = ConvertFromDynamicProxy(modelType, model);
            }
            
            serializer.WriteObject(xw, m);
            // The original is recorded rather than the copy m, so later encounters of the same
            // repository instance match.
            _exportedSet.Add(model);

            if (includeRelated)
                SerializeRelatedModels(xw, modelType, model);
        }
        /// <summary>
        /// Walks two directions: parents through ForeignKey-marked properties, then children
        /// through the repository's child type map.
        /// </summary>
        private void SerializeRelatedModels(XmlWriter xw, Type modelType, ModelBase model)
        {
            var foreignKeyType = typeof(ForeignKeyAttribute);
            var funcType = typeof(Func<,>);
            var boolType = typeof(bool);
            var childBaseType = typeof(ModelChildEntity<>);
            var repositoryType = typeof(IRepository);

            var relatedParents = modelType
                .GetProperties()
                .Where(p => Attribute.IsDefined(p, foreignKeyType, true) && p.PropertyType != modelType);

            foreach (var parent in relatedParents)
            {
                if (_ignoreTypeSet.Contains(parent.PropertyType) || !IsReadAuthorized(parent.PropertyType)) continue;

                var serializer = GetSerializer(parent.PropertyType);

                var relatedModel = (ModelBase)parent.GetValue(model);
                // Recurses with includeRelated true, so a parent's own parents and children are
                // written as well.
                if (relatedModel != null) SerializeModel(serializer, xw, parent.PropertyType, relatedModel, true);
            }

            // Types with no entry in the child map have no children to export.
            if (!_repository.ChildModelTypeMap.ContainsKey(modelType)) return;
            // Ignored and unreadable child types are dropped before any query runs.
            var relatedModelTypes = _repository.ChildModelTypeMap[modelType].Except(_ignoreTypeSet).Where(IsReadAuthorized);

            foreach (var childModelType in relatedModelTypes)
            {
                var serializer = GetSerializer(childModelType);

                var entityType = childModelType;
                var funcGenericType = funcType.MakeGenericType(entityType, boolType);

                var entity = Expression.Parameter(entityType, "c");
                // Builds c => c.ParentId == id. For a model with Id 7, it loads every child row
                // whose ParentId equals 7. The child type needs a ParentId property and the model
                // must implement IModelEntity.
                var predicateBody = Expression.Equal(Expression.Property(entity, entityType.GetProperty("ParentId")),
                                                        Expression.Constant(((IModelEntity)model).Id));
                var predicate = Expression.Lambda(funcGenericType, predicateBody, new[] { entity });

                var method = _getAllPredicateMethod.MakeGenericMethod(entityType);
                // Calls the predicate overload of GetAll, closed over the child type, with the
                // lambda built above.
                var related = (IEnumerable)method.Invoke(_repository, new[] { predicate });

                foreach (ModelBase relatedModel in related)
                {
                    SerializeModel(serializer, xw, entityType, relatedModel, true);
                }
            }
        }
        /// <summary>
        /// Needs a public parameterless constructor on modelType. Navigation properties,
        /// ICollection&lt;&gt; properties and NotMapped properties are not copied, so the copy
        /// carries only scalar data.
        /// </summary>
        private ModelBase ConvertFromDynamicProxy(Type modelType, ModelBase model)
        {
            if (!_propertyMap.ContainsKey(modelType))
            {
                var modelBaseType = typeof(ModelBase);
                var collectionType = typeof(ICollection<>);
                var notMappedType = typeof(NotMappedAttribute);
                _propertyMap.Add(modelType, modelType.GetProperties().Where(p => p.CanRead && p.CanWrite
                        && !Attribute.IsDefined(p, notMappedType)
                        && !modelBaseType.IsAssignableFrom(p.PropertyType)
                        && !collectionType.IsAssignableFromGeneric(p.PropertyType)));
            }

            var ctor = modelType.GetConstructor(Type.EmptyTypes);
            var modelCopy = (ModelBase)ctor.Invoke(null);

            foreach (var property in _propertyMap[modelType])
            {
                property.SetValue(modelCopy, property.GetValue(model));
            }

            return modelCopy;
        }
    }
}

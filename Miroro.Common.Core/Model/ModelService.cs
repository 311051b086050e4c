/*
 * Generic base for services over TModel that adds reflection-driven default instances, permission
 * checks, ordering and logging bound to one operation target. The static constructor runs once per
 * closed generic type and sorts TModel's mapped read/write reference-type properties into
 * collection and plain reference lists. GetDefault uses those lists to replace nulls with empty
 * strings, new objects and List<T> instances. The constructor resolves _targetId once, and the
 * AssertPermission, Log and ordering helpers pass it or _orderers down to the authorizer and
 * ModelServiceBase.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Reflection;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Utility;

namespace Miroro.Common.Core.Model
{
    public abstract class ModelService<TTarget, TModel, TLog> : ModelServiceBase<TLog>
        where TTarget : ModelBase, IModelEntity
        where TModel : ModelBase, new()
    {
        /// <summary>
        /// Filled only by the static constructor; shared by every instance of the same closed
        /// generic type.
        /// </summary>
        protected static readonly IList<PropertyInfo> _referenceProperties = new List<PropertyInfo>();
        protected static readonly IList<PropertyInfo> _collectionProperties = new List<PropertyInfo>();
        protected readonly int _targetId;
        /// <summary>
        /// Starts empty; Order and GetPage use whatever orderers have been added to it.
        /// </summary>
        protected readonly OrdererList<TModel> _orderers = new OrdererList<TModel>();

        static ModelService()
        {
            var modelType = typeof(TModel);
            var collectionType = typeof(ICollection<>);
            var notMappedAtt = typeof(NotMappedAttribute);

            foreach (var prop in modelType.GetProperties())
            {
                // Read-only, write-only and NotMapped properties are skipped, so computed values
                // such as File.Type are never touched.
                if (prop.CanRead && prop.CanWrite && !prop.IsDefined(notMappedAtt))
                {
                    var propType = prop.PropertyType;

                    // Value-type properties are left alone. Strings are reference types and
                    // therefore land in the reference list.
                    if (!propType.IsValueType)
                    {
                        if (collectionType.IsAssignableFromGeneric(propType))
                            _collectionProperties.Add(prop);
                        else
                            _referenceProperties.Add(prop);
                    }
                }
            }
        }

        public ModelService(
            IRepository repository,
            IAuthorizer authorizer,
            ILogger<TLog> logger,
            IUserSettingsProvider settings
        ) : base(repository, authorizer, logger, settings)
        {
            // Resolved once per instance and reused by every permission check and log call below.
            _targetId = authorizer.GetOperationTarget<TTarget>();
        }

        public virtual TModel GetDefault(bool isTemplate = false)
        {
            var model = new TModel();

            InitializeReferenceTypes(model);
            // With isTemplate true each empty collection also gets one new item, so a template
            // shows a blank row.
            InitializeCollections(model, isTemplate);

            return model;
        }

        protected virtual void InitializeReferenceTypes(TModel model)
        {
            var stringType = typeof(string);
            
            foreach (PropertyInfo prop in _referenceProperties)
            {
                // Only null values are replaced; anything set by TModel's own constructor is kept.
                if (prop.GetValue(model) == null)
                {
                    var propType = prop.PropertyType;

                    if (propType == stringType)
                        prop.SetValue(model, string.Empty);
                    else
                    {
                        // Only a public parameterless constructor is used; types without one, such
                        // as interfaces, stay null.
                        var propCtor = propType.GetConstructor(Type.EmptyTypes);

                        if (propCtor != null)
                            prop.SetValue(model, propCtor.Invoke(null));
                    }
                }
            }
        }

        protected virtual void InitializeCollections(TModel model, bool addFirstItem = false)
        {
            var collectionListType = typeof(List<>);

            foreach (PropertyInfo prop in _collectionProperties)
            {
                Type iCollectType = prop.PropertyType.GetInterface("ICollection`1");
                // When the property is declared as ICollection<T> itself, GetInterface finds no
                // implemented ICollection`1, so the declared type is used directly.
                Type collectType = iCollectType != null ? iCollectType : prop.PropertyType;
                object collection = prop.GetValue(model);
                Type itemType = collectType.GetGenericArguments()[0];

                if (collection == null)
                {
                    // The List<T> type is also kept in collectType, so Count and Add are found on
                    // the new list below.
                    collectType = collectionListType.MakeGenericType(itemType);
                    collection = collectType.GetConstructor(Type.EmptyTypes).Invoke(null);
                    prop.SetValue(model, collection);
                }

                if (addFirstItem)
                {
                    PropertyInfo countProp = collectType.GetProperty("Count");
                    MethodInfo addMethod = collectType.GetMethod("Add");

                    // Example: a null ICollection<Tag> with addFirstItem true becomes a List<Tag>
                    // holding one new Tag; a collection that already has items is left as is.
                    if ((int)countProp.GetValue(collection) == 0)
                        addMethod.Invoke(collection, new object[] { itemType.GetConstructor(Type.EmptyTypes).Invoke(null) });
                }
            }
        }

        protected virtual void AssertPermission(int operationId)
        {
            _authorizer.AssertPermission(_targetId, operationId);
        }

        protected virtual void AssertPermission<TModelBase>(int operationId, TModelBase model)
            where TModelBase : ModelBase
        {
            _authorizer.AssertPermission(_targetId, operationId, model);
        }

        protected virtual void AssertPermission<TModelBase>(int operationId, TModelBase modelOrig, TModelBase modelNew)
            where TModelBase : ModelBase
        {
            _authorizer.AssertPermission(_targetId, operationId, modelOrig, modelNew);
        }

        protected IQueryable<TModel> Order(IQueryable<TModel> models, OrderProperty orderProperty)
        {
            return orderProperty.Order(models, _orderers);
        }

        protected IQueryable<TModel> Order(IQueryable<TModel> models)
        {
            return _orderers.Order(models);
        }

        protected IQueryable<TModel> GetPage(IQueryable<TModel> models, OrderedOffset orderedOffset)
        {
            return GetPage(models, _orderers, orderedOffset);
        }

        /// <summary>
        /// Overrides the base version so errors are logged against this service's target instead of
        /// the base's fixed one.
        /// </summary>
        protected override void Log(Exception exception)
        {
            Log(_targetId, exception);
        }

        protected override void Log(int eventId, params string[] eventData)
        {
            Log(_targetId, eventId, null, eventData);
        }

        protected void Log(int eventId, TTarget model, params string[] eventData)
        {
            Log(_targetId, eventId, model, eventData);
        }
    }
}

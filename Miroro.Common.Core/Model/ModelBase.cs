using Miroro.Common.Core.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Miroro.Common.Core.Model
{
    /// <summary>
    /// Models are equal and hash alike by their [Key] properties. The reflected key and value
    /// property lists are cached per model type and shared by every instance and thread.
    /// </summary>
    [DataContract]
    public abstract class ModelBase
    {
        #region Fields

        /// <summary>
        /// Filled lazily on the first GetKeyValues call for a type. A type without [Key] properties
        /// caches an empty array, not null, so it is not reflected again.
        /// </summary>
        private static readonly IDictionary<Type, PropertyInfo[]> _keyMap = new Dictionary<Type, PropertyInfo[]>();
        private static readonly IDictionary<Type, IList<PropertyInfo>> _valueMap = new Dictionary<Type, IList<PropertyInfo>>();
        /// <summary>
        /// Held only around single dictionary reads and writes. Reflection runs outside it, so two
        /// threads may build the same list at once; the later write wins and both lists have the
        /// same contents.
        /// </summary>
        private static readonly object _staticFieldLock = new object();

        #endregion

        #region Methods

        /// <summary>
        /// Gets the type of the model (if the model type is a proxy for ex: EF then the base type will be returned).
        /// </summary>
        /// <returns>The model type.</returns>
        public Type GetModelType()
        {
            var type = GetType();
            // EF6 proxy classes sit in this namespace and derive directly from the model class.
            // Stepping up one level lets a proxy and a plain instance share cache entries, type
            // checks and hash seeds.
            if (type.BaseType != null && type.Namespace == "System.Data.Entity.DynamicProxies")
                type = type.BaseType;
            return type;
        }

        /// <summary>
        /// Gets the model property key values.
        /// </summary>
        /// <returns>The key values for the model (in ordered sequence).</returns>
        public object[] GetKeyValues()
        {
            var modelType = GetModelType(); // get the full model type
            PropertyInfo[] modelKeyProperties;
            lock (_staticFieldLock)
                _keyMap.TryGetValue(modelType, out modelKeyProperties);
            if (modelKeyProperties == null)
            {
                // fetch key properties [ordered]

                var keyAttribute = typeof(KeyAttribute);
                // Keys are ordered by ColumnAttribute.Order, and keys without the attribute get -1
                // and come first. For example, keys with Order 1 and Order 0 give [Order 0 value,
                // Order 1 value]. OrderBy is stable, so ties keep reflection order.
                var keyProps = modelType.GetProperties().Where(p => Attribute.IsDefined(p, keyAttribute, true))
                    .OrderBy(p => { var column = p.GetCustomAttribute<ColumnAttribute>(); return column != null ? column.Order : -1; }).ToArray();

                lock (_staticFieldLock)
                    _keyMap[modelType] = keyProps;
                modelKeyProperties = keyProps;
            }
            var keyValues = new object[modelKeyProperties.Length];
            for (int i = 0; i < modelKeyProperties.Length; i++)
                keyValues[i] = modelKeyProperties[i].GetValue(this);

            return keyValues;
        }

        /// <summary>
        /// Gets the model property values.
        /// </summary>
        /// <returns>The values for the model (in reflection sequence).</returns>
        public object[] GetValues()
        {
            var modelType = GetModelType(); // get the full model type

            IList<PropertyInfo> modelValueProperties;
            lock (_staticFieldLock)
                _valueMap.TryGetValue(modelType, out modelValueProperties);
            if (modelValueProperties == null)
            {
                // fetch properties that are does not have:
                // key-, not-mapped-, or ignore value attributes 
                // AND that are not ModelBase's or ICollection's thereof

                var keyAttribute = typeof(KeyAttribute);
                var notMappedType = typeof(NotMappedAttribute);
                var ignoreValueType = typeof(IgnoreValueAttribute);
                var modelBaseType = typeof(ModelBase);
                var collectionType = typeof(ICollection<>);
                // Navigation properties are excluded: single models and collection types. Only
                // scalar columns take part in value hashing.
                var valueProps = modelType.GetProperties()
                    .Where(p => !Attribute.IsDefined(p, keyAttribute, true) && !Attribute.IsDefined(p, notMappedType)
                    && !Attribute.IsDefined(p, ignoreValueType) && !modelBaseType.IsAssignableFrom(p.PropertyType)
                    && !collectionType.IsAssignableFromGeneric(p.PropertyType))
                    .ToList();

                lock (_staticFieldLock)
                    _valueMap[modelType] = valueProps;
                modelValueProperties = valueProps;
            }
            var values = new object[modelValueProperties.Count];
            for (int i = 0; i < modelValueProperties.Count; i++)
                values[i] = modelValueProperties[i].GetValue(this);

            return values;
        }

        /// <summary>
        /// Gets the hash code for a set set of values and a type.
        /// </summary>
        /// <param name="modelType">The model type.</param>
        /// <param name="values">The values.</param>
        /// <returns>The hash code for a set of values.</returns>
        public static int GetHashCode(Type modelType, IEnumerable<object> values)
        {
            // Lets hash * 23 wrap around on overflow instead of throwing when the build enables
            // checked arithmetic.
            unchecked
            {
                // Seeding with the type keeps equal keys of different model types apart. One int
                // key 5 gives typeHash * 23 + 5.
                int hash = modelType.GetHashCode();
                foreach (var value in values)
                {
                    int valueHash;
                    // Null, empty and whitespace-only strings all hash to 67. Other strings are
                    // lower-cased so the hash follows the case-insensitive comparison in
                    // KeyValueEquals. Keep the two in step, or Equals-equal models could hash
                    // differently.
                    if (value == null)
                        valueHash = 67;
                    else if (value is string)
                    {
                        var stringValue = ((string)value);
                        valueHash = (!String.IsNullOrWhiteSpace(stringValue)) ? stringValue.ToLower().GetHashCode() : 67;
                    }
                    else
                        valueHash = value.GetHashCode();

                    hash = hash * 23 + valueHash;
                }
                return hash;
            }
        }

        /// <summary>
        /// Gets this model's hash code.
        /// </summary>
        /// <returns>A hash code for the current <see cref="ModelBase" />.</returns>
        public override int GetHashCode()
        {
            // Built from keys only, matching Equals. Key values must not change while the model is
            // held in a hash set or used as a dictionary key.
            return GetHashCode(GetModelType(), GetKeyValues());
        }

        /// <summary>
        /// Gets the model's value hash code.
        /// </summary>
        /// <returns>The value has code.</returns>
        public int GetValueHashCode()
        {
            return GetHashCode(GetModelType(), GetValues());
        }

        /// <summary>
        /// Returns a boolean value indicating whether or not the specified object is the same type and has the same key value(s).
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>A boolean value indicating if the specified object is the same as this one.</returns>
        public override bool Equals(object obj)
        {
            var other = obj as ModelBase;
            // Compares GetModelType, so an EF proxy equals a plain instance with the same keys.
            if (other == null || GetModelType() != other.GetModelType())
                return false;
            var keys = GetKeyValues();
            var otherKeys = other.GetKeyValues();
            if (keys.Length != otherKeys.Length)
                return false;
            for (int i = 0; i < keys.Length; i++)
                if (!KeyValueEquals(keys[i], otherKeys[i]))
                    return false;
            return true;
        }

        /// <summary>
        /// Two strings compare case-insensitively with the same ToLower used for hashing.
        /// Everything else uses Object.Equals, so a boxed int 1 and a boxed long 1 differ.
        /// </summary>
        private static bool KeyValueEquals(object a, object b)
        {
            var stringA = a as string;
            var stringB = b as string;
            if (stringA != null && stringB != null)
                return stringA.ToLower() == stringB.ToLower();
            return Object.Equals(a, b);
        }

        /// <summary>
        /// Returns a boolean value indicating whether or not the specified object is the same type and has the same value.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>A boolean value indicating if the specified object has the same value as this one.</returns>
        public bool EqualsValues(object obj)
        {
            // Compares value hash codes only. Two models whose value hashes match are reported as
            // equal, and the type enters only through the seed of each hash.
            return obj != null && obj is ModelBase && GetValueHashCode() == ((ModelBase)obj).GetValueHashCode();
        }

        #endregion

        #region Overrides of Object

        /// <summary>
        /// Returns a <see cref="string" /> that represents the current <see cref="ModelBase" />.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents the current <see cref="ModelBase" />.</returns>
        public override string ToString()
        {
            var modelType = GetModelType();
            // Keys appear in key order, and a null key prints as an empty entry.
            return "Type: " + modelType.Name + "; Key(s): " + String.Join(", ", GetKeyValues());
        }

        #endregion
    }
}

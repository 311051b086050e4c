/*
 * Holds what a DatabaseContext needs to open and map a database: a connection name or connection
 * string, the model types to register, a database initializer and an optional seeder. The static
 * GetModelTypes overloads narrow assemblies or type lists down to the concrete model classes. The
 * constructor also builds a map from each entity type to the ModelChild<> types that point at it.
 * DatabaseContext.Initialize later sets IsInitialized and clears Initializer and Seeder on the
 * same instance.
 */
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;

namespace Miroro.Common.Core.Infrastructure
{
    public class DatabaseConfiguration
    {
        public string NameOrConnectionString { get; private set; }

        public IEnumerable<Type> ModelTypes { get; private set; }

        public IDictionary<Type, IEnumerable<Type>> ChildModelTypeMap { get; private set; }

        public bool IsInitialized { get; set; }

        public IDatabaseInitializer<DatabaseContext> Initializer { get; set; }

        public IDatabaseSeeder Seeder { get; set; }

        public DatabaseConfiguration(
            string nameOrConnectionString,
            IEnumerable<Type> modelTypes,
            IDatabaseInitializer<DatabaseContext> initializer,
            IDatabaseSeeder seeder = null
        ) {
            NameOrConnectionString = nameOrConnectionString;
            ModelTypes = modelTypes;
            // The child map is computed once, here; a null modelTypes gives an empty map rather
            // than an exception.
            ChildModelTypeMap = GetChildModelTypeMap(modelTypes);
            IsInitialized = false;
            Initializer = initializer;
            Seeder = seeder;
        }

        /// <summary>
        /// Results are concatenated in assembly order into one list, so an assembly passed twice
        /// contributes its types twice.
        /// </summary>
        public static IEnumerable<Type> GetModelTypes(IEnumerable<Assembly> assemblies)
        {
            List<Type> types = new List<Type>();
            foreach (Assembly assembly in assemblies)
            {
                types.AddRange(GetModelTypes(assembly));
            }
            return types;
        }

        public static IEnumerable<Type> GetModelTypes(Assembly assembly)
        {
            return GetModelTypes(assembly.GetTypes());
        }

        public static IEnumerable<Type> GetModelTypes(IEnumerable<Type> types)
        {
            // IsSubclassOf excludes ModelBase itself, and the false argument means
            // IgnoreModelAttribute counts only when declared on the type, not inherited from a
            // base class.
            return types.Where(t => t.IsSubclassOf(typeof(ModelBase)) && !t.IsAbstract && !t.IsDefined(typeof(IgnoreModelAttribute), false));
        }

        private static IDictionary<Type, IEnumerable<Type>> GetChildModelTypeMap(IEnumerable<Type> modelTypes)
        {
            var map = new Dictionary<Type, IEnumerable<Type>>();

            if (modelTypes != null)
            {
                var entityType = typeof(IModelEntity);
                IEnumerable<Type> parentTypes = modelTypes.Where(t => entityType.IsAssignableFrom(t));
                var childType = typeof(ModelChild<>);
                IEnumerable<Type> childTypes = modelTypes.Where(t => t.IsSubclassOfGeneric(childType));
                foreach (var parentType in parentTypes)
                {
                    // A child is matched by the first generic argument of its direct base type,
                    // e.g. class Note : ModelChild<Order> goes under map[Order].
                    var childrenTypes = childTypes.Where(ct => ct.BaseType.GetGenericArguments()[0] == parentType).ToList();
                    // Parents without children get no key, so callers must check for the key
                    // before reading it.
                    if (childrenTypes.Count == 0) continue;
                    map[parentType] = childrenTypes;
                }
            }

            return map;
        }
    }
}

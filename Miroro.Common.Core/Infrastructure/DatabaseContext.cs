/*
 * Entity Framework context whose connection and mapped entities come from a DatabaseConfiguration,
 * either passed in or taken from the static GlobalConfiguration. GetContext runs the configured
 * initializer the first time a configuration is used and then hands back a new context.
 * OnModelCreating registers every type in ModelTypes through DbModelBuilder.Entity<T>. It applies
 * any matching ModelConfiguration.ConfigureEntity overload and turns off cascade delete for
 * one-to-many relationships.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Reflection;

namespace Miroro.Common.Core.Infrastructure
{
    /// <summary>
    /// Acts as a wrapper for Entity Framework context with alterable connection strings.
    /// </summary>
    public class DatabaseContext : DbContext
    {
        public static DatabaseConfiguration GlobalConfiguration { get; set; }

        public DatabaseConfiguration LocalConfiguration { get; protected set; }

        public DatabaseContext() : this(GlobalConfiguration) { }

        /// <summary>
        /// With a null configuration the base constructor receives the class name "DatabaseContext"
        /// as the connection name.
        /// </summary>
        public DatabaseContext(DatabaseConfiguration configuration)
            : base(configuration != null ? configuration.NameOrConnectionString : typeof(DatabaseContext).Name)
        {
            LocalConfiguration = configuration;
        }

        public static DatabaseContext GetContext()
        {
            return GetContext(GlobalConfiguration);
        }

        /// <summary>
        /// config must be non-null; after initialization the context used to run it is disposed and
        /// a new one is created, so the caller never gets the initializing instance.
        /// </summary>
        public static DatabaseContext GetContext(DatabaseConfiguration config)
        {
            var context = new DatabaseContext(config);
            if (!config.IsInitialized)
            {
                Initialize(context);
                context.Dispose();
                context = new DatabaseContext(config);
            }
            return context;
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            RegisterEntities(modelBuilder);
            modelBuilder.Conventions.Remove<OneToManyCascadeDeleteConvention>();
            base.OnModelCreating(modelBuilder);
        }

        protected void RegisterEntities(DbModelBuilder modelBuilder)
        {
            // The method is looked up by name to get the generic Entity<T>(), which
            // MakeGenericMethod closes for each model type.
            var entity = typeof(DbModelBuilder).GetMethod("Entity");
            foreach (var type in LocalConfiguration.ModelTypes)
            {
                object entityConfig = entity.MakeGenericMethod(type).Invoke(modelBuilder, new object[] { });
                // The overload is chosen by the exact EntityTypeConfiguration<T> parameter type; a
                // type with no overload is mapped by conventions only.
                MethodInfo configMethod = typeof(ModelConfiguration).GetMethod("ConfigureEntity", new[] { entityConfig.GetType() });
                if (configMethod != null) configMethod.Invoke(null, new object[] { entityConfig });
            }
        }

        /// <summary>
        /// Database.SetInitializer is static per context type, so it affects every DatabaseContext.
        /// Initialize(false) skips the run if it already ran in this app domain.
        /// </summary>
        private static void Initialize(DatabaseContext context)
        {
            DatabaseConfiguration localConfiguration = context.LocalConfiguration;
            Database.SetInitializer(localConfiguration.Initializer);
            context.Database.Initialize(false);
            localConfiguration.IsInitialized = true;
            localConfiguration.Initializer = null;
            localConfiguration.Seeder = null;
        }
    }
}

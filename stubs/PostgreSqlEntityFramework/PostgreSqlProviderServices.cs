// Stand-in for SQL Server's Entity Framework 6 provider (System.Data.SqlClient / EntityFramework.SqlServer),
// on PostgreSQL through Npgsql: the provider services EF6 finds under the invariant name "Npgsql".
// It makes commands from command trees, and creates, finds and drops databases through the "postgres" database.
// Readers are buffered (BufferedDataReader), as SQL Server's MultipleActiveResultSets lets several stay open.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure.DependencyResolution;
using System.Data.Entity.Infrastructure.Interception;
using System.Data.Entity.Migrations.Sql;
using System.Linq;
using Npgsql;
using NpgsqlTypes;

namespace PostgreSqlEntityFramework
{
    public sealed class PostgreSqlProviderServices : DbProviderServices
    {
        public const string ProviderInvariantName = "Npgsql";

        public static readonly PostgreSqlProviderServices Instance = new PostgreSqlProviderServices();

        // What every database of this provider needs: citext for SQL Server's case-insensitive strings, and
        // boolean = integer comparisons for the T-SQL of migrations ("where IsPublished = 1").
        public const string DatabaseSetupSql =
            "CREATE EXTENSION IF NOT EXISTS citext;\n" +
            "CREATE OR REPLACE FUNCTION bool_eq_int(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 = ($2 <> 0)';\n" +
            "CREATE OR REPLACE FUNCTION bool_ne_int(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 <> ($2 <> 0)';\n" +
            "DO $setup$ BEGIN\n" +
            "IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '=' AND oprleft = 'boolean'::regtype AND oprright = 'integer'::regtype) THEN\n" +
            "CREATE OPERATOR = (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = bool_eq_int);\n" +
            "CREATE OPERATOR <> (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = bool_ne_int);\n" +
            "END IF;\n" +
            "END $setup$;";

        static PostgreSqlProviderServices()
        {
            DbInterception.Add(new SetupInterceptor());
        }

        private PostgreSqlProviderServices()
        {
            AddDependencyResolver(new SingletonDependencyResolver<Func<MigrationSqlGenerator>>(
                () => new PostgreSqlMigrationSqlGenerator(), ProviderInvariantName));
        }

        // Npgsql learns a database's types once per connection string; when a migration has just created citext,
        // it must learn them again to read citext columns.
        private sealed class SetupInterceptor : IDbCommandInterceptor
        {
            public void NonQueryExecuted(DbCommand command, DbCommandInterceptionContext<int> interceptionContext)
            {
                if (command is NpgsqlCommand && command.CommandText == DatabaseSetupSql && interceptionContext.Exception == null)
                {
                    ((NpgsqlConnection)command.Connection).ReloadTypes();
                }
            }

            public void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<int> interceptionContext)
            {
            }

            public void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
            {
            }

            // Several open readers on one connection, as SQL Server's MultipleActiveResultSets allows (BufferedDataReader).
            public void ReaderExecuted(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
            {
                if (command is NpgsqlCommand && interceptionContext.Exception == null && interceptionContext.Result != null &&
                    !(interceptionContext.Result is BufferedDataReader))
                {
                    interceptionContext.Result = new BufferedDataReader(interceptionContext.Result);
                }
            }

            public void ScalarExecuting(DbCommand command, DbCommandInterceptionContext<object> interceptionContext)
            {
            }

            public void ScalarExecuted(DbCommand command, DbCommandInterceptionContext<object> interceptionContext)
            {
            }
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            // The token is fixed, and the connection is neither opened nor queried; SQL Server's
            // provider reads the server version to choose a token such as 2008 or 2012.
            return PostgreSqlProviderManifest.Token;
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            // Any token, even null or an unknown one, gives the same manifest; SQL Server's
            // provider throws for a token it does not recognise.
            return PostgreSqlProviderManifest.Instance;
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            List<NpgsqlParameter> parameters;
            NpgsqlCommand command = new NpgsqlCommand(PostgreSqlGenerator.Generate(commandTree, true, out parameters));
            foreach (KeyValuePair<string, TypeUsage> parameter in commandTree.Parameters)
            {
                command.Parameters.Add(CreateParameter(parameter.Key, parameter.Value, null));
            }
            foreach (NpgsqlParameter parameter in parameters)
            {
                command.Parameters.Add(parameter);
            }
            return CreateCommandDefinition(command);
        }

        public static NpgsqlParameter CreateParameter(string name, TypeUsage type, object value)
        {
            NpgsqlParameter parameter = new NpgsqlParameter();
            parameter.ParameterName = name;
            parameter.NpgsqlDbType = DbType(((PrimitiveType)type.EdmType).PrimitiveTypeKind);
            parameter.Value = value ?? DBNull.Value;
            return parameter;
        }

        protected override void SetDbParameterValue(DbParameter parameter, TypeUsage parameterType, object value)
        {
            // an enum key value (DbSet.Find) goes as its number, as SQL Server's SqlParameter takes it
            if (value is Enum) value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            parameter.Value = value ?? DBNull.Value;
        }

        private static NpgsqlDbType DbType(PrimitiveTypeKind kind)
        {
            switch (kind)
            {
                case PrimitiveTypeKind.Boolean: return NpgsqlDbType.Boolean;
                case PrimitiveTypeKind.Byte: return NpgsqlDbType.Smallint;
                case PrimitiveTypeKind.SByte: return NpgsqlDbType.Smallint;
                case PrimitiveTypeKind.Int16: return NpgsqlDbType.Smallint;
                case PrimitiveTypeKind.Int32: return NpgsqlDbType.Integer;
                case PrimitiveTypeKind.Int64: return NpgsqlDbType.Bigint;
                case PrimitiveTypeKind.Single: return NpgsqlDbType.Real;
                case PrimitiveTypeKind.Double: return NpgsqlDbType.Double;
                case PrimitiveTypeKind.Decimal: return NpgsqlDbType.Numeric;
                case PrimitiveTypeKind.String: return NpgsqlDbType.Text;
                case PrimitiveTypeKind.DateTime: return NpgsqlDbType.Timestamp;
                case PrimitiveTypeKind.DateTimeOffset: return NpgsqlDbType.TimestampTz;
                case PrimitiveTypeKind.Time: return NpgsqlDbType.Interval;
                case PrimitiveTypeKind.Guid: return NpgsqlDbType.Uuid;
                case PrimitiveTypeKind.Binary: return NpgsqlDbType.Bytea;
                default: throw new NotSupportedException("No Npgsql type for " + kind + ".");
            }
        }

        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            string database = DatabaseName(connection);
            using (NpgsqlConnection maintenance = MaintenanceConnection(connection))
            {
                Execute(maintenance, commandTimeout,
                    "CREATE DATABASE " + PostgreSqlGenerator.Quote(database) + " TEMPLATE template0 ENCODING 'UTF8'");
            }
            using (NpgsqlConnection created = ((NpgsqlConnection)connection).CloneWith(connection.ConnectionString))
            {
                created.Open();
                Execute(created, commandTimeout, DatabaseSetupSql);
                string tables = CreateTablesSql(storeItemCollection);
                if (tables.Length > 0)
                {
                    Execute(created, commandTimeout, tables);
                }
                created.ReloadTypes();
            }
        }

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            using (NpgsqlConnection maintenance = MaintenanceConnection(connection))
            using (NpgsqlCommand command = new NpgsqlCommand("SELECT count(*) FROM pg_database WHERE datname = @name", maintenance))
            {
                command.Parameters.AddWithValue("name", DatabaseName(connection));
                if (commandTimeout.HasValue)
                {
                    command.CommandTimeout = commandTimeout.Value;
                }
                return Convert.ToInt64(command.ExecuteScalar()) > 0;
            }
        }

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, Lazy<StoreItemCollection> storeItemCollection)
        {
            // The lazy store model is never used here; SQL Server's provider can fall back to
            // looking for the model's tables when it is denied the query on the server's database
            // list.
            return DbDatabaseExists(connection, commandTimeout, (StoreItemCollection)null);
        }

        protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            NpgsqlConnection.ClearPool((NpgsqlConnection)connection);
            using (NpgsqlConnection maintenance = MaintenanceConnection(connection))
            {
                Execute(maintenance, commandTimeout,
                    "DROP DATABASE IF EXISTS " + PostgreSqlGenerator.Quote(DatabaseName(connection)) + " WITH (FORCE)");
            }
        }

        protected override string DbCreateDatabaseScript(string providerManifestToken, StoreItemCollection storeItemCollection)
        {
            return DatabaseSetupSql + "\n" + CreateTablesSql(storeItemCollection);
        }

        private static string DatabaseName(DbConnection connection)
        {
            return new NpgsqlConnectionStringBuilder(connection.ConnectionString).Database;
        }

        // A connection to the "postgres" maintenance database with the same server and credentials.
        private static NpgsqlConnection MaintenanceConnection(DbConnection connection)
        {
            NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder(connection.ConnectionString);
            builder.Database = "postgres";
            builder.Pooling = false;
            NpgsqlConnection maintenance = ((NpgsqlConnection)connection).CloneWith(builder.ConnectionString);
            maintenance.Open();
            return maintenance;
        }

        private static void Execute(NpgsqlConnection connection, int? commandTimeout, string sql)
        {
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
            {
                if (commandTimeout.HasValue)
                {
                    command.CommandTimeout = commandTimeout.Value;
                }
                command.ExecuteNonQuery();
            }
        }

        // Tables, keys and foreign keys of a store model, for Database.Create() and CreateDatabaseIfNotExists.
        private static string CreateTablesSql(StoreItemCollection storeItems)
        {
            if (storeItems == null)
            {
                return "";
            }
            List<string> statements = new List<string>();
            foreach (EntityContainer container in storeItems.GetItems<EntityContainer>())
            {
                foreach (EntitySet set in container.BaseEntitySets.OfType<EntitySet>())
                {
                    string schema = set.Schema ?? container.Name;
                    List<string> columns = new List<string>();
                    foreach (EdmProperty property in set.ElementType.Properties)
                    {
                        columns.Add(PostgreSqlGenerator.Quote(property.Name) + " " + PostgreSqlMigrationSqlGenerator.ColumnType(
                            property.PrimitiveType.PrimitiveTypeKind,
                            property.StoreGeneratedPattern == StoreGeneratedPattern.Identity,
                            property.Precision, property.Scale) + (property.Nullable ? " NULL" : " NOT NULL"));
                    }
                    columns.Add("CONSTRAINT " + PostgreSqlGenerator.Quote("PK_" + schema + "." + (set.Table ?? set.Name)) + " PRIMARY KEY (" +
                        string.Join(", ", set.ElementType.KeyMembers.Select(m => PostgreSqlGenerator.Quote(m.Name))) + ")");
                    if (!PostgreSqlGenerator.IsDefaultSchema(schema))
                    {
                        statements.Add("CREATE SCHEMA IF NOT EXISTS " + PostgreSqlGenerator.Quote(schema));
                    }
                    statements.Add("CREATE TABLE " + PostgreSqlGenerator.TableName(schema, set.Table ?? set.Name) + " (" + string.Join(", ", columns) + ")");
                }
                foreach (AssociationSet set in container.BaseEntitySets.OfType<AssociationSet>())
                {
                    ReferentialConstraint constraint = set.ElementType.ReferentialConstraints.SingleOrDefault();
                    if (constraint == null)
                    {
                        continue;
                    }
                    EntitySet principal = set.AssociationSetEnds[constraint.FromRole.Name].EntitySet;
                    EntitySet dependent = set.AssociationSetEnds[constraint.ToRole.Name].EntitySet;
                    AssociationEndMember principalEnd = (AssociationEndMember)constraint.FromRole;
                    statements.Add("ALTER TABLE " + PostgreSqlGenerator.TableName(dependent.Schema ?? container.Name, dependent.Table ?? dependent.Name) +
                        " ADD CONSTRAINT " + PostgreSqlGenerator.Quote(set.Name) +
                        " FOREIGN KEY (" + string.Join(", ", constraint.ToProperties.Select(p => PostgreSqlGenerator.Quote(p.Name))) + ")" +
                        " REFERENCES " + PostgreSqlGenerator.TableName(principal.Schema ?? container.Name, principal.Table ?? principal.Name) +
                        " (" + string.Join(", ", constraint.FromProperties.Select(p => PostgreSqlGenerator.Quote(p.Name))) + ")" +
                        (principalEnd.DeleteBehavior == OperationAction.Cascade ? " ON DELETE CASCADE" : ""));
                }
            }
            return string.Join(";\n", statements);
        }
    }
}

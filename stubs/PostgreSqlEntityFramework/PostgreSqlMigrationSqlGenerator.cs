// Stand-in for SQL Server's Entity Framework 6 provider (System.Data.SqlClient / EntityFramework.SqlServer),
// on PostgreSQL: the SQL for migration operations (what SqlServerMigrationSqlGenerator does for SQL Server).
// Index names are per table on SQL Server and per schema on PostgreSQL, so an index is created as
// "<table>_<name>" (cut to 63 bytes with a hash) and keeps its EF name in its comment, which renames use.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Npgsql;

namespace PostgreSqlEntityFramework
{
    public sealed class PostgreSqlMigrationSqlGenerator : MigrationSqlGenerator
    {
        private List<MigrationStatement> statements;

        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations, string providerManifestToken)
        {
            statements = new List<MigrationStatement>();
            // Unlike SqlServerMigrationSqlGenerator, which returns only the statements for the
            // given operations, every batch here starts with the provider's setup SQL.
            Add(PostgreSqlProviderServices.DatabaseSetupSql);
            foreach (MigrationOperation operation in migrationOperations)
            {
                Generate(operation);
            }
            return statements;
        }

        private void Add(string sql, bool suppressTransaction = false)
        {
            statements.Add(new MigrationStatement { Sql = sql, SuppressTransaction = suppressTransaction });
        }

        private void Generate(MigrationOperation operation)
        {
            switch (operation)
            {
                case CreateTableOperation o: CreateTable(o); break;
                case DropTableOperation o: Add("DROP TABLE " + Table(o.Name)); break;
                case RenameTableOperation o: RenameTable(o); break;
                case MoveTableOperation o: MoveTable(o); break;
                case AddColumnOperation o: AddColumn(o); break;
                case DropColumnOperation o: Add("ALTER TABLE " + Table(o.Table) + " DROP COLUMN " + Quote(o.Name)); break;
                case AlterColumnOperation o: AlterColumn(o); break;
                case RenameColumnOperation o: Add("ALTER TABLE " + Table(o.Table) + " RENAME COLUMN " + Quote(o.Name) + " TO " + Quote(o.NewName)); break;
                case AddPrimaryKeyOperation o:
                    Add("ALTER TABLE " + Table(o.Table) + " ADD CONSTRAINT " + Quote(o.Name) + " PRIMARY KEY (" + Columns(o.Columns) + ")");
                    break;
                case DropPrimaryKeyOperation o: Add("ALTER TABLE " + Table(o.Table) + " DROP CONSTRAINT " + Quote(o.Name)); break;
                case AddForeignKeyOperation o: AddForeignKey(o); break;
                // As SQL Server's generator does (IF object_id(...) IS NOT NULL / IF EXISTS), a missing foreign key or index is skipped.
                case DropForeignKeyOperation o: Add("ALTER TABLE " + Table(o.DependentTable) + " DROP CONSTRAINT IF EXISTS " + Quote(o.Name)); break;
                case CreateIndexOperation o: CreateIndex(o); break;
                case DropIndexOperation o: Add("DROP INDEX IF EXISTS " + Index(o.Table, o.Name)); break;
                case RenameIndexOperation o: RenameIndex(o); break;
                // SQL Server's generator passes a Sql operation's text through unchanged; here the
                // T-SQL first goes through TSqlTranslator.
                case SqlOperation o: Add(TSqlTranslator.Translate(o.Sql), o.SuppressTransaction); break;
                case HistoryOperation o: History(o); break;
                case AlterTableOperation _: break;
                // For an UpdateDatabaseOperation, SQL Server's generator writes each migration's
                // SQL under checks against the history table; this stub writes nothing for it.
                case UpdateDatabaseOperation _: break;
                default:
                    throw new NotSupportedException("The PostgreSQL stand-in provider does not support the migration operation " + operation.GetType().Name + ".");
            }
        }

        private static string Quote(string name)
        {
            return PostgreSqlGenerator.Quote(name);
        }

        private static string Schema(string name)
        {
            int dot = name.IndexOf('.');
            return dot < 0 ? null : name.Substring(0, dot);
        }

        private static string LocalName(string name)
        {
            int dot = name.IndexOf('.');
            return dot < 0 ? name : name.Substring(dot + 1);
        }

        // "dbo.Users" -> "Users"; "other.Users" -> "other"."Users".
        private static string Table(string name)
        {
            return PostgreSqlGenerator.TableName(Schema(name), LocalName(name));
        }

        private static string Columns(IEnumerable<string> columns)
        {
            return string.Join(", ", columns.Select(Quote));
        }

        private void EnsureSchema(string name)
        {
            string schema = Schema(name);
            if (!PostgreSqlGenerator.IsDefaultSchema(schema))
            {
                Add("CREATE SCHEMA IF NOT EXISTS " + Quote(schema));
            }
        }

        public static string ColumnType(PrimitiveTypeKind kind, bool identity, byte? precision, byte? scale)
        {
            string type = kind == PrimitiveTypeKind.Decimal
                ? "numeric(" + (precision ?? 18) + ", " + (scale ?? 2) + ")"
                : PostgreSqlProviderManifest.SqlTypeName(kind);
            if (identity && (kind == PrimitiveTypeKind.Int16 || kind == PrimitiveTypeKind.Int32 || kind == PrimitiveTypeKind.Int64))
            {
                type += " GENERATED BY DEFAULT AS IDENTITY";
            }
            else if (identity && kind == PrimitiveTypeKind.Guid)
            {
                // SQL Server's generator gives an identity Guid column newsequentialid(), which
                // yields ordered values; gen_random_uuid() yields random ones.
                type += " DEFAULT gen_random_uuid()";
            }
            return type;
        }

        private static string ColumnType(ColumnModel column, bool identity)
        {
            if (!string.IsNullOrEmpty(column.StoreType))
            {
                return StoreType(column.StoreType);
            }
            return ColumnType(column.Type, identity, column.Precision, column.Scale);
        }

        // A store type named in a migration (SQL Server's names are mapped).
        private static string StoreType(string storeType)
        {
            string name = storeType.Split('(')[0].Trim().ToLowerInvariant();
            switch (name)
            {
                // A length such as nvarchar(50) is dropped here, where SQL Server keeps it, so
                // these columns get no length limit; only decimal keeps its precision and scale.
                case "nvarchar": case "varchar": case "nchar": case "char": case "ntext": case "text": case "xml": return "citext";
                case "datetime": case "datetime2": case "smalldatetime": return "timestamp";
                case "datetimeoffset": return "timestamptz";
                case "time": return "interval";
                case "bit": return "boolean";
                case "tinyint": case "smallint": return "int2";
                case "int": return "int4";
                case "bigint": return "int8";
                case "float": return "float8";
                case "real": return "float4";
                case "money": case "smallmoney": return "numeric(19, 4)";
                case "decimal": return "numeric" + storeType.Substring(name.Length).Trim();
                case "uniqueidentifier": return "uuid";
                // rowversion and timestamp become plain bytea, which PostgreSQL does not update on
                // each row change as SQL Server does.
                case "varbinary": case "binary": case "image": case "rowversion": case "timestamp": return "bytea";
                default: return storeType;
            }
        }

        private static string Default(ColumnModel column, bool forceDefault)
        {
            if (column.DefaultValue != null)
            {
                return " DEFAULT " + PostgreSqlGenerator.Literal(column.DefaultValue, column.Type);
            }
            if (!string.IsNullOrWhiteSpace(column.DefaultValueSql))
            {
                return " DEFAULT " + TSqlTranslator.Translate(column.DefaultValueSql);
            }
            if (forceDefault && !column.IsNullable.GetValueOrDefault(true) && !column.IsIdentity && column.ClrDefaultValue != null)
            {
                // As SQL Server's generator does, a new non-null column gets the CLR default for the existing rows.
                return " DEFAULT " + PostgreSqlGenerator.Literal(column.ClrDefaultValue, column.Type);
            }
            return "";
        }

        private static string Column(ColumnModel column, bool forceDefault)
        {
            return Quote(column.Name) + " " + ColumnType(column, column.IsIdentity) + Default(column, forceDefault) +
                (column.IsNullable.GetValueOrDefault(true) ? " NULL" : " NOT NULL");
        }

        private void CreateTable(CreateTableOperation o)
        {
            EnsureSchema(o.Name);
            List<string> parts = o.Columns.Select(c => Column(c, false)).ToList();
            if (o.PrimaryKey != null)
            {
                parts.Add("CONSTRAINT " + Quote(o.PrimaryKey.Name) + " PRIMARY KEY (" + Columns(o.PrimaryKey.Columns) + ")");
            }
            Add("CREATE TABLE " + Table(o.Name) + " (" + string.Join(", ", parts) + ")");
        }

        private void RenameTable(RenameTableOperation o)
        {
            string schema = Schema(o.Name);
            string newName = schema == null ? o.NewName : schema + "." + o.NewName;
            Add("ALTER TABLE " + Table(o.Name) + " RENAME TO " + Quote(o.NewName));
            // SQL Server's generator renames the default primary key too ("PK_dbo.Old" -> "PK_dbo.New").
            string oldKey = "PK_" + o.Name;
            string newKey = "PK_" + newName;
            string table = Table(newName).Replace("'", "''");
            Add("DO $rename$ DECLARE r record; BEGIN\n" +
                "IF EXISTS (SELECT 1 FROM pg_constraint WHERE conrelid = '" + table + "'::regclass AND conname = " + Text(oldKey) + ") THEN\n" +
                "ALTER TABLE " + Table(newName) + " RENAME CONSTRAINT " + Quote(oldKey) + " TO " + Quote(newKey) + ";\n" +
                "END IF;\n" +
                "FOR r IN SELECT c.relnamespace::regnamespace AS s, c.relname AS n, obj_description(c.oid, 'pg_class') AS logical\n" +
                "FROM pg_index i JOIN pg_class c ON c.oid = i.indexrelid\n" +
                "WHERE i.indrelid = '" + table + "'::regclass AND obj_description(c.oid, 'pg_class') IS NOT NULL LOOP\n" +
                "EXECUTE format('ALTER INDEX %s.%I RENAME TO %I', r.s, r.n, " + IndexNameSql(Text(o.NewName), "r.logical") + ");\n" +
                "END LOOP;\n" +
                "END $rename$");
        }

        private void MoveTable(MoveTableOperation o)
        {
            string schema = PostgreSqlGenerator.IsDefaultSchema(o.NewSchema) ? "public" : o.NewSchema;
            if (schema != "public")
            {
                Add("CREATE SCHEMA IF NOT EXISTS " + Quote(schema));
            }
            Add("ALTER TABLE " + Table(o.Name) + " SET SCHEMA " + Quote(schema));
        }

        private void AddColumn(AddColumnOperation o)
        {
            Add("ALTER TABLE " + Table(o.Table) + " ADD COLUMN " + Column(o.Column, true));
        }

        private void AlterColumn(AlterColumnOperation o)
        {
            ColumnModel column = o.Column;
            string name = Quote(column.Name);
            string type = ColumnType(column, false);
            List<string> changes = new List<string>
            {
                "ALTER COLUMN " + name + " TYPE " + type + " USING " + name + "::" + type,
                "ALTER COLUMN " + name + (column.IsNullable.GetValueOrDefault(true) ? " DROP NOT NULL" : " SET NOT NULL")
            };
            if (!column.IsIdentity)
            {
                string defaultValue = Default(column, false);
                changes.Add("ALTER COLUMN " + name + (defaultValue.Length > 0 ? " SET" + defaultValue : " DROP DEFAULT"));
            }
            Add("ALTER TABLE " + Table(o.Table) + " " + string.Join(", ", changes));
        }

        private void AddForeignKey(AddForeignKeyOperation o)
        {
            Add("ALTER TABLE " + Table(o.DependentTable) + " ADD CONSTRAINT " + Quote(o.Name) +
                " FOREIGN KEY (" + Columns(o.DependentColumns) + ") REFERENCES " + Table(o.PrincipalTable) +
                (o.PrincipalColumns.Count > 0 ? " (" + Columns(o.PrincipalColumns) + ")" : "") +
                (o.CascadeDelete ? " ON DELETE CASCADE" : ""));
        }

        private void CreateIndex(CreateIndexOperation o)
        {
            string localName = IndexName(LocalName(o.Table), o.Name);
            Add("CREATE " + (o.IsUnique ? "UNIQUE " : "") + "INDEX " + Quote(localName) + " ON " + Table(o.Table) + " (" + Columns(o.Columns) + ")");
            Add("COMMENT ON INDEX " + Index(o.Table, o.Name) + " IS " + Text(o.Name));
        }

        private void RenameIndex(RenameIndexOperation o)
        {
            Add("ALTER INDEX " + Index(o.Table, o.Name) + " RENAME TO " + Quote(IndexName(LocalName(o.Table), o.NewName)));
            Add("COMMENT ON INDEX " + Index(o.Table, o.NewName) + " IS " + Text(o.NewName));
        }

        private static string Index(string table, string name)
        {
            return PostgreSqlGenerator.TableName(Schema(table), IndexName(LocalName(table), name));
        }

        // "<table>_<index>", cut to PostgreSQL's 63 bytes with a hash of the whole name when longer.
        private static string IndexName(string table, string index)
        {
            string name = table + "_" + index;
            if (Encoding.UTF8.GetByteCount(name) <= 63)
            {
                return name;
            }
            using (MD5 md5 = MD5.Create())
            {
                string hash = string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(name)).Select(b => b.ToString("x2")));
                return name.Substring(0, 54) + "_" + hash.Substring(0, 8);
            }
        }

        // IndexName in SQL, for indexes renamed while the migration runs.
        private static string IndexNameSql(string table, string index)
        {
            string name = table + " || '_' || " + index;
            return "CASE WHEN octet_length(" + name + ") <= 63 THEN " + name + " ELSE left(" + name + ", 54) || '_' || left(md5(" + name + "), 8) END";
        }

        private static string Text(string value)
        {
            return "'" + value.Replace("'", "''") + "'";
        }

        private void History(HistoryOperation o)
        {
            foreach (DbModificationCommandTree tree in o.CommandTrees)
            {
                List<NpgsqlParameter> unused;
                Add(PostgreSqlGenerator.Generate(tree, false, out unused));
            }
        }
    }
}

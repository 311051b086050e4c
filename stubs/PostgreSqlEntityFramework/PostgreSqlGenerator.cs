// Stand-in for SQL Server's Entity Framework 6 provider (System.Data.SqlClient / EntityFramework.SqlServer),
// on PostgreSQL: SQL for the command trees EF6 hands a provider (queries, inserts, updates, deletes).
// Each relational node becomes a SELECT; a node is folded into the SELECT below it where SQL allows,
// otherwise that SELECT becomes a derived table. Nested rows of a derived table are flattened into
// columns named by their path ("Join1.Extent2.Name"). String comparisons go through citext so that
// they ignore case as on SQL Server.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;
using System.Text;
using Npgsql;

namespace PostgreSqlEntityFramework
{
    public sealed partial class PostgreSqlGenerator
    {
        private readonly bool constantsAsParameters;
        private readonly List<NpgsqlParameter> parameters = new List<NpgsqlParameter>();
        private readonly Dictionary<string, Symbol> scope = new Dictionary<string, Symbol>();
        private readonly HashSet<string> aliases = new HashSet<string>();
        private bool inModification;

        private PostgreSqlGenerator(bool constantsAsParameters)
        {
            this.constantsAsParameters = constantsAsParameters;
        }

        // SQL for a command tree. With useParameters the constants of inserts, updates and deletes become
        // parameters (returned in parameters); without it (migration scripts) they are written as literals.
        public static string Generate(DbCommandTree tree, bool useParameters, out List<NpgsqlParameter> parameters)
        {
            PostgreSqlGenerator generator = new PostgreSqlGenerator(useParameters);
            string sql;
            if (tree is DbQueryCommandTree query)
            {
                sql = generator.Render(generator.Relational(query.Query, "Top"));
            }
            else if (tree is DbInsertCommandTree insert)
            {
                sql = generator.Insert(insert);
            }
            else if (tree is DbUpdateCommandTree update)
            {
                sql = generator.Update(update);
            }
            else if (tree is DbDeleteCommandTree delete)
            {
                sql = generator.Delete(delete);
            }
            else
            {
                // Only query, insert, update and delete trees are handled; the function command
                // trees that SQL Server's provider turns into stored procedure calls throw here.
                throw new NotSupportedException("The PostgreSQL stand-in provider does not support " + tree.GetType().Name + ".");
            }
            parameters = generator.parameters;
            return sql;
        }

        public static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        // SQL Server's default schema dbo is PostgreSQL's default (the search path, normally public).
        public static bool IsDefaultSchema(string schema)
        {
            return string.IsNullOrEmpty(schema) || schema == "dbo";
        }

        public static string TableName(string schema, string name)
        {
            // A table in dbo or in no schema is written unqualified and found through the search
            // path, while SQL Server's provider writes the schema-qualified name, such as
            // [dbo].[Table].
            return IsDefaultSchema(schema) ? Quote(name) : Quote(schema) + "." + Quote(name);
        }

        // ---- symbols: what a variable of the tree stands for in SQL ----

        private abstract class Symbol
        {
        }

        // Rows of a table or derived table: columns are Alias."Prefix+Name" (Alias null: unqualified columns).
        private sealed class TableSymbol : Symbol
        {
            public readonly string Alias;
            public readonly string Prefix;

            public TableSymbol(string alias, string prefix)
            {
                Alias = alias;
                Prefix = prefix;
            }
        }

        // Rows of a join or apply: one member for each input variable.
        private sealed class JoinSymbol : Symbol
        {
            public readonly Dictionary<string, Symbol> Members = new Dictionary<string, Symbol>();
        }

        private sealed class Binding : IDisposable
        {
            private readonly Dictionary<string, Symbol> scope;
            private readonly string name;
            private readonly Symbol previous;

            public Binding(Dictionary<string, Symbol> scope, string name, Symbol symbol)
            {
                this.scope = scope;
                this.name = name;
                scope.TryGetValue(name, out previous);
                scope[name] = symbol;
            }

            public void Dispose()
            {
                if (previous == null)
                {
                    scope.Remove(name);
                }
                else
                {
                    scope[name] = previous;
                }
            }
        }

        private IDisposable Bind(string name, Symbol symbol)
        {
            return new Binding(scope, name, symbol);
        }

        private string NewAlias(string name)
        {
            string alias = string.IsNullOrEmpty(name) ? "t" : name;
            for (int i = 1; !aliases.Add(alias); i++)
            {
                alias = name + "_" + i;
            }
            return alias;
        }

        private static string Column(string alias, string name)
        {
            return alias == null ? Quote(name) : Quote(alias) + "." + Quote(name);
        }

        private static bool IsStructural(TypeUsage type)
        {
            BuiltInTypeKind kind = type.EdmType.BuiltInTypeKind;
            return kind == BuiltInTypeKind.EntityType || kind == BuiltInTypeKind.RowType || kind == BuiltInTypeKind.ComplexType;
        }

        private static IEnumerable<EdmProperty> Properties(TypeUsage type)
        {
            return ((StructuralType)type.EdmType).Members.OfType<EdmProperty>();
        }

        private static TypeUsage ElementType(TypeUsage collectionType)
        {
            return ((CollectionType)collectionType.EdmType).TypeUsage;
        }

        // A member of a symbol: a Symbol for a structural member, SQL text for a primitive one.
        private static object Member(object instance, string name, TypeUsage type)
        {
            if (instance is JoinSymbol join)
            {
                Symbol member = join.Members[name];
                return IsStructural(type) ? (object)member : ValueOf(member);
            }
            TableSymbol table = (TableSymbol)instance;
            return IsStructural(type) ? (object)new TableSymbol(table.Alias, table.Prefix + name + ".") : Column(table.Alias, table.Prefix + name);
        }

        // A symbol whose rows are primitive values: its single column "X".
        private static string ValueOf(Symbol symbol)
        {
            TableSymbol table = symbol as TableSymbol;
            if (table == null)
            {
                throw new NotSupportedException("A join cannot be used as a value.");
            }
            return Column(table.Alias, table.Prefix.Length == 0 ? "X" : table.Prefix.TrimEnd('.'));
        }

        // What an expression of structural type stands for (a Symbol), or SQL text for a primitive one.
        private object Resolve(DbExpression e)
        {
            if (e is DbVariableReferenceExpression variable)
            {
                Symbol symbol = scope[variable.VariableName];
                return IsStructural(e.ResultType) ? (object)symbol : ValueOf(symbol);
            }
            if (e is DbPropertyExpression property)
            {
                if (property.Instance is DbNewInstanceExpression row)
                {
                    int index = Properties(row.ResultType).ToList().FindIndex(p => p.Name == property.Property.Name);
                    return Resolve(row.Arguments[index]);
                }
                return Member(Resolve(property.Instance), property.Property.Name, property.ResultType);
            }
            if (!IsStructural(e.ResultType))
            {
                return Sql(e);
            }
            throw new NotSupportedException("The PostgreSQL stand-in provider cannot use a " + e.ExpressionKind + " expression as a row.");
        }

        // The columns of a value: one "sql AS name" for each primitive leaf, named by its path.
        private static void Expand(object source, TypeUsage type, string path, List<string> columns)
        {
            if (!IsStructural(type))
            {
                string sql = source as string ?? ValueOf((Symbol)source);
                columns.Add(sql + " AS " + Quote(path ?? "X"));
                return;
            }
            foreach (EdmProperty property in Properties(type))
            {
                Expand(Member(source, property.Name, property.TypeUsage), property.TypeUsage,
                    path == null ? property.Name : path + "." + property.Name, columns);
            }
        }

        private void ExpandExpression(DbExpression e, string path, List<string> columns)
        {
            if (e is DbNewInstanceExpression row && IsStructural(row.ResultType))
            {
                List<EdmProperty> properties = Properties(row.ResultType).ToList();
                for (int i = 0; i < properties.Count; i++)
                {
                    ExpandExpression(row.Arguments[i], path == null ? properties[i].Name : path + "." + properties[i].Name, columns);
                }
                return;
            }
            if (IsStructural(e.ResultType))
            {
                Expand(Resolve(e), e.ResultType, path, columns);
                return;
            }
            columns.Add(Sql(e) + " AS " + Quote(path ?? "X"));
        }

        // ---- statements ----

        private sealed class Statement
        {
            public string From;
            public bool FromIsJoin;
            public Symbol FromSymbol;
            public TypeUsage ElementType;
            public List<string> Select;
            public bool Distinct;
            public readonly List<string> Where = new List<string>();
            public List<string> GroupBy;
            public List<string> OrderBy;
            public string Limit;
            public string Offset;
            public string SetSql;

            public bool IsPlainFrom
            {
                get
                {
                    return SetSql == null && From != null && Select == null && Where.Count == 0 && GroupBy == null
                        && OrderBy == null && Limit == null && Offset == null && !Distinct;
                }
            }
        }

        private string Render(Statement s)
        {
            if (s.SetSql != null)
            {
                return s.SetSql;
            }
            StringBuilder sql = new StringBuilder("SELECT ");
            if (s.Distinct)
            {
                sql.Append("DISTINCT ");
            }
            List<string> columns = s.Select;
            if (columns == null)
            {
                columns = new List<string>();
                Expand(s.FromSymbol, s.ElementType, null, columns);
            }
            sql.Append(columns.Count == 0 ? "1" : string.Join(", ", columns));
            if (s.From != null)
            {
                sql.Append(" FROM ").Append(s.From);
            }
            if (s.Where.Count > 0)
            {
                sql.Append(" WHERE ").Append(string.Join(" AND ", s.Where));
            }
            if (s.GroupBy != null && s.GroupBy.Count > 0)
            {
                sql.Append(" GROUP BY ").Append(string.Join(", ", s.GroupBy));
            }
            if (s.OrderBy != null && s.OrderBy.Count > 0)
            {
                sql.Append(" ORDER BY ").Append(string.Join(", ", s.OrderBy));
            }
            if (s.Limit != null)
            {
                sql.Append(" LIMIT ").Append(s.Limit);
            }
            if (s.Offset != null)
            {
                sql.Append(" OFFSET ").Append(s.Offset);
            }
            return sql.ToString();
        }

        private Statement Wrap(Statement inner, string name, TypeUsage elementType)
        {
            string alias = NewAlias(name);
            return new Statement
            {
                From = "(" + Render(inner) + ") AS " + Quote(alias),
                FromSymbol = new TableSymbol(alias, ""),
                ElementType = elementType
            };
        }

        // The statement an operation over a binding extends: the input's own SELECT when the operation can
        // be folded into it, else a new SELECT over it as a derived table.
        private Statement Input(DbExpressionBinding binding, Func<Statement, bool> canExtend)
        {
            Statement s = Relational(binding.Expression, binding.VariableName);
            if (s.SetSql != null || s.Select != null || !canExtend(s))
            {
                s = Wrap(s, binding.VariableName, binding.VariableType);
            }
            return s;
        }

        private Statement JoinInput(DbExpressionBinding binding)
        {
            Statement s = Relational(binding.Expression, binding.VariableName);
            return s.IsPlainFrom ? s : Wrap(s, binding.VariableName, binding.VariableType);
        }

        private Statement Relational(DbExpression e, string name)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Scan:
                {
                    string alias = NewAlias(name);
                    return new Statement
                    {
                        From = TableReference(((DbScanExpression)e).Target) + " AS " + Quote(alias),
                        FromSymbol = new TableSymbol(alias, ""),
                        ElementType = ElementType(e.ResultType)
                    };
                }
                case DbExpressionKind.Filter:
                {
                    DbFilterExpression filter = (DbFilterExpression)e;
                    Statement s = Input(filter.Input, i => i.Limit == null && i.Offset == null);
                    using (Bind(filter.Input.VariableName, s.FromSymbol))
                    {
                        s.Where.Add(Sql(filter.Predicate));
                    }
                    return s;
                }
                case DbExpressionKind.Project:
                {
                    DbProjectExpression project = (DbProjectExpression)e;
                    Statement s = Input(project.Input, i => true);
                    using (Bind(project.Input.VariableName, s.FromSymbol))
                    {
                        List<string> columns = new List<string>();
                        ExpandExpression(project.Projection, null, columns);
                        s.Select = columns;
                    }
                    return s;
                }
                case DbExpressionKind.Sort:
                {
                    DbSortExpression sort = (DbSortExpression)e;
                    Statement s = Input(sort.Input, i => i.Limit == null && i.Offset == null);
                    using (Bind(sort.Input.VariableName, s.FromSymbol))
                    {
                        s.OrderBy = OrderBy(sort.SortOrder);
                    }
                    return s;
                }
                case DbExpressionKind.Skip:
                {
                    DbSkipExpression skip = (DbSkipExpression)e;
                    Statement s = Input(skip.Input, i => i.Limit == null && i.Offset == null);
                    using (Bind(skip.Input.VariableName, s.FromSymbol))
                    {
                        s.OrderBy = OrderBy(skip.SortOrder);
                        s.Offset = Sql(skip.Count);
                    }
                    return s;
                }
                case DbExpressionKind.Limit:
                {
                    DbLimitExpression limit = (DbLimitExpression)e;
                    Statement s = Relational(limit.Argument, name);
                    if (s.SetSql != null || s.Limit != null)
                    {
                        s = Wrap(s, name, ElementType(e.ResultType));
                    }
                    s.Limit = Sql(limit.Limit);
                    return s;
                }
                case DbExpressionKind.Distinct:
                {
                    Statement s = Relational(((DbDistinctExpression)e).Argument, name);
                    if (s.SetSql != null || s.Distinct || s.Limit != null || s.Offset != null || s.OrderBy != null)
                    {
                        s = Wrap(s, name, ElementType(e.ResultType));
                    }
                    if (s.Select == null)
                    {
                        s.Select = new List<string>();
                        Expand(s.FromSymbol, s.ElementType, null, s.Select);
                    }
                    s.Distinct = true;
                    return s;
                }
                case DbExpressionKind.GroupBy:
                    return GroupBy((DbGroupByExpression)e);
                case DbExpressionKind.InnerJoin:
                case DbExpressionKind.LeftOuterJoin:
                case DbExpressionKind.FullOuterJoin:
                    return Join((DbJoinExpression)e);
                case DbExpressionKind.CrossJoin:
                    return CrossJoin((DbCrossJoinExpression)e);
                case DbExpressionKind.CrossApply:
                case DbExpressionKind.OuterApply:
                    return Apply((DbApplyExpression)e);
                case DbExpressionKind.UnionAll:
                case DbExpressionKind.Except:
                case DbExpressionKind.Intersect:
                {
                    DbBinaryExpression set = (DbBinaryExpression)e;
                    string op = e.ExpressionKind == DbExpressionKind.UnionAll ? " UNION ALL " : e.ExpressionKind == DbExpressionKind.Except ? " EXCEPT " : " INTERSECT ";
                    return new Statement
                    {
                        SetSql = "(" + Render(Relational(set.Left, name)) + ")" + op + "(" + Render(Relational(set.Right, name)) + ")",
                        ElementType = ElementType(e.ResultType)
                    };
                }
                case DbExpressionKind.NewInstance:
                    return Rows((DbNewInstanceExpression)e);
                default:
                    throw new NotSupportedException("The PostgreSQL stand-in provider does not support " + e.ExpressionKind + " as a set of rows.");
            }
        }

        private Statement GroupBy(DbGroupByExpression e)
        {
            Statement s = Relational(e.Input.Expression, e.Input.VariableName);
            if (s.SetSql != null || s.Select != null || s.Limit != null || s.Offset != null || s.OrderBy != null)
            {
                s = Wrap(s, e.Input.VariableName, e.Input.VariableType);
            }
            using (Bind(e.Input.VariableName, s.FromSymbol))
            using (Bind(e.Input.GroupVariableName, s.FromSymbol))
            {
                List<EdmProperty> names = Properties(ElementType(e.ResultType)).ToList();
                s.Select = new List<string>();
                s.GroupBy = new List<string>();
                int n = 0;
                foreach (DbExpression key in e.Keys)
                {
                    string sql = KeySql(key);
                    s.GroupBy.Add(sql);
                    s.Select.Add(sql + " AS " + Quote(names[n++].Name));
                }
                foreach (DbAggregate aggregate in e.Aggregates)
                {
                    s.Select.Add(Aggregate(aggregate) + " AS " + Quote(names[n++].Name));
                }
            }
            return s;
        }

        private Statement Join(DbJoinExpression e)
        {
            Statement left = JoinInput(e.Left);
            using (Bind(e.Left.VariableName, left.FromSymbol))
            {
                Statement right = JoinInput(e.Right);
                using (Bind(e.Right.VariableName, right.FromSymbol))
                {
                    string kind = e.ExpressionKind == DbExpressionKind.InnerJoin ? " INNER JOIN " : e.ExpressionKind == DbExpressionKind.LeftOuterJoin ? " LEFT OUTER JOIN " : " FULL OUTER JOIN ";
                    JoinSymbol symbol = new JoinSymbol();
                    symbol.Members[e.Left.VariableName] = left.FromSymbol;
                    symbol.Members[e.Right.VariableName] = right.FromSymbol;
                    return new Statement
                    {
                        From = left.From + kind + (right.FromIsJoin ? "(" + right.From + ")" : right.From) + " ON " + Sql(e.JoinCondition),
                        FromIsJoin = true,
                        FromSymbol = symbol,
                        ElementType = ElementType(e.ResultType)
                    };
                }
            }
        }

        private Statement CrossJoin(DbCrossJoinExpression e)
        {
            JoinSymbol symbol = new JoinSymbol();
            List<string> from = new List<string>();
            foreach (DbExpressionBinding input in e.Inputs)
            {
                Statement s = JoinInput(input);
                from.Add(from.Count > 0 && s.FromIsJoin ? "(" + s.From + ")" : s.From);
                symbol.Members[input.VariableName] = s.FromSymbol;
            }
            return new Statement { From = string.Join(" CROSS JOIN ", from), FromIsJoin = true, FromSymbol = symbol, ElementType = ElementType(e.ResultType) };
        }

        private Statement Apply(DbApplyExpression e)
        {
            Statement left = JoinInput(e.Input);
            using (Bind(e.Input.VariableName, left.FromSymbol))
            {
                string alias = NewAlias(e.Apply.VariableName);
                string right = "LATERAL (" + Render(Relational(e.Apply.Expression, e.Apply.VariableName)) + ") AS " + Quote(alias);
                JoinSymbol symbol = new JoinSymbol();
                symbol.Members[e.Input.VariableName] = left.FromSymbol;
                symbol.Members[e.Apply.VariableName] = new TableSymbol(alias, "");
                return new Statement
                {
                    From = left.From + (e.ExpressionKind == DbExpressionKind.CrossApply ? " CROSS JOIN " + right : " LEFT OUTER JOIN " + right + " ON TRUE"),
                    FromIsJoin = true,
                    FromSymbol = symbol,
                    ElementType = ElementType(e.ResultType)
                };
            }
        }

        // A collection constructor such as { 1 }: one SELECT without FROM for each element.
        private Statement Rows(DbNewInstanceExpression e)
        {
            TypeUsage elementType = ElementType(e.ResultType);
            if (e.Arguments.Count == 0)
            {
                List<string> nulls = new List<string>();
                if (IsStructural(elementType))
                {
                    foreach (EdmProperty property in Properties(elementType))
                    {
                        nulls.Add("CAST(NULL AS " + CastType(property.TypeUsage) + ") AS " + Quote(property.Name));
                    }
                }
                else
                {
                    nulls.Add("CAST(NULL AS " + CastType(elementType) + ") AS \"X\"");
                }
                Statement empty = new Statement { Select = nulls, ElementType = elementType };
                empty.Where.Add("FALSE");
                return empty;
            }
            List<string> rows = new List<string>();
            List<string> columns = null;
            foreach (DbExpression argument in e.Arguments)
            {
                columns = new List<string>();
                ExpandExpression(argument, null, columns);
                rows.Add("SELECT " + string.Join(", ", columns));
            }
            if (rows.Count == 1)
            {
                return new Statement { Select = columns, ElementType = elementType };
            }
            return new Statement { SetSql = "(" + string.Join(") UNION ALL (", rows) + ")", ElementType = elementType };
        }

        private List<string> OrderBy(IList<DbSortClause> keys)
        {
            List<string> orderBy = new List<string>();
            foreach (DbSortClause key in keys)
            {
                string sql = KeySql(key.Expression);
                if (!string.IsNullOrEmpty(key.Collation))
                {
                    sql += " COLLATE " + Quote(key.Collation);
                }
                // SQL Server puts NULLs first in ascending order.
                orderBy.Add(sql + (key.Ascending ? " ASC NULLS FIRST" : " DESC NULLS LAST"));
            }
            return orderBy;
        }

        // A sort or group key: a constant is cast so that PostgreSQL does not read it as a column position.
        private string KeySql(DbExpression key)
        {
            string sql = Sql(key);
            return key is DbConstantExpression ? "CAST(" + sql + " AS " + CastType(key.ResultType) + ")" : sql;
        }

        private static string TableReference(EntitySetBase set)
        {
            EntitySet entitySet = (EntitySet)set;
            if (!string.IsNullOrEmpty(entitySet.DefiningQuery))
            {
                return "(" + entitySet.DefiningQuery + ")";
            }
            return TableName(entitySet.Schema, entitySet.Table ?? entitySet.Name);
        }

        // ---- inserts, updates, deletes ----

        private string Insert(DbInsertCommandTree tree)
        {
            inModification = true;
            using (Bind(tree.Target.VariableName, new TableSymbol(null, "")))
            {
                StringBuilder sql = new StringBuilder("INSERT INTO ").Append(TableReference(((DbScanExpression)tree.Target.Expression).Target));
                if (tree.SetClauses.Count == 0)
                {
                    sql.Append(" DEFAULT VALUES");
                }
                else
                {
                    List<string> columns = new List<string>();
                    List<string> values = new List<string>();
                    foreach (DbSetClause clause in tree.SetClauses.Cast<DbSetClause>())
                    {
                        columns.Add(Quote(((DbPropertyExpression)clause.Property).Property.Name));
                        values.Add(Sql(clause.Value));
                    }
                    sql.Append(" (").Append(string.Join(", ", columns)).Append(") VALUES (").Append(string.Join(", ", values)).Append(")");
                }
                AppendReturning(sql, tree.Returning);
                return sql.ToString();
            }
        }

        private string Update(DbUpdateCommandTree tree)
        {
            inModification = true;
            using (Bind(tree.Target.VariableName, new TableSymbol(null, "")))
            {
                EntitySetBase target = ((DbScanExpression)tree.Target.Expression).Target;
                StringBuilder sql = new StringBuilder("UPDATE ").Append(TableReference(target)).Append(" SET ");
                List<string> sets = new List<string>();
                foreach (DbSetClause clause in tree.SetClauses.Cast<DbSetClause>())
                {
                    sets.Add(Quote(((DbPropertyExpression)clause.Property).Property.Name) + " = " + Sql(clause.Value));
                }
                if (sets.Count == 0)
                {
                    // Nothing to change, but the row must still be matched (and counted).
                    string key = Quote(target.ElementType.KeyMembers[0].Name);
                    sets.Add(key + " = " + key);
                }
                sql.Append(string.Join(", ", sets));
                if (tree.Predicate != null)
                {
                    sql.Append(" WHERE ").Append(Sql(tree.Predicate));
                }
                AppendReturning(sql, tree.Returning);
                return sql.ToString();
            }
        }

        private string Delete(DbDeleteCommandTree tree)
        {
            inModification = true;
            using (Bind(tree.Target.VariableName, new TableSymbol(null, "")))
            {
                StringBuilder sql = new StringBuilder("DELETE FROM ").Append(TableReference(((DbScanExpression)tree.Target.Expression).Target));
                if (tree.Predicate != null)
                {
                    sql.Append(" WHERE ").Append(Sql(tree.Predicate));
                }
                return sql.ToString();
            }
        }

        private void AppendReturning(StringBuilder sql, DbExpression returning)
        {
            if (returning != null)
            {
                List<string> columns = new List<string>();
                ExpandExpression(returning, null, columns);
                sql.Append(" RETURNING ").Append(string.Join(", ", columns));
            }
        }
    }
}

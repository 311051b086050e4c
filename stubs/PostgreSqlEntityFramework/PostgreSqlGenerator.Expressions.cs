// Stand-in for SQL Server's Entity Framework 6 provider (System.Data.SqlClient / EntityFramework.SqlServer),
// on PostgreSQL: SQL for scalar expressions, literals, canonical functions and aggregates.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Globalization;
using System.Linq;

namespace PostgreSqlEntityFramework
{
    public sealed partial class PostgreSqlGenerator
    {
        private string Sql(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Constant:
                    return Constant((DbConstantExpression)e);
                case DbExpressionKind.Null:
                    return IsStructural(e.ResultType) ? "NULL" : "CAST(NULL AS " + CastType(e.ResultType) + ")";
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)e).ParameterName;
                case DbExpressionKind.VariableReference:
                case DbExpressionKind.Property:
                    object resolved = Resolve(e);
                    if (resolved is string sql)
                    {
                        return sql;
                    }
                    throw new NotSupportedException("The PostgreSQL stand-in provider cannot use a row as a value.");
                case DbExpressionKind.Equals:
                    return Comparison((DbComparisonExpression)e, " = ");
                case DbExpressionKind.NotEquals:
                    return Comparison((DbComparisonExpression)e, " <> ");
                case DbExpressionKind.LessThan:
                    return Comparison((DbComparisonExpression)e, " < ");
                case DbExpressionKind.LessThanOrEquals:
                    return Comparison((DbComparisonExpression)e, " <= ");
                case DbExpressionKind.GreaterThan:
                    return Comparison((DbComparisonExpression)e, " > ");
                case DbExpressionKind.GreaterThanOrEquals:
                    return Comparison((DbComparisonExpression)e, " >= ");
                case DbExpressionKind.And:
                    return "(" + Sql(((DbAndExpression)e).Left) + " AND " + Sql(((DbAndExpression)e).Right) + ")";
                case DbExpressionKind.Or:
                    return "(" + Sql(((DbOrExpression)e).Left) + " OR " + Sql(((DbOrExpression)e).Right) + ")";
                case DbExpressionKind.Not:
                    return "(NOT " + Sql(((DbNotExpression)e).Argument) + ")";
                case DbExpressionKind.IsNull:
                    return "(" + Sql(((DbIsNullExpression)e).Argument) + " IS NULL)";
                case DbExpressionKind.Plus:
                    return Arithmetic(e, " + ");
                case DbExpressionKind.Minus:
                    return Arithmetic(e, " - ");
                case DbExpressionKind.Multiply:
                    return Arithmetic(e, " * ");
                case DbExpressionKind.Divide:
                    return Arithmetic(e, " / ");
                case DbExpressionKind.Modulo:
                    return Arithmetic(e, " % ");
                case DbExpressionKind.UnaryMinus:
                    return "(-" + Sql(((DbArithmeticExpression)e).Arguments[0]) + ")";
                case DbExpressionKind.Case:
                    return Case((DbCaseExpression)e);
                case DbExpressionKind.Cast:
                    return "CAST(" + Sql(((DbCastExpression)e).Argument) + " AS " + CastType(e.ResultType) + ")";
                case DbExpressionKind.Like:
                    DbLikeExpression like = (DbLikeExpression)e;
                    // ILIKE: LIKE ignores case on SQL Server; with no escape SQL Server has none, PostgreSQL's would be a backslash.
                    return "(" + Sql(like.Argument) + " ILIKE " + Sql(like.Pattern) + " ESCAPE " +
                        (like.Escape.ExpressionKind == DbExpressionKind.Null ? "''" : Sql(like.Escape)) + ")";
                case DbExpressionKind.In:
                    DbInExpression inExpression = (DbInExpression)e;
                    if (inExpression.List.Count == 0)
                    {
                        return "FALSE";
                    }
                    return "(" + Text(inExpression.Item) + " IN (" + string.Join(", ", inExpression.List.Select(Text)) + "))";
                case DbExpressionKind.Function:
                    return Function((DbFunctionExpression)e);
                case DbExpressionKind.Element:
                    return "(" + Render(Relational(((DbElementExpression)e).Argument, "Element")) + ")";
                case DbExpressionKind.IsEmpty:
                    return "(NOT EXISTS (" + Render(Relational(((DbIsEmptyExpression)e).Argument, "Empty")) + "))";
                default:
                    throw new NotSupportedException("The PostgreSQL stand-in provider does not support " + e.ExpressionKind + " expressions.");
            }
        }

        private string Comparison(DbComparisonExpression e, string op)
        {
            return "(" + Text(e.Left) + op + Text(e.Right) + ")";
        }

        // An operand of a comparison: strings compare as citext, ignoring case as on SQL Server.
        private string Text(DbExpression e)
        {
            string sql = Sql(e);
            if (IsString(e.ResultType) && e.ExpressionKind != DbExpressionKind.Constant)
            {
                return "CAST(" + sql + " AS citext)";
            }
            return sql;
        }

        private static bool IsString(TypeUsage type)
        {
            return type.EdmType is PrimitiveType primitive && primitive.PrimitiveTypeKind == PrimitiveTypeKind.String;
        }

        private static PrimitiveTypeKind Kind(TypeUsage type)
        {
            return ((PrimitiveType)type.EdmType).PrimitiveTypeKind;
        }

        // The type to write in a CAST for an EDM or store type.
        private static string CastType(TypeUsage type)
        {
            PrimitiveTypeKind kind = Kind(type);
            return kind == PrimitiveTypeKind.String ? "text" : PostgreSqlProviderManifest.SqlTypeName(kind);
        }

        private string Arithmetic(DbExpression e, string op)
        {
            IList<DbExpression> arguments = ((DbArithmeticExpression)e).Arguments;
            return "(" + Sql(arguments[0]) + op + Sql(arguments[1]) + ")";
        }

        private string Case(DbCaseExpression e)
        {
            string sql = "CASE";
            for (int i = 0; i < e.When.Count; i++)
            {
                sql += " WHEN " + Sql(e.When[i]) + " THEN " + Sql(e.Then[i]);
            }
            return sql + " ELSE " + Sql(e.Else) + " END";
        }

        private string Constant(DbConstantExpression e)
        {
            if (constantsAsParameters && inModification)
            {
                string name = "p" + parameters.Count.ToString(CultureInfo.InvariantCulture);
                parameters.Add(PostgreSqlProviderServices.CreateParameter(name, e.ResultType, e.Value));
                return "@" + name;
            }
            return Literal(e.Value, Kind(e.ResultType));
        }

        public static string Literal(object value, PrimitiveTypeKind kind)
        {
            if (value == null || value is DBNull)
            {
                return "NULL";
            }
            CultureInfo invariant = CultureInfo.InvariantCulture;
            switch (kind)
            {
                case PrimitiveTypeKind.Boolean:
                    return (bool)value ? "TRUE" : "FALSE";
                case PrimitiveTypeKind.Byte:
                case PrimitiveTypeKind.SByte:
                case PrimitiveTypeKind.Int16:
                    return "CAST(" + Convert.ToString(value, invariant) + " AS int2)";
                case PrimitiveTypeKind.Int32:
                    int number = Convert.ToInt32(value, invariant);
                    return number < 0 ? "(" + number.ToString(invariant) + ")" : number.ToString(invariant);
                case PrimitiveTypeKind.Int64:
                    return "CAST(" + Convert.ToString(value, invariant) + " AS int8)";
                case PrimitiveTypeKind.Decimal:
                    return "CAST(" + ((decimal)value).ToString(invariant) + " AS numeric)";
                case PrimitiveTypeKind.Double:
                    return "CAST('" + ((double)value).ToString("R", invariant) + "' AS float8)";
                case PrimitiveTypeKind.Single:
                    return "CAST('" + ((float)value).ToString("R", invariant) + "' AS float4)";
                case PrimitiveTypeKind.String:
                    return "'" + ((string)value).Replace("'", "''") + "'";
                case PrimitiveTypeKind.DateTime:
                    // Six fraction digits are written, and the format truncates the seventh digit
                    // that a SQL Server datetime2 keeps. For example, 12:00:00.1234567 is written
                    // as 12:00:00.123456.
                    return "TIMESTAMP '" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.ffffff", invariant) + "'";
                case PrimitiveTypeKind.DateTimeOffset:
                    return "TIMESTAMPTZ '" + ((DateTimeOffset)value).ToString("yyyy-MM-dd HH:mm:ss.ffffffzzz", invariant) + "'";
                case PrimitiveTypeKind.Time:
                    // SQL Server has a time type, but here the value becomes an interval in
                    // seconds. For example, 01:30:00 is 54000000000 ticks, divided by 10000000
                    // gives 5400, written as INTERVAL '5400 seconds'.
                    return "INTERVAL '" + ((decimal)((TimeSpan)value).Ticks / 10000000m).ToString(invariant) + " seconds'";
                case PrimitiveTypeKind.Guid:
                    return "CAST('" + ((Guid)value).ToString() + "' AS uuid)";
                case PrimitiveTypeKind.Binary:
                    return "CAST('\\x" + string.Concat(((byte[])value).Select(b => b.ToString("x2", invariant))) + "' AS bytea)";
                default:
                    throw new NotSupportedException("The PostgreSQL stand-in provider has no literal for " + kind + ".");
            }
        }

        private string Function(DbFunctionExpression e)
        {
            List<string> args = e.Arguments.Select(Sql).ToList();
            if (e.Function.NamespaceName != "Edm")
            {
                string name = e.Function.StoreFunctionNameAttribute ?? e.Function.Name;
                return e.Function.NiladicFunctionAttribute ? name : name + "(" + string.Join(", ", args) + ")";
            }
            string type = IsStructural(e.ResultType) || !(e.ResultType.EdmType is PrimitiveType) ? null : CastType(e.ResultType);
            switch (e.Function.Name)
            {
                case "Concat": return "(" + args[0] + " || " + args[1] + ")";
                case "Contains": return "(strpos(" + Text(e.Arguments[0]) + ", " + Text(e.Arguments[1]) + ") > 0)";
                case "StartsWith": return "(strpos(" + Text(e.Arguments[0]) + ", " + Text(e.Arguments[1]) + ") = 1)";
                case "EndsWith": return "(CAST(right(" + args[0] + ", char_length(" + args[1] + ")) AS citext) = " + Text(e.Arguments[1]) + ")";
                case "IndexOf": return "strpos(" + Text(e.Arguments[1]) + ", " + Text(e.Arguments[0]) + ")";
                case "Left": return "left(" + args[0] + ", " + args[1] + ")";
                case "Right": return "right(" + args[0] + ", " + args[1] + ")";
                // char_length counts trailing spaces. SQL Server's LEN, which Length maps to
                // there, ignores them, so 'ab  ' gives 4 here but 2 there.
                case "Length": return "char_length(" + args[0] + ")";
                case "LTrim": return "ltrim(" + args[0] + ")";
                case "RTrim": return "rtrim(" + args[0] + ")";
                case "Trim": return "btrim(" + args[0] + ")";
                case "Replace": return "replace(" + args[0] + ", " + args[1] + ", " + args[2] + ")";
                case "Reverse": return "reverse(" + args[0] + ")";
                case "Substring": return "substr(" + args[0] + ", " + args[1] + ", " + args[2] + ")";
                case "ToLower": return "lower(" + args[0] + ")";
                case "ToUpper": return "upper(" + args[0] + ")";
                case "Year": return DatePart("year", args[0]);
                case "Month": return DatePart("month", args[0]);
                case "Day": return DatePart("day", args[0]);
                case "Hour": return DatePart("hour", args[0]);
                case "Minute": return DatePart("minute", args[0]);
                case "Second": return "CAST(floor(date_part('second', " + args[0] + ")) AS int4)";
                case "Millisecond": return "(CAST(floor(date_part('milliseconds', " + args[0] + ")) AS int4) % 1000)";
                case "DayOfYear": return DatePart("doy", args[0]);
                case "CurrentDateTime": return "LOCALTIMESTAMP";
                case "CurrentUtcDateTime": return "(now() AT TIME ZONE 'UTC')";
                case "CurrentDateTimeOffset": return "now()";
                case "TruncateTime": return "date_trunc('day', " + args[0] + ")";
                case "CreateDateTime": return "make_timestamp(" + string.Join(", ", args) + ")";
                case "AddYears": return AddInterval(args, "1 year");
                case "AddMonths": return AddInterval(args, "1 month");
                case "AddDays": return AddInterval(args, "1 day");
                case "AddHours": return AddInterval(args, "1 hour");
                case "AddMinutes": return AddInterval(args, "1 minute");
                case "AddSeconds": return AddInterval(args, "1 second");
                case "AddMilliseconds": return AddInterval(args, "1 millisecond");
                case "AddMicroseconds": return AddInterval(args, "1 microsecond");
                case "AddNanoseconds": return "(" + args[0] + " + (" + args[1] + " / 1000) * INTERVAL '1 microsecond')";
                case "DiffYears": return "CAST(date_part('year', " + args[1] + ") - date_part('year', " + args[0] + ") AS int4)";
                case "DiffMonths":
                    return "CAST((date_part('year', " + args[1] + ") - date_part('year', " + args[0] + ")) * 12 + date_part('month', " +
                        args[1] + ") - date_part('month', " + args[0] + ") AS int4)";
                case "DiffDays": return "(CAST(" + args[1] + " AS date) - CAST(" + args[0] + " AS date))";
                case "DiffHours": return DiffUnits("hour", 3600, args);
                case "DiffMinutes": return DiffUnits("minute", 60, args);
                case "DiffSeconds": return DiffUnits("second", 1, args);
                // These three floor the elapsed time instead of counting unit boundaries as SQL
                // Server's DATEDIFF does. From 10:00:00.0009 to 10:00:00.0011 DATEDIFF gives 1
                // millisecond, while here 0.0002 seconds times 1000 gives 0.2, floored to 0.
                case "DiffMilliseconds": return "CAST(floor(date_part('epoch', " + args[1] + " - " + args[0] + ") * 1000) AS int4)";
                case "DiffMicroseconds": return "CAST(floor(date_part('epoch', " + args[1] + " - " + args[0] + ") * 1000000) AS int4)";
                case "DiffNanoseconds": return "CAST(floor(date_part('epoch', " + args[1] + " - " + args[0] + ") * 1000000000) AS int4)";
                case "Abs": return "abs(" + args[0] + ")";
                case "Ceiling": return "ceiling(" + args[0] + ")";
                case "Floor": return "floor(" + args[0] + ")";
                case "Round":
                    return "CAST(round(CAST(" + args[0] + " AS numeric)" + (args.Count > 1 ? ", " + args[1] : "") + ") AS " + type + ")";
                case "Truncate": return "CAST(trunc(CAST(" + args[0] + " AS numeric), " + args[1] + ") AS " + type + ")";
                case "Power": return "CAST(power(" + args[0] + ", " + args[1] + ") AS " + type + ")";
                case "BitwiseAnd": return "(" + args[0] + " & " + args[1] + ")";
                case "BitwiseOr": return "(" + args[0] + " | " + args[1] + ")";
                case "BitwiseXor": return "(" + args[0] + " # " + args[1] + ")";
                case "BitwiseNot": return "(~" + args[0] + ")";
                case "NewGuid": return "gen_random_uuid()";
                default:
                    throw new NotSupportedException("The PostgreSQL stand-in provider does not support the function Edm." + e.Function.Name + ".");
            }
        }

        private static string DatePart(string part, string value)
        {
            return "CAST(date_part('" + part + "', " + value + ") AS int4)";
        }

        private static string AddInterval(List<string> args, string unit)
        {
            return "(" + args[0] + " + " + args[1] + " * INTERVAL '" + unit + "')";
        }

        // DATEDIFF counts the unit boundaries crossed.
        private static string DiffUnits(string unit, int seconds, List<string> args)
        {
            return "CAST(floor(date_part('epoch', date_trunc('" + unit + "', " + args[1] + ") - date_trunc('" + unit + "', " + args[0] + ")) / " +
                seconds.ToString(CultureInfo.InvariantCulture) + ") AS int4)";
        }

        private string Aggregate(DbAggregate aggregate)
        {
            DbFunctionAggregate function = aggregate as DbFunctionAggregate;
            if (function == null)
            {
                throw new NotSupportedException("The PostgreSQL stand-in provider does not support group aggregates.");
            }
            string args = (function.Distinct ? "DISTINCT " : "") + string.Join(", ", function.Arguments.Select(Sql));
            string type = CastType(aggregate.ResultType);
            switch (function.Function.Name)
            {
                case "Count": return "CAST(count(" + args + ") AS int4)";
                case "BigCount": return "count(" + args + ")";
                case "Sum": return "CAST(sum(" + args + ") AS " + type + ")";
                // PostgreSQL's avg of integers yields numeric, and the cast to an integer result
                // type rounds. SQL Server's AVG over integers truncates, so the average of 1 and 2
                // is 1 there but 1.5 rounded to 2 here.
                case "Avg": return "CAST(avg(" + args + ") AS " + type + ")";
                case "Min": return "min(" + args + ")";
                case "Max": return "max(" + args + ")";
                case "StDev": return "CAST(stddev_samp(" + args + ") AS " + type + ")";
                case "StDevP": return "CAST(stddev_pop(" + args + ") AS " + type + ")";
                case "Var": return "CAST(var_samp(" + args + ") AS " + type + ")";
                case "VarP": return "CAST(var_pop(" + args + ") AS " + type + ")";
                default:
                    if (function.Function.NamespaceName != "Edm")
                    {
                        return function.Function.Name + "(" + args + ")";
                    }
                    throw new NotSupportedException("The PostgreSQL stand-in provider does not support the aggregate Edm." + function.Function.Name + ".");
            }
        }
    }
}

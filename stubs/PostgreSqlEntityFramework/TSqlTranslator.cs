// Stand-in for SQL Server's Entity Framework 6 provider (System.Data.SqlClient / EntityFramework.SqlServer),
// on PostgreSQL: turns the T-SQL that migrations pass to Sql(...) into PostgreSQL's dialect.
// It covers what such migrations write: [brackets] and bare mixed-case names (quoted, so that their case
// survives), dbo. prefixes, N'...' literals, + between strings, getdate(), newid(), len(), isnull(),
// charindex(), "delete X where", "delete a from X a where", "update a set ... from X a", and
// "insert into X select/values" without a column list (which on SQL Server skips the identity column).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PostgreSqlEntityFramework
{
    /// <summary>
    /// Translates the T-SQL text that migrations pass to PostgreSQL text in several passes.
    /// Translate tokenizes the whole input, drops comments, splits it into statements and skips any
    /// statement that ends up empty. Each statement loses its space tokens and its dbo. prefixes,
    /// and has its functions rewritten. Delete, update and insert statements are then reshaped
    /// before Render rebuilds the text, quoting names through PostgreSqlGenerator.Quote,
    /// re-escaping string literals and turning + next to a string into ||. An insert with no column
    /// list becomes a DO block that reads the table's non-identity, non-generated columns from
    /// pg_attribute when it runs.
    /// </summary>
    public static class TSqlTranslator
    {
        private enum Kind
        {
            Space,
            Word,
            Name,
            String,
            Number,
            Symbol,
            Raw
        }

        private sealed class Token
        {
            public readonly Kind Kind;
            public readonly string Text;

            public Token(Kind kind, string text)
            {
                Kind = kind;
                Text = text;
            }

            public bool Is(string word)
            {
                return (Kind == Kind.Word || Kind == Kind.Symbol) && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
            }
        }

        private static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "select", "from", "where", "update", "set", "insert", "into", "values", "delete", "and", "or", "not", "null", "is",
            "in", "exists", "case", "when", "then", "else", "end", "as", "on", "join", "inner", "left", "right", "outer", "full",
            "cross", "group", "by", "having", "order", "asc", "desc", "distinct", "all", "union", "except", "intersect", "like",
            "between", "default", "escape", "any", "some", "true", "false", "cast", "alter", "table", "add", "drop", "column",
            "create", "index", "unique", "primary", "key", "foreign", "references", "constraint", "with", "nulls", "first", "last",
            "over", "partition", "using", "returning", "begin", "commit", "rollback", "transaction", "if", "truncate", "coalesce"
        };

        private static readonly Dictionary<string, string> Types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "int", "integer" }, { "integer", "integer" }, { "bigint", "bigint" }, { "smallint", "smallint" }, { "tinyint", "smallint" },
            { "bit", "boolean" }, { "nvarchar", "varchar" }, { "varchar", "varchar" }, { "nchar", "char" }, { "char", "char" },
            { "ntext", "text" }, { "text", "text" }, { "datetime", "timestamp" }, { "datetime2", "timestamp" }, { "smalldatetime", "timestamp" },
            { "date", "date" }, { "float", "float8" }, { "real", "float4" }, { "decimal", "numeric" }, { "numeric", "numeric" },
            { "money", "numeric" }, { "uniqueidentifier", "uuid" }, { "varbinary", "bytea" }, { "image", "bytea" }
        };

        public static string Translate(string sql)
        {
            List<string> statements = new List<string>();
            foreach (List<Token> statement in SplitStatements(Tokenize(sql)))
            {
                string translated = TranslateStatement(statement).Trim();
                if (translated.Length > 0)
                {
                    statements.Add(translated);
                }
            }
            return string.Join(";\n", statements);
        }

        private static List<Token> Tokenize(string sql)
        {
            List<Token> tokens = new List<Token>();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                int start = i;
                if (char.IsWhiteSpace(c))
                {
                    while (i < sql.Length && char.IsWhiteSpace(sql[i])) i++;
                    tokens.Add(new Token(Kind.Space, sql.Substring(start, i - start)));
                }
                else if (c == '-' && At(sql, i + 1) == '-')
                {
                    while (i < sql.Length && sql[i] != '\n') i++;
                    tokens.Add(new Token(Kind.Space, " "));
                }
                else if (c == '/' && At(sql, i + 1) == '*')
                {
                    int close = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = close < 0 ? sql.Length : close + 2;
                    tokens.Add(new Token(Kind.Space, " "));
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && At(sql, i + 1) == '\''))
                {
                    i = c == '\'' ? i + 1 : i + 2;
                    StringBuilder value = new StringBuilder();
                    while (i < sql.Length)
                    {
                        if (sql[i] == '\'' && At(sql, i + 1) == '\'') { value.Append('\''); i += 2; }
                        else if (sql[i] == '\'') { i++; break; }
                        else value.Append(sql[i++]);
                    }
                    tokens.Add(new Token(Kind.String, value.ToString()));
                }
                else if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"';
                    StringBuilder name = new StringBuilder();
                    i++;
                    while (i < sql.Length)
                    {
                        if (sql[i] == close && At(sql, i + 1) == close) { name.Append(close); i += 2; }
                        else if (sql[i] == close) { i++; break; }
                        else name.Append(sql[i++]);
                    }
                    tokens.Add(new Token(Kind.Name, name.ToString()));
                }
                else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
                {
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$')) i++;
                    tokens.Add(new Token(Kind.Word, sql.Substring(start, i - start)));
                }
                else if (char.IsDigit(c) || (c == '.' && char.IsDigit(At(sql, i + 1))))
                {
                    while (i < sql.Length && (char.IsDigit(sql[i]) || sql[i] == '.' || sql[i] == 'e' || sql[i] == 'E')) i++;
                    tokens.Add(new Token(Kind.Number, sql.Substring(start, i - start)));
                }
                else
                {
                    string two = i + 1 < sql.Length ? sql.Substring(i, 2) : "";
                    if (two == "<>" || two == "<=" || two == ">=" || two == "!=" || two == "||" || two == "::")
                    {
                        i += 2;
                        tokens.Add(new Token(Kind.Symbol, two));
                    }
                    else
                    {
                        i++;
                        tokens.Add(new Token(Kind.Symbol, c.ToString()));
                    }
                }
            }
            return tokens;
        }

        private static char At(string s, int i)
        {
            return i < s.Length ? s[i] : '\0';
        }

        // Statements end at a ";" outside parentheses, or at a line "GO".
        private static IEnumerable<List<Token>> SplitStatements(List<Token> tokens)
        {
            List<Token> current = new List<Token>();
            int depth = 0;
            foreach (Token token in tokens)
            {
                if (token.Is("(")) depth++;
                if (token.Is(")")) depth--;
                if (depth == 0 && (token.Is(";") || token.Is("go")))
                {
                    yield return current;
                    current = new List<Token>();
                    continue;
                }
                current.Add(token);
            }
            yield return current;
        }

        private static string TranslateStatement(List<Token> all)
        {
            List<Token> tokens = all.Where(t => t.Kind != Kind.Space).ToList();
            tokens = RemoveDefaultSchema(tokens);
            tokens = RewriteFunctions(tokens);
            if (tokens.Count == 0)
            {
                return "";
            }
            if (tokens[0].Is("delete"))
            {
                return Render(RewriteDelete(tokens));
            }
            if (tokens[0].Is("update"))
            {
                return Render(RewriteUpdate(tokens));
            }
            if (tokens[0].Is("insert"))
            {
                return RewriteInsert(tokens);
            }
            return Render(tokens);
        }

        private static List<Token> RemoveDefaultSchema(List<Token> tokens)
        {
            List<Token> result = new List<Token>();
            for (int i = 0; i < tokens.Count; i++)
            {
                bool isDbo = (tokens[i].Kind == Kind.Word || tokens[i].Kind == Kind.Name) && string.Equals(tokens[i].Text, "dbo", StringComparison.OrdinalIgnoreCase);
                if (isDbo && i + 2 < tokens.Count && tokens[i + 1].Is(".") && (tokens[i + 2].Kind == Kind.Word || tokens[i + 2].Kind == Kind.Name))
                {
                    i++;
                    continue;
                }
                result.Add(tokens[i]);
            }
            return result;
        }

        // getdate(), getutcdate(), newid(), len(x), isnull(x, y), datalength(x), charindex(a, b).
        private static List<Token> RewriteFunctions(List<Token> tokens)
        {
            List<Token> result = new List<Token>();
            for (int i = 0; i < tokens.Count; i++)
            {
                Token token = tokens[i];
                bool call = token.Kind == Kind.Word && i + 1 < tokens.Count && tokens[i + 1].Is("(");
                bool empty = call && i + 2 < tokens.Count && tokens[i + 2].Is(")");
                if (empty && token.Is("getdate"))
                {
                    // In PostgreSQL, LOCALTIMESTAMP and now() give the start time of the current
                    // transaction, so every call in one transaction returns the same value; SQL
                    // Server's GETDATE and GETUTCDATE give the time of each query.
                    result.Add(new Token(Kind.Raw, "LOCALTIMESTAMP"));
                    i += 2;
                }
                else if (empty && token.Is("getutcdate"))
                {
                    result.Add(new Token(Kind.Raw, "(now() AT TIME ZONE 'UTC')"));
                    i += 2;
                }
                else if (empty && token.Is("newid"))
                {
                    result.Add(new Token(Kind.Raw, "gen_random_uuid()"));
                    i += 2;
                }
                else if (token.Kind == Kind.Word && Types.ContainsKey(token.Text) && i + 3 < tokens.Count && tokens[i + 1].Is("(") &&
                    tokens[i + 2].Is("max") && tokens[i + 3].Is(")"))
                {
                    // nvarchar(max), varbinary(max): no length.
                    result.Add(token);
                    i += 3;
                }
                else if (call && token.Is("len"))
                {
                    result.Add(new Token(Kind.Raw, "char_length"));
                }
                else if (call && token.Is("isnull"))
                {
                    result.Add(new Token(Kind.Raw, "coalesce"));
                }
                else if (call && token.Is("datalength"))
                {
                    result.Add(new Token(Kind.Raw, "octet_length"));
                }
                else if (call && token.Is("charindex"))
                {
                    int close = Close(tokens, i + 1);
                    List<List<Token>> args = Arguments(tokens, i + 1, close);
                    // Only the first two arguments are used. A third start-position argument,
                    // which SQL Server's CHARINDEX accepts, is dropped here, so the search always
                    // starts at the first character.
                    List<Token> search = RewriteFunctions(args[0]);
                    List<Token> text = RewriteFunctions(args[1]);
                    result.Add(new Token(Kind.Raw, "strpos"));
                    result.Add(new Token(Kind.Symbol, "("));
                    result.AddRange(text);
                    result.Add(new Token(Kind.Symbol, ","));
                    result.AddRange(search);
                    result.Add(new Token(Kind.Symbol, ")"));
                    i = close;
                }
                else
                {
                    result.Add(token);
                }
            }
            return result;
        }

        // The index of the ")" that closes the "(" at open.
        private static int Close(List<Token> tokens, int open)
        {
            int depth = 0;
            for (int i = open; i < tokens.Count; i++)
            {
                if (tokens[i].Is("(")) depth++;
                if (tokens[i].Is(")") && --depth == 0) return i;
            }
            throw new FormatException("Unbalanced parentheses in migration SQL.");
        }

        private static List<List<Token>> Arguments(List<Token> tokens, int open, int close)
        {
            List<List<Token>> args = new List<List<Token>> { new List<Token>() };
            int depth = 0;
            for (int i = open + 1; i < close; i++)
            {
                if (tokens[i].Is("(")) depth++;
                if (tokens[i].Is(")")) depth--;
                if (depth == 0 && tokens[i].Is(","))
                {
                    args.Add(new List<Token>());
                    continue;
                }
                args[args.Count - 1].Add(tokens[i]);
            }
            return args;
        }

        // "delete X where ..." and "delete a from X a where ..." become "delete from X [a] where ...".
        private static List<Token> RewriteDelete(List<Token> tokens)
        {
            List<Token> result = new List<Token> { tokens[0] };
            if (tokens.Count > 2 && tokens[2].Is("from") && !tokens[1].Is("from"))
            {
                result.AddRange(tokens.Skip(2));
            }
            else if (tokens.Count > 1 && !tokens[1].Is("from"))
            {
                result.Add(new Token(Kind.Word, "from"));
                result.AddRange(tokens.Skip(1));
            }
            else
            {
                result.AddRange(tokens.Skip(1));
            }
            return result;
        }

        // "update a set ... from X a [where ...]" becomes "update X a set ... [where ...]".
        private static List<Token> RewriteUpdate(List<Token> tokens)
        {
            int from = TopLevel(tokens, "from", 1);
            if (from < 0 || tokens.Count < 3 || !tokens[2].Is("set"))
            {
                return tokens;
            }
            int where = TopLevel(tokens, "where", from);
            int end = where < 0 ? tokens.Count : where;
            List<Token> source = tokens.GetRange(from + 1, end - from - 1);
            Token alias = source.Last();
            if (!string.Equals(alias.Text, tokens[1].Text, StringComparison.OrdinalIgnoreCase) || source.Any(t => t.Is(",") || t.Is("join")))
            {
                return tokens;
            }
            List<Token> result = new List<Token> { tokens[0] };
            result.AddRange(source);
            result.AddRange(tokens.GetRange(2, from - 2));
            if (where >= 0)
            {
                result.AddRange(tokens.Skip(where));
            }
            return result;
        }

        private static int TopLevel(List<Token> tokens, string word, int start)
        {
            int depth = 0;
            for (int i = start; i < tokens.Count; i++)
            {
                if (tokens[i].Is("(")) depth++;
                if (tokens[i].Is(")")) depth--;
                if (depth == 0 && tokens[i].Is(word)) return i;
            }
            return -1;
        }

        // "insert into X select ..." (no column list) fills the columns other than the identity column, as on
        // SQL Server: the column list is read from the catalog when the statement runs.
        private static string RewriteInsert(List<Token> tokens)
        {
            if (tokens.Count < 3 || !tokens[1].Is("into"))
            {
                return Render(tokens);
            }
            int i = 2;
            while (i + 2 < tokens.Count && tokens[i + 1].Is(".")) i += 2;
            int query = i + 1;
            bool hasColumns = query < tokens.Count && tokens[query].Is("(") && !(query + 1 < tokens.Count && tokens[query + 1].Is("select"));
            if (query >= tokens.Count || hasColumns)
            {
                return Render(tokens);
            }
            string table = Render(tokens.GetRange(2, query - 2));
            string select = Render(tokens.GetRange(query, tokens.Count - query));
            return "DO $insert$ DECLARE c text; BEGIN\n" +
                "SELECT string_agg(quote_ident(attname), ', ' ORDER BY attnum) INTO c FROM pg_attribute WHERE attrelid = '" +
                table.Replace("'", "''") + "'::regclass AND attnum > 0 AND NOT attisdropped AND attidentity = '' AND attgenerated = '';\n" +
                "EXECUTE 'INSERT INTO " + table.Replace("'", "''") + " (' || c || ') ' || $query$" + select + "$query$;\n" +
                "END $insert$";
        }

        private static string Render(List<Token> tokens)
        {
            StringBuilder sql = new StringBuilder();
            for (int i = 0; i < tokens.Count; i++)
            {
                Token token = tokens[i];
                Token previous = i > 0 ? tokens[i - 1] : null;
                Token next = i + 1 < tokens.Count ? tokens[i + 1] : null;
                string text;
                switch (token.Kind)
                {
                    case Kind.Name:
                        text = PostgreSqlGenerator.Quote(token.Text);
                        break;
                    case Kind.String:
                        text = "'" + token.Text.Replace("'", "''") + "'";
                        break;
                    case Kind.Word:
                        text = Word(token, previous, next);
                        break;
                    case Kind.Symbol:
                        // + between strings is concatenation.
                        bool strings = token.Text == "+" && ((previous != null && previous.Kind == Kind.String) || (next != null && next.Kind == Kind.String));
                        text = strings ? "||" : token.Text;
                        break;
                    default:
                        text = token.Text;
                        break;
                }
                bool call = token.Is("(") && previous != null && (previous.Kind == Kind.Raw || (previous.Kind == Kind.Word && sql.Length > 0 && sql[sql.Length - 1] != '"'));
                if (sql.Length > 0 && !call && !token.Is(".") && !token.Is(",") && !token.Is(")") && !(previous != null && (previous.Is(".") || previous.Is("("))))
                {
                    sql.Append(' ');
                }
                sql.Append(text);
            }
            return sql.ToString();
        }

        private static string Word(Token token, Token previous, Token next)
        {
            if (token.Text.StartsWith("@", StringComparison.Ordinal) || Keywords.Contains(token.Text))
            {
                return token.Text;
            }
            if (previous != null && previous.Is("as") && Types.TryGetValue(token.Text, out string type))
            {
                return type;
            }
            bool isCall = next != null && next.Is("(") && !(previous != null && (previous.Is("into") || previous.Is("table") ||
                previous.Is("update") || previous.Is("from") || previous.Is("join") || previous.Is("references") || previous.Is(".")));
            return isCall ? token.Text : PostgreSqlGenerator.Quote(token.Text);
        }
    }
}

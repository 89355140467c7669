// Stand-in for the ActiveQueryBuilder control library: the SQL reader behind it, a tokenizer and a SELECT splitter (select list, FROM objects, WHERE, column references).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ActiveDatabaseSoftware.ActiveQueryBuilder
{
    internal enum SqlTokenKind { Word, QuotedName, String, Number, Symbol }

    /// <summary>One token of the SQL text: its kind, its text as written, its place in the text and its parenthesis depth.</summary>
    internal sealed class SqlToken
    {
        public SqlTokenKind Kind;
        public string Text;
        /// <summary>The name a word or quoted name stands for (quotes removed, doubled closing quotes undone).</summary>
        public string Value;
        public int Start, End;
        public int Depth;

        public bool IsName { get { return Kind == SqlTokenKind.QuotedName || (Kind == SqlTokenKind.Word && !SqlParser.IsReserved(Text)); } }
        public bool IsWord(string word) { return Kind == SqlTokenKind.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase); }
        public bool IsSymbol(string symbol) { return Kind == SqlTokenKind.Symbol && Text == symbol; }
        public override string ToString() { return Text; }
    }

    /// <summary>A column named in the query: its qualifier parts (alias, table or schema.table) and its field name ("*" for all fields).</summary>
    internal sealed class SqlColumnRef
    {
        public string[] Qualifier;
        public string Field;
        public bool IsStar { get { return Field == "*"; } }
    }

    /// <summary>One expression of a select list: its text, its alias (as written and as a name) and, when it is a plain column, that column.</summary>
    internal sealed class SqlSelectItem
    {
        public string Expression;
        public string AliasText = string.Empty;
        public string Alias = string.Empty;
        public SqlColumnRef Column;
        public List<SqlColumnRef> UsedColumns = new List<SqlColumnRef>();
    }

    /// <summary>One data source of a FROM clause: a database object (name parts) or a derived table (its own query), with its alias.</summary>
    internal sealed class SqlSource
    {
        public string[] NameParts;
        public string Alias = string.Empty;
        public string Text;
        public SqlQuery Derived;
    }

    /// <summary>One SELECT of the query (a union part): its clauses as written and what they name.</summary>
    internal sealed class SqlSelect
    {
        public bool Distinct;
        public string SelectListText = string.Empty;
        public List<SqlSelectItem> Items = new List<SqlSelectItem>();
        public string FromText = string.Empty;
        /// <summary>Where a new data source goes: the end of the FROM clause, or after the select list when there is none.</summary>
        public int FromInsertAt = -1;
        public bool HasFrom;
        public List<SqlSource> Sources = new List<SqlSource>();
        public string WhereText = string.Empty;
        public List<SqlColumnRef> WhereColumns = new List<SqlColumnRef>();
        public string GroupByText = string.Empty;
        public string HavingText = string.Empty;
        public string OrderByText = string.Empty;

        /// <summary>Every database object named in FROM, nested join groups and derived tables included, in order.</summary>
        public IEnumerable<SqlSource> ObjectSources()
        {
            foreach (SqlSource source in Sources)
            {
                if (source.NameParts != null) yield return source;
                else if (source.Derived != null)
                    foreach (SqlSelect part in source.Derived.Parts)
                        foreach (SqlSource inner in part.ObjectSources()) yield return inner;
            }
        }
    }

    /// <summary>A parsed statement: its SELECT parts (more than one when joined by UNION, EXCEPT or INTERSECT).</summary>
    internal sealed class SqlQuery
    {
        public static readonly SqlQuery Empty = new SqlQuery();
        public List<SqlSelect> Parts = new List<SqlSelect>();
        public SqlSelect First { get { return Parts.Count > 0 ? Parts[0] : null; } }
    }

    /// <summary>
    /// Reads SELECT statements: SELECT [DISTINCT | ALL] [TOP n] list FROM sources [WHERE cond] [GROUP BY ..] [HAVING ..] [ORDER BY ..]
    /// [LIMIT ..], parts joined by UNION/EXCEPT/INTERSECT. Keywords in any case; names plain, "quoted", [bracketed] or `backticked`;
    /// 'strings' with doubled quotes; -- and /* */ comments. Anything else is refused with a QueryBuilderException.
    /// </summary>
    internal static class SqlParser
    {
        private static readonly HashSet<string> Reserved = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "FROM", "WHERE", "AS", "AND", "OR", "NOT", "NULL", "IS", "IN", "LIKE", "ILIKE", "BETWEEN", "EXISTS", "CASE", "WHEN",
            "THEN", "ELSE", "END", "TRUE", "FALSE", "DISTINCT", "ALL", "ON", "JOIN", "INNER", "LEFT", "RIGHT", "FULL", "OUTER", "CROSS",
            "NATURAL", "USING", "GROUP", "BY", "ORDER", "HAVING", "UNION", "EXCEPT", "INTERSECT", "MINUS", "LIMIT", "OFFSET", "FETCH",
            "ASC", "DESC", "NULLS", "ESCAPE", "COLLATE", "INTERVAL", "OVER", "PARTITION", "WITH", "TOP", "PERCENT", "FOR", "ANY", "SOME",
            "STRAIGHT_JOIN", "DISTINCTROW", "WINDOW",
        };

        private static readonly string[] JoinWords = { "JOIN", "INNER", "LEFT", "RIGHT", "FULL", "OUTER", "CROSS", "NATURAL", "STRAIGHT_JOIN" };
        private static readonly string[] ClauseWords = { "FROM", "WHERE", "GROUP", "HAVING", "ORDER", "LIMIT", "OFFSET", "FETCH", "FOR", "WINDOW" };
        private static readonly string[] SetWords = { "UNION", "EXCEPT", "INTERSECT", "MINUS" };

        public static bool IsReserved(string word) { return Reserved.Contains(word); }

        public static SqlQuery Parse(string sql)
        {
            // This stub reads the text with one fixed set of rules, whatever SyntaxProvider the
            // QueryBuilder has: every quote style, comment form and keyword is taken the same way.
            // The ActiveQueryBuilder parser reads SQL in the dialect of its syntax provider.
            List<SqlToken> tokens = Tokenize(sql);
            while (tokens.Count > 0 && tokens[tokens.Count - 1].IsSymbol(";")) tokens.RemoveAt(tokens.Count - 1);
            if (tokens.Count == 0) return SqlQuery.Empty;
            return ParseQuery(sql, tokens, 0, tokens.Count);
        }

        // ---- tokens ----

        public static List<SqlToken> Tokenize(string sql)
        {
            var tokens = new List<SqlToken>();
            int i = 0, depth = 0, n = sql.Length;
            while (i < n)
            {
                char c = sql[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && sql[i + 1] == '-')
                {
                    while (i < n && sql[i] != '\n') i++;
                    continue;
                }
                if (c == '/' && i + 1 < n && sql[i + 1] == '*')
                {
                    int close = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    if (close < 0) throw Error("Unterminated comment", i);
                    i = close + 2;
                    continue;
                }
                var token = new SqlToken { Start = i };
                if (c == '\'' || ((c == 'N' || c == 'n' || c == 'E' || c == 'e') && i + 1 < n && sql[i + 1] == '\''))
                {
                    int open = c == '\'' ? i : i + 1;
                    i = ReadQuoted(sql, open, '\'', out token.Value);
                    token.Kind = SqlTokenKind.String;
                }
                else if (c == '"' || c == '`' || c == '[')
                {
                    i = ReadQuoted(sql, i, c == '[' ? ']' : c, out token.Value);
                    token.Kind = SqlTokenKind.QuotedName;
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(sql[i + 1])))
                {
                    while (i < n && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                    if (i < n && (sql[i] == 'e' || sql[i] == 'E') && i + 1 < n && (char.IsDigit(sql[i + 1]) || ((sql[i + 1] == '+' || sql[i + 1] == '-') && i + 2 < n && char.IsDigit(sql[i + 2]))))
                    {
                        i += 2;
                        while (i < n && char.IsDigit(sql[i])) i++;
                    }
                    token.Kind = SqlTokenKind.Number;
                }
                else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#' || c == '$')
                {
                    while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$')) i++;
                    token.Kind = SqlTokenKind.Word;
                }
                else
                {
                    string two = i + 1 < n ? sql.Substring(i, 2) : null;
                    i += two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "||" || two == "::" || two == ":=" ? 2 : 1;
                    token.Kind = SqlTokenKind.Symbol;
                }
                token.End = i;
                token.Text = sql.Substring(token.Start, token.End - token.Start);
                if (token.Kind == SqlTokenKind.Word || token.Kind == SqlTokenKind.Number) token.Value = token.Text;
                if (token.IsSymbol(")"))
                {
                    depth--;
                    if (depth < 0) throw Error("Unexpected \")\"", token.Start);
                }
                token.Depth = depth;
                if (token.IsSymbol("(")) depth++;
                tokens.Add(token);
            }
            if (depth != 0) throw Error("Missing \")\"", n);
            return tokens;
        }

        /// <summary>Reads a quoted run starting at the opening quote; a doubled closing quote stands for one. Returns the index after it.</summary>
        private static int ReadQuoted(string sql, int open, char close, out string value)
        {
            var sb = new StringBuilder();
            int i = open + 1;
            while (true)
            {
                if (i >= sql.Length) throw Error("Unterminated quoted text", open);
                if (sql[i] == close)
                {
                    if (i + 1 < sql.Length && sql[i + 1] == close) { sb.Append(close); i += 2; continue; }
                    value = sb.ToString();
                    return i + 1;
                }
                sb.Append(sql[i++]);
            }
        }

        private static QueryBuilderException Error(string message, int position)
        {
            return new QueryBuilderException(message + " at position " + (position + 1) + ".");
        }

        private static string TextOf(string sql, List<SqlToken> tokens, int from, int to)
        {
            if (from >= to) return string.Empty;
            return sql.Substring(tokens[from].Start, tokens[to - 1].End - tokens[from].Start).Trim();
        }

        /// <summary>Index of the parenthesis that closes the one at <paramref name="open"/>.</summary>
        private static int Closing(List<SqlToken> tokens, int open, int end)
        {
            for (int i = open + 1; i < end; i++)
                if (tokens[i].IsSymbol(")") && tokens[i].Depth == tokens[open].Depth) return i;
            throw Error("Missing \")\"", tokens[open].Start);
        }

        private static bool IsAnyWord(SqlToken token, string[] words)
        {
            return token.Kind == SqlTokenKind.Word && words.Any(w => string.Equals(w, token.Text, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>A join keyword, not the LEFT( or RIGHT( string function.</summary>
        private static bool IsJoinWord(List<SqlToken> tokens, int i, int end)
        {
            return IsAnyWord(tokens[i], JoinWords) && !(i + 1 < end && tokens[i + 1].IsSymbol("("));
        }

        // ---- statement ----

        private static SqlQuery ParseQuery(string sql, List<SqlToken> tokens, int start, int end)
        {
            var query = new SqlQuery();
            int depth = tokens[start].Depth;
            int partStart = start;
            for (int i = start; i <= end; i++)
            {
                if (i < end && !(tokens[i].Depth == depth && IsAnyWord(tokens[i], SetWords))) continue;
                query.Parts.Add(ParseSelectPart(sql, tokens, partStart, i));
                if (i == end) break;
                i++;
                if (i < end && (tokens[i].IsWord("ALL") || tokens[i].IsWord("DISTINCT"))) i++;
                if (i >= end) throw Error("Missing SELECT after " + tokens[i - 1].Text, tokens[i - 1].End);
                partStart = i;
                i--;
            }
            return query;
        }

        private static SqlSelect ParseSelectPart(string sql, List<SqlToken> tokens, int start, int end)
        {
            // A part written in parentheses: (SELECT ...)
            while (end - start >= 2 && tokens[start].IsSymbol("(") && Closing(tokens, start, end) == end - 1)
            {
                start++;
                end--;
            }
            if (start >= end || !tokens[start].IsWord("SELECT"))
                throw Error("Only SELECT statements can be read; found \"" + (start < end ? tokens[start].Text : "") + "\"", start < end ? tokens[start].Start : sql.Length);

            int depth = tokens[start].Depth;
            var part = new SqlSelect();
            int i = start + 1;
            if (i < end && (tokens[i].IsWord("DISTINCT") || tokens[i].IsWord("DISTINCTROW"))) { part.Distinct = true; i++; }
            else if (i < end && tokens[i].IsWord("ALL")) i++;
            if (i < end && tokens[i].IsWord("TOP"))
            {
                i++;
                if (i < end && tokens[i].IsSymbol("(")) i = Closing(tokens, i, end) + 1;
                else if (i < end) i++;
                if (i < end && tokens[i].IsWord("PERCENT")) i++;
                if (i + 1 < end && tokens[i].IsWord("WITH") && tokens[i + 1].IsWord("TIES")) i += 2;
            }

            // Clause boundaries at this part's depth.
            var clauses = new List<KeyValuePair<string, int>>();
            for (int j = i; j < end; j++)
            {
                SqlToken t = tokens[j];
                if (t.Depth != depth || !IsAnyWord(t, ClauseWords)) continue;
                string key = t.Text.ToUpperInvariant();
                if ((key == "GROUP" || key == "ORDER") && !(j + 1 < end && tokens[j + 1].IsWord("BY"))) continue;
                if (clauses.Any(c => c.Key == key)) continue;
                clauses.Add(new KeyValuePair<string, int>(key, j));
            }
            int listEnd = clauses.Count > 0 ? clauses[0].Value : end;
            if (listEnd <= i) throw Error("The select list is empty", i < end ? tokens[i].Start : sql.Length);
            part.SelectListText = TextOf(sql, tokens, i, listEnd);
            ParseSelectList(sql, tokens, i, listEnd, part);
            part.FromInsertAt = tokens[listEnd - 1].End;

            for (int c = 0; c < clauses.Count; c++)
            {
                string key = clauses[c].Key;
                int from = clauses[c].Value + (key == "GROUP" || key == "ORDER" ? 2 : 1);
                int to = c + 1 < clauses.Count ? clauses[c + 1].Value : end;
                if (to < from) to = from;
                string text = TextOf(sql, tokens, from, to);
                switch (key)
                {
                    case "FROM":
                        if (from >= to) throw Error("FROM names no data source", tokens[clauses[c].Value].End);
                        part.HasFrom = true;
                        part.FromText = text;
                        part.FromInsertAt = tokens[to - 1].End;
                        ParseFrom(sql, tokens, from, to, part.Sources);
                        break;
                    case "WHERE":
                        part.WhereText = text;
                        part.WhereColumns.AddRange(ColumnsIn(tokens, from, to));
                        break;
                    case "GROUP": part.GroupByText = text; break;
                    case "HAVING": part.HavingText = text; break;
                    case "ORDER": part.OrderByText = text; break;
                }
            }
            return part;
        }

        // ---- select list ----

        private static void ParseSelectList(string sql, List<SqlToken> tokens, int start, int end, SqlSelect part)
        {
            int depth = tokens[start].Depth;
            int itemStart = start;
            for (int i = start; i <= end; i++)
            {
                if (i < end && !(tokens[i].Depth == depth && tokens[i].IsSymbol(","))) continue;
                if (i == itemStart) throw Error("Empty select list item", i < end ? tokens[i].Start : tokens[end - 1].End);
                part.Items.Add(ParseSelectItem(sql, tokens, itemStart, i));
                itemStart = i + 1;
            }
        }

        private static SqlSelectItem ParseSelectItem(string sql, List<SqlToken> tokens, int start, int end)
        {
            var item = new SqlSelectItem();
            int exprEnd = end;
            int depth = tokens[start].Depth;
            SqlToken last = tokens[end - 1];
            bool lastIsAliasName = last.Depth == depth && (last.Kind == SqlTokenKind.QuotedName || last.Kind == SqlTokenKind.String
                || (last.Kind == SqlTokenKind.Word && !IsReserved(last.Text)));
            if (end - start >= 3 && lastIsAliasName && tokens[end - 2].IsWord("AS"))
            {
                exprEnd = end - 2;
            }
            else if (end - start >= 2 && lastIsAliasName && last.Kind != SqlTokenKind.String)
            {
                SqlToken prev = tokens[end - 2];
                bool endsExpression = prev.Kind == SqlTokenKind.QuotedName || prev.Kind == SqlTokenKind.String || prev.Kind == SqlTokenKind.Number
                    || (prev.Kind == SqlTokenKind.Word && !IsReserved(prev.Text)) || prev.IsSymbol(")") || prev.IsWord("END") || prev.IsWord("NULL") || prev.IsWord("TRUE") || prev.IsWord("FALSE");
                if (endsExpression) exprEnd = end - 1;
            }
            if (exprEnd < end)
            {
                item.AliasText = last.Text;
                item.Alias = last.Value;
            }
            item.Expression = TextOf(sql, tokens, start, exprEnd);
            item.Column = PlainColumn(tokens, start, exprEnd);
            item.UsedColumns.AddRange(ColumnsIn(tokens, start, exprEnd));
            return item;
        }

        /// <summary>The column when the tokens are just [qualifier.]name or [qualifier.]*; otherwise null.</summary>
        private static SqlColumnRef PlainColumn(List<SqlToken> tokens, int start, int end)
        {
            var parts = new List<string>();
            int i = start;
            while (true)
            {
                if (i >= end) return null;
                SqlToken t = tokens[i];
                if (t.IsSymbol("*")) { parts.Add("*"); i++; break; }
                if (!t.IsName) return null;
                parts.Add(t.Value);
                i++;
                if (i < end && tokens[i].IsSymbol(".")) { i++; continue; }
                break;
            }
            if (i != end || parts.Count > 4) return null;
            return new SqlColumnRef { Qualifier = parts.Take(parts.Count - 1).ToArray(), Field = parts[parts.Count - 1] };
        }

        /// <summary>Every name chain in the tokens that is not a function call, a keyword or inside a nested SELECT.</summary>
        private static IEnumerable<SqlColumnRef> ColumnsIn(List<SqlToken> tokens, int start, int end)
        {
            for (int i = start; i < end; i++)
            {
                SqlToken t = tokens[i];
                if (t.IsSymbol("(") && i + 1 < end && tokens[i + 1].IsWord("SELECT"))
                {
                    i = Closing(tokens, i, end);
                    continue;
                }
                if (!t.IsName || (i > start && tokens[i - 1].IsSymbol("."))) continue;
                var parts = new List<string> { t.Value };
                int j = i + 1;
                while (j + 1 < end && tokens[j].IsSymbol(".") && (tokens[j + 1].IsName || tokens[j + 1].IsSymbol("*")))
                {
                    parts.Add(tokens[j + 1].IsSymbol("*") ? "*" : tokens[j + 1].Value);
                    j += 2;
                }
                if (j < end && tokens[j].IsSymbol("(")) { i = j - 1; continue; }   // function call
                if (i > start && (tokens[i - 1].IsSymbol("::") || tokens[i - 1].IsWord("AS"))) { i = j - 1; continue; }   // a type name
                yield return new SqlColumnRef { Qualifier = parts.Take(parts.Count - 1).ToArray(), Field = parts[parts.Count - 1] };
                i = j - 1;
            }
        }

        // ---- FROM ----

        private static void ParseFrom(string sql, List<SqlToken> tokens, int start, int end, List<SqlSource> sources)
        {
            int depth = tokens[start].Depth;
            int i = start;
            while (i < end)
            {
                SqlToken t = tokens[i];
                if (t.IsSymbol(",") || IsJoinWord(tokens, i, end)) { i++; continue; }
                if (t.IsWord("ON"))
                {
                    i++;
                    while (i < end && !(tokens[i].Depth == depth && (tokens[i].IsSymbol(",") || IsJoinWord(tokens, i, end)))) i++;
                    continue;
                }
                if (t.IsWord("USING"))
                {
                    i++;
                    if (i < end && tokens[i].IsSymbol("(")) i = Closing(tokens, i, end) + 1;
                    continue;
                }

                var source = new SqlSource();
                int sourceStart = i;
                if (t.IsSymbol("("))
                {
                    int close = Closing(tokens, i, end);
                    if (close == i + 1) throw Error("Empty parentheses in FROM", t.Start);
                    int innerStart = i + 1;
                    while (innerStart < close && tokens[innerStart].IsSymbol("(")) innerStart++;
                    if (innerStart < close && tokens[innerStart].IsWord("SELECT"))
                    {
                        source.Derived = ParseQuery(sql, tokens, i + 1, close);
                    }
                    else
                    {
                        ParseFrom(sql, tokens, i + 1, close, sources);   // a parenthesised join group
                        i = close + 1;
                        continue;
                    }
                    i = close + 1;
                }
                else if (t.IsName)
                {
                    var parts = new List<string> { t.Value };
                    i++;
                    while (i + 1 < end && tokens[i].IsSymbol(".") && tokens[i + 1].IsName)
                    {
                        parts.Add(tokens[i + 1].Value);
                        i += 2;
                    }
                    if (i < end && tokens[i].IsSymbol("("))   // a table function: not a database object
                        i = Closing(tokens, i, end) + 1;
                    else
                        source.NameParts = parts.ToArray();
                }
                else
                {
                    throw Error("Unexpected \"" + t.Text + "\" in FROM", t.Start);
                }

                if (i < end && tokens[i].IsWord("AS")) i++;
                if (i < end && tokens[i].IsName && !tokens[i].IsWord("ON") && !tokens[i].IsWord("USING"))
                {
                    source.Alias = tokens[i].Value;
                    i++;
                    if (i < end && tokens[i].IsSymbol("(") && source.Derived != null) i = Closing(tokens, i, end) + 1;   // column aliases
                }
                if (i < end && tokens[i].IsWord("WITH") && i + 1 < end && tokens[i + 1].IsSymbol("("))   // table hints
                    i = Closing(tokens, i + 1, end) + 1;
                source.Text = TextOf(sql, tokens, sourceStart, i);
                sources.Add(source);
                if (i < end && !(tokens[i].IsSymbol(",") || IsJoinWord(tokens, i, end) || tokens[i].IsWord("ON") || tokens[i].IsWord("USING")))
                    throw Error("Unexpected \"" + tokens[i].Text + "\" in FROM", tokens[i].Start);
            }
        }

        // ---- names ----

        /// <summary>Splits a written object name ("s"."t", [s].[t], s.t, *) into its parts, without quotes.</summary>
        public static string[] SplitName(string name)
        {
            var parts = new List<string>();
            if (string.IsNullOrEmpty(name)) return parts.ToArray();
            var sb = new StringBuilder();
            int i = 0;
            while (i < name.Length)
            {
                char c = name[i];
                if (c == '"' || c == '`' || c == '[')
                {
                    char close = c == '[' ? ']' : c;
                    int j = i + 1;
                    while (j < name.Length)
                    {
                        if (name[j] == close)
                        {
                            if (j + 1 < name.Length && name[j + 1] == close) { sb.Append(close); j += 2; continue; }
                            break;
                        }
                        sb.Append(name[j++]);
                    }
                    i = j + 1;
                }
                else if (c == '.')
                {
                    parts.Add(sb.ToString().Trim());
                    sb.Clear();
                    i++;
                }
                else
                {
                    sb.Append(c);
                    i++;
                }
            }
            parts.Add(sb.ToString().Trim());
            return parts.ToArray();
        }
    }
}

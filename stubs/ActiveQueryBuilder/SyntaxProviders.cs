// Stand-in for the ActiveQueryBuilder control library: the syntax providers (one per database dialect) that give the identifier quotes, and their version settings.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ActiveDatabaseSoftware.ActiveQueryBuilder
{
    public enum IdentCaseSensitivity { AlwaysInsensitive }

    public enum InformixVersion { Advanced }

    /// <summary>
    /// This stub's OracleServerVersion has a single value; the library's enum lists several Oracle
    /// server versions.
    /// </summary>
    public enum OracleServerVersion { Oracle10G }

    /// <summary>
    /// This stub has only the default and one SQL Server version; the library's enum names more SQL
    /// Server versions.
    /// </summary>
    public enum MSSQLServerVersion { Default, SQLServer2008 }

    public enum GenericSyntaxServerType { Custom }

    public enum GenericSyntaxIdentifierQuotes { DoubleQuoted, WithBacktick, WithBrackets }

    /// <summary>
    /// A SQL dialect. The stand-in reads every dialect the same way (all quote styles are accepted, names compare without regard
    /// to case); what differs is the pair of quotes the dialect writes identifiers with.
    /// </summary>
    public abstract class BaseSyntaxProvider : Component
    {
        protected BaseSyntaxProvider() { }
        protected BaseSyntaxProvider(IContainer container) { container?.Add(this); }

        /// <summary>Kept as set; names always compare without regard to case here.</summary>
        public IdentCaseSensitivity IdentCaseSens { get; set; }

        public virtual string GetQuoteBegin() { return "\""; }
        public virtual string GetQuoteEnd() { return "\""; }

        /// <summary>The name in this dialect's quotes, a closing quote inside it doubled.</summary>
        internal string Quote(string name)
        {
            string end = GetQuoteEnd();
            return GetQuoteBegin() + (name ?? string.Empty).Replace(end, end + end) + end;
        }
    }

    public class AutoSyntaxProvider : BaseSyntaxProvider
    {
        public AutoSyntaxProvider() { }
        public AutoSyntaxProvider(IContainer container) : base(container) { }
    }

    public class MSSQLSyntaxProvider : BaseSyntaxProvider
    {
        public MSSQLSyntaxProvider() { }
        public MSSQLSyntaxProvider(IContainer container) : base(container) { }

        public MSSQLServerVersion ServerVersion { get; set; }

        public override string GetQuoteBegin() { return "["; }
        public override string GetQuoteEnd() { return "]"; }
    }

    public class MSSQLAzureSyntaxProvider : BaseSyntaxProvider
    {
        public MSSQLAzureSyntaxProvider() { }
        public MSSQLAzureSyntaxProvider(IContainer container) : base(container) { }

        public override string GetQuoteBegin() { return "["; }
        public override string GetQuoteEnd() { return "]"; }
    }

    public class MSAccessSyntaxProvider : BaseSyntaxProvider
    {
        public MSAccessSyntaxProvider() { }
        public MSAccessSyntaxProvider(IContainer container) : base(container) { }

        public override string GetQuoteBegin() { return "["; }
        public override string GetQuoteEnd() { return "]"; }
    }

    public class VistaDBSyntaxProvider : BaseSyntaxProvider
    {
        public VistaDBSyntaxProvider() { }
        public VistaDBSyntaxProvider(IContainer container) : base(container) { }

        public override string GetQuoteBegin() { return "["; }
        public override string GetQuoteEnd() { return "]"; }
    }

    public class MySQLSyntaxProvider : BaseSyntaxProvider
    {
        public MySQLSyntaxProvider() { }
        public MySQLSyntaxProvider(IContainer container) : base(container) { }

        /// <summary>The server version as a number, e.g. 50200 for 5.2.</summary>
        public int ServerVersionInt { get; set; }

        public override string GetQuoteBegin() { return "`"; }
        public override string GetQuoteEnd() { return "`"; }
    }

    public class OracleSyntaxProvider : BaseSyntaxProvider
    {
        public OracleSyntaxProvider() { }
        public OracleSyntaxProvider(IContainer container) : base(container) { }

        public OracleServerVersion ServerVersion { get; set; }
    }

    public class InformixSyntaxProvider : BaseSyntaxProvider
    {
        public InformixSyntaxProvider() { }
        public InformixSyntaxProvider(IContainer container) : base(container) { }

        public InformixVersion ServerVersion { get; set; }
    }

    public class PostgreSQLSyntaxProvider : BaseSyntaxProvider
    {
        public PostgreSQLSyntaxProvider() { }
        public PostgreSQLSyntaxProvider(IContainer container) : base(container) { }

        /// <summary>The comparison operators offered for conditions.</summary>
        public List<string> ComparisonOperators { get; set; } = new List<string> { "=", "<>", "<", "<=", ">", ">=" };
    }

    public class DB2SyntaxProvider : BaseSyntaxProvider
    {
        public DB2SyntaxProvider() { }
        public DB2SyntaxProvider(IContainer container) : base(container) { }
    }

    public class FirebirdSyntaxProvider : BaseSyntaxProvider
    {
        public FirebirdSyntaxProvider() { }
        public FirebirdSyntaxProvider(IContainer container) : base(container) { }
    }

    public class SQL89SyntaxProvider : BaseSyntaxProvider
    {
        public SQL89SyntaxProvider() { }
        public SQL89SyntaxProvider(IContainer container) : base(container) { }
    }

    public class SQL92SyntaxProvider : BaseSyntaxProvider
    {
        public SQL92SyntaxProvider() { }
        public SQL92SyntaxProvider(IContainer container) : base(container) { }
    }

    public class SQL2003SyntaxProvider : BaseSyntaxProvider
    {
        public SQL2003SyntaxProvider() { }
        public SQL2003SyntaxProvider(IContainer container) : base(container) { }
    }

    public class SQLiteSyntaxProvider : BaseSyntaxProvider
    {
        public SQLiteSyntaxProvider() { }
        public SQLiteSyntaxProvider(IContainer container) : base(container) { }
    }

    public class SybaseSyntaxProvider : BaseSyntaxProvider
    {
        public SybaseSyntaxProvider() { }
        public SybaseSyntaxProvider(IContainer container) : base(container) { }
    }

    public class TeradataSyntaxProvider : BaseSyntaxProvider
    {
        public TeradataSyntaxProvider() { }
        public TeradataSyntaxProvider(IContainer container) : base(container) { }
    }

    /// <summary>The server a generic provider describes when it isn't detected: here only its identifier quotes.</summary>
    public class GenericServerDescriptor
    {
        public GenericSyntaxIdentifierQuotes IdQuotes { get; set; }
    }

    /// <summary>A dialect for unknown drivers, whose identifier quotes come from CustomServerDescriptor.IdQuotes.</summary>
    public class GenericSyntaxProvider : BaseSyntaxProvider
    {
        public GenericSyntaxProvider() { CustomServerDescriptor = new GenericServerDescriptor(); AutoDetectServer = true; }
        public GenericSyntaxProvider(IContainer container) : base(container) { CustomServerDescriptor = new GenericServerDescriptor(); AutoDetectServer = true; }

        public bool AutoDetectServer { get; set; }
        public GenericSyntaxServerType PreferredServer { get; set; }
        public GenericServerDescriptor CustomServerDescriptor { get; private set; }

        public override string GetQuoteBegin()
        {
            switch (CustomServerDescriptor.IdQuotes)
            {
                case GenericSyntaxIdentifierQuotes.WithBacktick: return "`";
                case GenericSyntaxIdentifierQuotes.WithBrackets: return "[";
                default: return "\"";
            }
        }

        public override string GetQuoteEnd()
        {
            switch (CustomServerDescriptor.IdQuotes)
            {
                case GenericSyntaxIdentifierQuotes.WithBacktick: return "`";
                case GenericSyntaxIdentifierQuotes.WithBrackets: return "]";
                default: return "\"";
            }
        }
    }
}

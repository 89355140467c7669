using System;
using System.Linq;

namespace Elvizo.IXNEDEX.VisualQueryBuilder
{
    /// <summary>
    /// Contract for the query builder's output. It has no Cancel flag or per-field metadata; those
    /// exist only on VisualQueryBuilderResult, so a caller holding just this interface cannot tell
    /// a cancelled session from an empty one.
    /// </summary>
    public interface IVQBResult
    {
        /// <summary>
        /// DBTableColumnQualifier object holds the standard DBTableColumnQualifier String
        /// </summary>
        string DBObjectPath { get; set; }
        /// <summary>
        /// SelectList object holds the selected fields by user
        /// </summary>
        string SelectList { get; set; }
        /// <summary>
        /// WhereClause object holds the user built where clause
        /// </summary>
        string WhereClause { get; set; }
        /// <summary>
        /// From object holds the from portion of the SQL
        /// </summary>
        string FromClause { get; set; }
        /// <summary>
        /// SQLQuery string holds the user built select query
        /// </summary>
        string SQLQuery { get; set; }
        /// <summary>
        /// this will determine the type of object selected from database package
        /// </summary>
        int DBObjectType { get; set; }
    }
}

using System;
using System.Linq;
using Elvizo.IXNEDEX.VisualQueryBuilder;

namespace Elvizo.IXNEDEX.VisualQueryBuilder
{
    /// <summary>
    /// Plain holder for what the query builder hands back. Every property is a bare get/set with no
    /// checks, so callers may store null or leave any part at its default.
    /// </summary>
    public class VisualQueryBuilderResult : IVQBResult
    {
        /// <summary>
        /// String parts start as empty strings rather than null, so a result that is never filled
        /// reads back as "" for each clause.
        /// </summary>
        string strPath = "";
        string strSelectListString = "";
        string strWhereClauseString = "";
        string strQuery = "";
        /// <summary>
        /// Zero is the default object type until a caller assigns one; the numbering itself comes
        /// from the caller.
        /// </summary>
        int iDBObjectType = 0;
        string strFrom = "";
        /// <summary>
        /// Defaults to false, so a result counts as accepted unless Cancel is set explicitly.
        /// </summary>
        bool bCancel = false;
        /// <summary>
        /// Left null until assigned, unlike the string fields, so readers of SelectListMetadata
        /// must handle a missing array.
        /// </summary>
        VisualQueryBuilderControl.SelectListStatistics[] structSelectListMetadata;


        #region IVQBResult Members

        /// <summary>
        /// DBTableColumnQualifier object holds the standard DBTableColumnQualifier String
        /// </summary>
        public string DBObjectPath
        {
            get { return strPath; }
            set { strPath = value; }
        }

        /// <summary>
        /// SelectList object holds the selected fields by user
        /// </summary>
        public string SelectList
        {
            get { return strSelectListString; }
            set { strSelectListString = value; }
        }
        /// <summary>
        /// WhereClause object holds the user built where clause
        /// </summary>
        public string WhereClause
        {
            get { return strWhereClauseString; }
            set { strWhereClauseString = value; }
        }
        /// <summary>
        /// SQLQuery string holds the user built select query
        /// </summary>
        public string SQLQuery
        {
            get { return strQuery; }
            set { strQuery = value; }
        }
        /// <summary>
        /// this will determine the type of object selected from database package
        /// </summary>
        public int DBObjectType
        {
            get { return iDBObjectType; }
            set { iDBObjectType = value; }
        }
        /// <summary>
        /// From object holds the from portion of the SQL
        /// </summary>
        public string FromClause
        {
            get { return strFrom; }
            set { strFrom = value; }
        }
        /// <summary>
        /// SelectListMetadata object holds the collection of the SelectList statistics elements
        /// </summary>
        public VisualQueryBuilderControl.SelectListStatistics[] SelectListMetadata
        {
            get { return structSelectListMetadata; }
            set { structSelectListMetadata = value; }
        }
        
        /// <summary>
        /// Cancel flag is set if the query builder screen is cancelled
        /// </summary>
        public bool Cancel
        {
            get { return bCancel; }
            set { bCancel = value; }
        }
        #endregion
    }
   
}

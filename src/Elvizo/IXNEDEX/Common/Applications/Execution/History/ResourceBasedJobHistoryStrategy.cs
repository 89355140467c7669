/*
 * Supplies what a job-history view reads from IJobHistoryStrategy: a join over each job's resource
 * bundles, a filter keeping jobs that have a bundle of one of the configured types, and fixed
 * flags. The flags turn off delete, resume, pause, detail, cancel and auto refresh, and turn on
 * hierarchical display. ResourceTypes must be set before BaseFilter or PostQueryFilter is used.
 * After the query runs, PostQueryFilter trims each job's bundle list down to those same types.
 * UserFilter and UserFilterValue are only stored here.
 */
using System.Collections.Generic;
using System.Text;
using Elvizo.IXNEDEX.SAL.DataTypes;
using System;

namespace Elvizo.IXNEDEX.Common.Applications.Execution.History
{
    /// <summary>
    /// <para>
    /// Resource Based Job History Strategy
    /// </para>
    /// </summary>
    public class ResourceBasedJobHistoryStrategy : IJobHistoryStrategy
    {
        #region membervariables
        /// <summary>
        /// Read by BaseFilter, IsValidType and PostQueryFilter; with it unset, these dereference
        /// null.
        /// </summary>
        private string[] resourceTypes;
        private const string BASE_FILTER_AND = " and ( {0} )";
        private const string BASE_FILTER_OR = " or";
        /// <summary>
        /// Refers to the alias rb that BASE_JOIN introduces, so the filter only works together with
        /// that join.
        /// </summary>
        private const string BASE_FILTER = " rb.type = '{0}'";
        private const string BASE_JOIN = "join this.resourceBundles as rb";
        private UserFilter userFilter;
        private string userFilterValue = String.Empty;
        #endregion

        #region public implementation
        /// <summary>
        /// Example: types {"A","O'B"} give " and (  rb.type = 'A' or rb.type = 'O''B' )", with a
        /// leading space so it can be appended to an existing condition.
        /// </summary>
        public string BaseFilter
        {
            get
            {
                StringBuilder buf = new StringBuilder();

                for (int i = 0; i < ResourceTypes.Length; i++)
                {
                    // Single quotes are doubled so a quote inside a type name stays within the
                    // literal instead of ending it, and a null entry becomes an empty type.
                    buf.Append(String.Format(BASE_FILTER, (ResourceTypes[i] ?? String.Empty).Replace("'", "''")));
                    if (i < (ResourceTypes.Length - 1))
                    {
                        // add or except for last entry
                        buf.Append(BASE_FILTER_OR);
                    }
                }

                return String.Format(BASE_FILTER_AND, buf.ToString());
            }
        }
        /// <summary>
        /// Each operation flag below returns a constant, so this strategy never changes with state.
        /// </summary>
        public bool AllowDelete
        {
            get { return false;}
        }
        public bool AllowResume
        {
            get { return false;}
        }
        public bool AllowPause
        {
            get { return false; }
        }
        public bool AllowDetail
        {
            get { return false;}
        }
        public bool AllowCancel
        {
            get { return false;}
        }
        public bool AutoRefresh
        {
            get { return false; }
        }
        public bool Hierachical
        {
            get { return true; }
        }
        public string[] ResourceTypes
        {
            get { return resourceTypes; }
            set { resourceTypes = value; }
        }
        public string BaseJoin
        {
            get { return BASE_JOIN; }
        }
        public string UserFilterValue
        {
            get { return this.userFilterValue; }
            set { this.userFilterValue = value; }
        }
        public UserFilter UserFilter
        {
            get { return this.userFilter; }
            set { this.userFilter = value; }
        }
        /// <summary>
        /// Changes each JobResult in place by replacing its bundle array, then returns the same
        /// collection. Jobs with no matching bundle stay in it with an empty array. Example:
        /// bundles typed A, B, A with ResourceTypes {"A"} leave two bundles.
        /// </summary>
        public JobResultCollection PostQueryFilter(JobResultCollection results)
        {
            foreach (JobResult result in results)
            {
                List<ResourceBundleDescriptor> filterReslist = new List<ResourceBundleDescriptor>();

                foreach (ResourceBundleDescriptor res in result.resourceBundles)
                {
                    if (IsValidType(res.type))
                    {
                        filterReslist.Add(res);
                    }
                }
                result.resourceBundles = filterReslist.ToArray();
            }
            return results;
        }

        #endregion
        #region Private/Protected implementation
        /// <summary>
        /// Uses an exact, case-sensitive comparison against the raw type names and returns on the
        /// first match.
        /// </summary>
        private bool IsValidType(string resourceType)
        {
            foreach (string type in this.resourceTypes)
            {
                if (type.Equals(resourceType))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

    }
}

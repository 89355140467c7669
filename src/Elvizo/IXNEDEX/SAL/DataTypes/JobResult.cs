using System;
using System.Collections.Generic;

namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// A run of a flow as the server reports it: its ID and number, the flow's name, who ran it,
    /// its status and comment, when it started and finished (finished not later than started
    /// while it runs), the counts of records that succeeded, failed and were malformed, the
    /// reports it made and the resource bundles (the results) it produced.
    /// </summary>
    public class JobResult
    {
        public string id;

        public long num;

        public string name;

        public string user;

        public string status;

        public string comment;

        public DateTime started;

        public DateTime finished;

        public long recordsSucceeded;

        public long recordsFailed;

        public long recordsMalformed;

        public string[] reports = new string[0];

        public ResourceBundleDescriptor[] resourceBundles = new ResourceBundleDescriptor[0];
    }

    /// <summary>Job results, as a query of the server gives them.</summary>
    public class JobResultCollection : List<JobResult>
    {
    }

    /// <summary>A result a job produced: its ID, its type and where it is (for a file, its path on the file server).</summary>
    public class ResourceBundleDescriptor
    {
        public string id;

        public string type;

        public string source;
    }
}

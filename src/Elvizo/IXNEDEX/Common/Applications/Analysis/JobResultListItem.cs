/*
 * Wraps a JobResult for list display, showing the job's name as the item text.
 */
using System;
using Elvizo.IXNEDEX.SAL.Services;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Common.Applications.Analysis
{
    public class JobResultListItem
    {
        private JobResult jobResult;

        public JobResultListItem(JobResult jobResult)
        {
            this.jobResult = jobResult;
        }

        public JobResult JobResult
        {
            get { return jobResult; }
            set { jobResult = value; }
        }

        /// <summary>
        /// The text is just the job name, so two results with the same name look the same in a
        /// list.
        /// </summary>
        public override String ToString()
        {
            return jobResult.name;
        }
    }
}

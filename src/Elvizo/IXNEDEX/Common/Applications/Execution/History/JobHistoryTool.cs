using System.Windows.Forms;
using Elvizo.IXNEDEX.SAL;

namespace Elvizo.IXNEDEX.Common.Applications.Execution.History
{
    /// <summary>
    /// The "Job History" analysis tool (Spring id "JobHistory"): the server's jobs that produced
    /// files or tables ("delimited" files that sinks wrote, "table"s that database sinks wrote,
    /// "copy" files that Copy File made), newest first, with their counts, times, user, status and
    /// comment, and the selected job's files and tables below.
    /// The filter box above keeps the jobs whose name, user, status or comment holds its text.
    /// </summary>
    public class JobHistoryTool : HistoryTool
    {
        private readonly JobData jobData;
        private readonly ResourceBasedJobHistoryStrategy strategy = new ResourceBasedJobHistoryStrategy { ResourceTypes = new[] { "delimited", "table", "copy" } };
        private readonly FilterTextControl filter = new FilterTextControl { Name = "filter", Dock = DockStyle.Fill };

        public JobHistoryTool() : this(new JobData())
        {
        }

        private JobHistoryTool(JobData jobData)
            : base("Job History", "JobHistory", "Job_History.html", jobData.JobDataSet.Relations["Job_ResourceBundles"])
        {
            this.jobData = jobData;
            Bar.Controls.Add(filter);
            filter.BringToFront();
        }

        public override string[] ResourceTypes
        {
            get { return strategy.ResourceTypes; }
        }

        protected override void LoadRows()
        {
            strategy.UserFilterValue = filter.FilterText;
            jobData.Load(strategy.PostQueryFilter(ServiceFacade.Instance.JobService.GetJobResults(strategy.BaseJoin, strategy.BaseFilter, strategy.UserFilterValue)));
        }
    }
}

using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Common.Applications.Execution.History
{
    /// <summary>
    /// How a job history queries the server's jobs and what it lets the user do with them: the
    /// query's join and filter text, the user's filter, and a filter of the results.
    /// </summary>
    public interface IJobHistoryStrategy
    {
        string BaseFilter { get; }

        string BaseJoin { get; }

        bool AllowDelete { get; }

        bool AllowResume { get; }

        bool AllowPause { get; }

        bool AllowDetail { get; }

        bool AllowCancel { get; }

        bool AutoRefresh { get; }

        bool Hierachical { get; }

        string[] ResourceTypes { get; set; }

        string UserFilterValue { get; set; }

        UserFilter UserFilter { get; set; }

        JobResultCollection PostQueryFilter(JobResultCollection results);
    }
}

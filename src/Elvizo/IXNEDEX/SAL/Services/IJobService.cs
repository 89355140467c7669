using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.SAL.Services
{
    /// <summary>
    /// The server's runs of flows, as the job monitor polls them.
    /// </summary>
    public interface IJobService
    {
        /// <summary>The job's status: "running", "succeeded" or "failed"; null when there is no such job.</summary>
        string GetJobStatus(string id);

        /// <summary>The job; null when there is none with the ID.</summary>
        JobResult GetJob(string id);
    }
}

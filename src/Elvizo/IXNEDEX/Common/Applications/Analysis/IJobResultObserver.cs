using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Common.Applications.Analysis
{
	/// <summary>
	/// This is the interface that defines the job result observer.  This interface should be
	/// used to denote that an analysis tool observers job results.  When a job is submitted on the 
	/// infrastructure console, the infrastructure console will notify all of the tools when this 
	/// job's results are acquired.
	/// </summary>
	public interface IJobResultObserver
	{
		/// <summary>
		/// This is the method that is called when the job results are 
		/// acquired.  Whenever a job is submitted via the analysis tool controller,
		/// every tool that implements this method  is notifed with the acquired results.
		/// </summary>
		/// <param name="result"></param>
		void Notify(JobResult result);
	}
}

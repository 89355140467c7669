/*
 * Polls the job service on a background thread and notifies observers when a registered job
 * succeeds. AddJobToMonitor stores an observer list for each job id in a dictionary shared with
 * the polling thread. Invoke starts the thread that does the polling. On each pass it copies the
 * ids, reads their statuses, and drops failed jobs without notifying anyone. For each succeeded
 * job it fetches the full result, notifies the observers and removes the entry. Jobs in any other
 * state wait for the next pass, 10 seconds later.
 */
using System;
using System.Collections.Generic;
using log4net;
using System.Threading;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.SAL.Services;

namespace Elvizo.IXNEDEX.Common.Applications.Analysis
{
    public class JobMonitor
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(JobMonitor));
        private static readonly string STATUS_VALUE_SUCCESS = "succeeded";
        private static readonly string STATUS_VALUE_FAIL = "failed";
        /// <summary>
        /// The interval is in milliseconds, so 10000 means 10 seconds between passes.
        /// </summary>
        private static readonly int CHECK_INTERVAL = 10000;
        /// <summary>
        /// This map is shared by the callers' threads and the monitor thread, and its updates lock
        /// on the dictionary itself.
        /// </summary>
        private IDictionary<string, List<Common.Applications.Analysis.IJobResultObserver>> observerMap 
            = new Dictionary<string, List<Common.Applications.Analysis.IJobResultObserver>>();

        #region Services
        private IJobService JobService
        {
            get { return ServiceFacade.Instance.JobService; }
        }
        #endregion Services
        
        public void Invoke()
        {
            // A background thread does not keep the process alive at exit.
            Thread monitorThread = new Thread(new ThreadStart(MonitorJobs))
            { IsBackground = true };
            monitorThread.Start();
        }
		
        public void AddJobToMonitor(string jobId, List<IJobResultObserver> observers)
        {
            try
            {
                log.InfoFormat("add job to job monitor, jobId={0}", jobId);
                if (this.observerMap != null)
                {
                    lock (this.observerMap)
                    {
                        // A second registration for the same job id is ignored. The first observer
                        // list is kept and the new one is not merged into it.
                        if (!this.observerMap.ContainsKey(jobId))
                        {
                            this.observerMap.Add(jobId, observers);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the caller is not told that registration
                // failed.
                log.ErrorFormat("Error in JobMonitor, error adding jobId to Monitor, jobId: {0}", jobId, ex);
            }
        }

        private void MonitorJobs()
        {
            while (true)
            {
                try
                {
                    if (this.observerMap.Count > 0)
                    {
                        ICollection<String> jobIds;
                        lock (this.observerMap)
                        {
                            // Copying the ids under the lock lets the slow service calls below run
                            // without holding it, so new registrations are not blocked during a
                            // pass.
                            jobIds = new List<string>(this.observerMap.Keys);
                        }
                        
                        IList<string> successfulJobs = new List<string>();
                        IList<string> failedJobs = new List<string>();
                        
                        // check job status of monitored jobs
                        foreach(String jobId in jobIds)
                        {
                            log.DebugFormat("looking up status for jobId {0}", jobId);
                            string jobStatus = JobService.GetJobStatus(jobId);
                            // The comparison is exact and case-sensitive. Any other status, such
                            // as a running job, leaves the job in the map.
                            if (jobStatus == STATUS_VALUE_SUCCESS)
                            {
                                log.DebugFormat("jobId {0} succesful", jobId);
                                successfulJobs.Add(jobId);
                            }
                            else if (jobStatus == STATUS_VALUE_FAIL)
                            {
                                failedJobs.Add(jobId);
                            }
                        }
                        
                        // remove failed jobs from the job monitor and leave the rest 
                        // of the jobs in the monitor because they may complete later
                        foreach (string failedJob in failedJobs)
                        {
                            lock (this.observerMap)
                            {
                                // Failed jobs leave the monitor without their observers being
                                // notified.
                                this.observerMap.Remove(failedJob);
                            }
                        }
                        
                        // for each successful job, get the job details and 
                        // notify observers, remove from monitor 
                        foreach (string successfulJob in successfulJobs)
                        {
                            JobResult job = JobService.GetJob(successfulJob);
                            log.InfoFormat("notifying on succesful job, jobId={0}", successfulJob);
                            // Checks the full result again with StartsWith. If the status does not
                            // match, the job stays in the map and is checked again next pass.
                            if(job.status.StartsWith(STATUS_VALUE_SUCCESS))
                            {
                                List<IJobResultObserver> observers;
                                lock (this.observerMap)
                                {
                                    // The lookup uses the result's id text rather than the
                                    // registered key, so it finds the entry only if the id formats
                                    // to that same string.
                                    observers = this.observerMap[job.id.ToString()];
                                }
                                log.InfoFormat("notifying observers, number of observers = {0}", observers.Count);
                                foreach (IJobResultObserver observer in observers)
                                {
                                    log.Debug("notifying observer " + observer);
                                    // Each observer has its own try, so one failing observer does
                                    // not stop the others or the removal.
                                    try
                                    {
                                        observer.Notify(job);
                                    }
                                    catch (Exception obsEx)
                                    {
                                        log.Error("Error in JobMonitor, observer failed on notify", obsEx);
                                    }
                                }
                                //remove from this.observerMap here since the job is complete
                                lock (this.observerMap)
                                {
                                    this.observerMap.Remove(successfulJob);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception ends only the current pass; polling resumes after the interval.
                    log.Error("Error in JobMonitor, error in monitor loop", ex);
                }
                // The sleep follows every pass, including empty passes and passes cut short by an
                // exception.
                Thread.Sleep(CHECK_INTERVAL);
            }
        }
    }
}

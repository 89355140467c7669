using System;
using System.Linq;
using System.Drawing.Design;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Common.Applications.Execution.History
{
    /// <summary>
    /// Job information
    /// </summary>
    public class JobData
    {
        /// <summary>
        /// Stores job title, status and time to be shown in job box.
        /// </summary>
        private JobDataSet jobDataSet ;

        /// <summary>
        /// JobData constructor
        /// </summary>
        public JobData()
        {
            jobDataSet = new JobDataSet();
        }

        /// <summary>
        /// Accesses the job table
        /// </summary>
        public JobDataSet.JobDataTable JobTable
        {
            get { return jobDataSet.Job; }
        }

        /// <summary>
        /// Accesses the job dataset
        /// </summary>
        public JobDataSet JobDataSet
        {
            get { return jobDataSet; }
        }

        /// <summary>
        /// Indicates whether to use the job-resource relation in the dataset
        /// </summary>
        public bool UseResourceBundles
        {
            // Resource bundles are in use only while the job table still has a child relation, so
            // this property reads the dataset itself rather than a separate flag.
            get { return (jobDataSet.Job.ChildRelations.Count > 0); }
            set
            {
                // Setting true does nothing: a relation once cleared is not restored, so the
                // change can only go one way.
                if (value == false)
                {
                    jobDataSet.Job.ChildRelations.Clear();
                }
            }
        }

        /// <summary>
        /// Loads JobTable with JobResult.
        /// </summary>
        /// <param name="jobResults"> JobResult to be loaded.</param>
        public void Load(JobResultCollection jobResults)
        {
            // Clear out the job and resources tables
            JobTable.Rows.Clear();
            // Bundle rows are cleared along with job rows so that the duplicate check in
            // IsExistingResourceBundle starts empty for each load.
            jobDataSet.ResourceBundles.Rows.Clear();

            // Populate the job and resource tables
            AddJobResults(jobResults);
        }
        
        /// <summary>
        /// Adds job results to the JobTable and ResourceTable.
        /// </summary>
        /// <param name="jobResults"> JobResult to be loaded.</param>
        private void AddJobResults(JobResultCollection jobResults)
        {
            // Create and populate job row
            foreach (JobResult job in jobResults)
            {                
                // The row is filled before it is added to the table, so the table never holds a
                // half-filled job row.
                JobDataSet.JobRow jobRow = JobTable.NewJobRow();
                LoadRowData(jobRow, job);
                
                // Add job row to the job table
                JobTable.Rows.Add(jobRow);
            }
        }
    
        /// <summary>
        /// Loads JobTable and ResourceTable with data from JobResult.
        /// </summary>
        /// <param name="row"> DataRow to be populated.</param>
        /// <param name="job"> JobResult from which data is loaded.</param>
        private void LoadRowData(JobDataSet.JobRow row, JobResult job)
        {
            row.ID = job.id;
            row.Num = job.num;
            // Processed is the sum of the three counts before the cast to int; the example counts
            // 3 failed, 2 malformed and 95 succeeded give 100.
            row.Processed = (int)(job.recordsFailed + job.recordsMalformed + job.recordsSucceeded);
            row.Succeeded = (int)job.recordsSucceeded;
            row.Failed = (int)job.recordsFailed;
            row.Malformed = (int)job.recordsMalformed;
            row.Report = job.reports.Length;
            row.Started = job.started;
            // A finish time that is not later than the start time (for example, a job still
            // running) leaves Finished null instead of storing it.
            if (job.finished > job.started)
            {
                row.Finished = job.finished;
            }
            else
            {
                // SetFinishedNull marks the column as DBNull; reading row.Finished afterwards
                // throws, so callers check IsFinishedNull first.
                row.SetFinishedNull();
            }
            // Text columns always receive an empty string instead of null.
            row.Name = ConvertToNonNullString(job.name);
            row.User = ConvertToNonNullString(job.user);
            row.Status = ConvertToNonNullString(job.status);
            row.Comment = ConvertToNonNullString(job.comment);

            // If 'UseResourceBundles' set to true, create and populate the resource row
            if (UseResourceBundles)
            {                
                // A bundle shared by several jobs is stored once, keyed to the first job that
                // lists it; later jobs do not get their own row for it.
                foreach (ResourceBundleDescriptor resource in job.resourceBundles)
                {                    
                    // If the current resource is not already in the ResourceBundles table, add it to the ResourceBundles table
                    if (!IsExistingResourceBundle(resource))
                    {
                        JobDataSet.ResourceBundlesRow resourceRow  = jobDataSet.ResourceBundles.NewResourceBundlesRow();
                        LoadResourceData(resourceRow, resource, job.id);
                        jobDataSet.ResourceBundles.AddResourceBundlesRow(resourceRow);
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether the ResourceBundle is already in the ResourceBundle table.
        /// </summary>
        /// <param name="resource"> ResourceBundle to be checked if it exists.</param>
        /// <returns>True if ResourceBundle already exists</returns>
        private bool IsExistingResourceBundle(ResourceBundleDescriptor resource)
        {
            foreach (Object row in jobDataSet.ResourceBundles.Rows)
            {
                // Linear scan of every bundle row, so adding n bundles costs on the order of n
                // squared comparisons.
                if (((JobDataSet.ResourceBundlesRow)row).ID.Equals(resource.id))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Loads resource table with data from ResourceBundleDescriptor array.
        /// </summary>
        /// <param name="row">DataRow to be populated.</param>
        /// <param name="resource">ResourceBundleDescriptor to be loaded.</param>
        /// <param name="jobID">Corresponding JobID for resources.</param>
        private void LoadResourceData(JobDataSet.ResourceBundlesRow row, ResourceBundleDescriptor resource, string jobID)
        {
            row.JobID = jobID;
            row.ID = resource.id;
            row.Source = resource.source;
            row.Type = resource.type;
        }

        /// <summary>
        /// Converts value of a string to non-null. 
        /// </summary>
        /// <param name="input"> input string.</param>
        /// <returns>nonNullString If string is null, it is converted to non-null string. Otherwise, its the same input string.</returns>
        private string ConvertToNonNullString(string input)
        {
            string nonNullString = string.Empty;
            if (input != null)
            {
                nonNullString = input;
            }
            return nonNullString;
        }
    }
}

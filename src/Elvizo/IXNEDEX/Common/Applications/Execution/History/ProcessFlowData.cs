/*
 * Flattens an array of process-flow status records into the two tables of one typed data set: one
 * row per flow, and one row per activity carrying its flow's ProcessId as the link. Load empties
 * both tables and then walks the array, adding each flow row before that flow's activity rows.
 * While rows are filled, null flow strings become empty strings, the comment array is joined into
 * one text, and return codes are turned into strings. RemoveProcessFlowData later drops the flow
 * rows but leaves the activity rows in place.
 */
using Elvizo.IXNEDEX.SAL.DataTypes;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System;

namespace Elvizo.IXNEDEX.Common.Applications.Execution.History
{
    /// <summary>
    /// Represents ProcessFlow Instance Data which contains info
    /// about ProcessFlows and Activities
    /// </summary>
    public class ProcessFlowData
    {
        #region member variables
        /// <summary>
        /// Created once in the constructor and never reassigned, so InstanceData and both table
        /// properties keep returning the same objects across loads.
        /// </summary>
        private ProcessFlowDataSet instanceData;
        #endregion

        #region construction
        public ProcessFlowData()
        {
            instanceData = new ProcessFlowDataSet();
        }
        #endregion

        #region public interface
        public ProcessFlowDataSet InstanceData
        {
            get { return this.instanceData; }
        }
        public ProcessFlowDataSet.ProcessFlowStatusDataTable ProcessFlowTable
        {
            get { return this.instanceData.ProcessFlowStatus; }
        }
        public ProcessFlowDataSet.ActivityStatusDataTable ActivityTable
        {
            get { return this.instanceData.ActivityStatus; }
        }
        /// <summary>
        /// Replaces rather than appends: calling Load twice with the same array leaves one copy of
        /// each row, not two.
        /// </summary>
        public void Load(ProcessFlowStatus[] processFlowStatus)
        {
            ProcessFlowTable.Rows.Clear();
            ActivityTable.Rows.Clear();

            this.AddProcessFlowResults(processFlowStatus);
        }
      
        private void AddProcessFlowResults(ProcessFlowStatus[] processFlowStatus)
        {
            // Example: two flows with 3 and 0 activities give 2 flow rows and 3 activity rows.
            foreach (ProcessFlowStatus status in processFlowStatus)
            {
                // NewProcessFlowStatusRow only builds a row with the table's schema; it becomes
                // part of the table at Rows.Add, after its fields are set.
                ProcessFlowDataSet.ProcessFlowStatusRow processFlowRow = this.ProcessFlowTable.NewProcessFlowStatusRow();
                this.LoadProcessFlowRowData(processFlowRow, status);
                this.ProcessFlowTable.Rows.Add(processFlowRow);

                ActivityStatus[] activityStatusEntries = status.ActivitiesStatus;
                // A flow whose activity array is null or empty still gets its flow row, just no
                // activity rows.
                if ((activityStatusEntries != null) && (activityStatusEntries.Length > 0))
                {
                    foreach (ActivityStatus aStatus in activityStatusEntries)
                    {
                        this.AddNewActivityRow(status.ProcessId, aStatus);
                    }
                }
            }
        }
        private void AddNewActivityRow(string processID, ActivityStatus aStatus)
        {
            ProcessFlowDataSet.ActivityStatusRow activityRow = this.ActivityTable.NewActivityStatusRow();
            LoadActivityRowData(activityRow, processID, aStatus);
            this.ActivityTable.Rows.Add(activityRow);
        }
        /// <summary>
        /// Only ProcessFlowTable loses rows; ActivityTable keeps its rows until the next Load.
        /// </summary>
        public void RemoveProcessFlowData()
        {
            List<ProcessFlowDataSet.ProcessFlowStatusRow> removeList = new List<ProcessFlowDataSet.ProcessFlowStatusRow>();
            
            DataRowCollection collection = this.ProcessFlowTable.Rows;
            // Rows are copied to a list first because removing from a DataRowCollection while
            // enumerating it invalidates the enumerator.
            foreach (ProcessFlowDataSet.ProcessFlowStatusRow processRow in collection)
            {
                removeList.Add(processRow);
            }

            foreach (ProcessFlowDataSet.ProcessFlowStatusRow processRow in removeList)
            {
                collection.Remove(processRow);
            }
        }
        #endregion

        #region private members
        private void LoadProcessFlowRowData(ProcessFlowDataSet.ProcessFlowStatusRow processFlowRow, ProcessFlowStatus status)
        {
            // If either argument is null, the row's fields are left as they were.
            if ((processFlowRow != null) && (status != null))
            {
                // ProcessID and ProcessNum are copied unchanged, while the next three strings go
                // through ConvertToNonNullString so they are never null in the row.
                processFlowRow.ProcessID = status.ProcessId;
                processFlowRow.ProcessNum = status.ProcessNum;
                processFlowRow.ProcessFlowID = ConvertToNonNullString(status.ProcessFlowId);
                processFlowRow.StartedBy = ConvertToNonNullString(status.StartedBy);
                processFlowRow.State = ConvertToNonNullString(status.State);
                // A missing start or finish time (e.g. of a run still going) is left null, not
                // shown as the time of the load.
                processFlowRow.Started = GetTime(status.Started);
                processFlowRow.Finished = GetTime(status.Finished);
                processFlowRow.Comments = GetProcessFlowComments(status.Comments);
            }
        }

        /// <summary>
        /// Only ReturnCode and the two times are converted; Label, State and Comment are copied as
        /// given, null included.
        /// </summary>
        private void LoadActivityRowData(ProcessFlowDataSet.ActivityStatusRow activityRow, string processId, ActivityStatus status)
        {
            if ((activityRow != null) && (status != null))
            {
                activityRow.ProcessID = processId;
                activityRow.ActivityName = status.Label;
                activityRow.State = status.State;
                activityRow.ReturnCode = GetReturnCode(status.ReturnCode);
                activityRow.Started = GetTime(status.Started);
                activityRow.Finished = GetTime(status.Finished);
                activityRow.Comment = status.Comment;
            }
        }
        /// <summary>
        /// Every comment, the last one too, is followed by CRLF: {"a","b"} gives "a\r\nb\r\n". A
        /// null entry adds a bare CRLF, and a null or empty array gives an empty string.
        /// </summary>
        private string GetProcessFlowComments(string[] comments)
        {
            string retVal = String.Empty;

            if ((comments != null) && (comments.Length > 0))
            {
                StringBuilder buf = new StringBuilder();
                foreach (string comment in comments)
                {
                    buf.AppendFormat("{0}\r\n", comment);
                }
                retVal = buf.ToString();
            }

            return retVal;
        }
        private string ConvertToNonNullString(string input)
        {
            string retVal = String.Empty;

            if (input != null)
            {
                retVal = input;
            }

            return retVal;
        }
        /// <summary>
        /// A null time stays null, so the row shows no time for it rather than the time of the
        /// load.
        /// </summary>
        private DateTime? GetTime(DateTime? inputTime)
        {
            DateTime? retVal = null;

            if (inputTime.HasValue)
            {
                retVal = inputTime.Value;
            }

            return retVal;
        }
        /// <summary>
        /// Example: 42 becomes "42", and null becomes an empty string rather than null.
        /// </summary>
        private string GetReturnCode(Int64? returnCode)
        {
            string retVal = String.Empty;

            if (returnCode.HasValue)
            {
                retVal = returnCode.ToString();
            }

            return retVal;
        }
        #endregion

    }
}

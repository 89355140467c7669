/*
 * Hand-built typed DataSet for process-flow run history: one table of runs and one of their
 * activities' states. Each table has a row class whose properties map to columns by name, and each
 * table builds that row class for every new row. Unlike JobDataSet, Started and Finished are
 * nullable properties that turn DBNull into null and back, so a missing time reads as null instead
 * of throwing.
 */
using System;
using System.Data;

namespace Elvizo.IXNEDEX.Common.Applications.Execution.History
{
    /// <summary>
    /// The runs of process flows (table ProcessFlowStatus) and the states of their activities
    /// (table ActivityStatus), related by ProcessID as "ProcessFlowStatus_ActivityStatus", without
    /// constraints: removing a run's row leaves its activity rows. A time not known is null.
    /// </summary>
    public class ProcessFlowDataSet : DataSet
    {
        public ProcessFlowDataSet()
        {
            DataSetName = "ProcessFlowDataSet";
            ProcessFlowStatus = new ProcessFlowStatusDataTable();
            ActivityStatus = new ActivityStatusDataTable();
            Tables.Add(ProcessFlowStatus);
            Tables.Add(ActivityStatus);
            // Parent and child columns share the name ProcessID, and passing false is what leaves
            // the constraints out.
            Relations.Add(new DataRelation("ProcessFlowStatus_ActivityStatus", ProcessFlowStatus.Columns["ProcessID"], ActivityStatus.Columns["ProcessID"], false));
        }

        /// <summary>
        /// Set once in the constructor; these are the same table objects that Tables holds.
        /// </summary>
        public ProcessFlowStatusDataTable ProcessFlowStatus { get; private set; }

        public ActivityStatusDataTable ActivityStatus { get; private set; }

        public class ProcessFlowStatusDataTable : DataTable
        {
            public ProcessFlowStatusDataTable() : base("ProcessFlowStatus")
            {
                // These column types fix the casts in the row properties: ProcessNum must hold a
                // long, and Started and Finished must hold a DateTime.
                Columns.Add("ProcessID", typeof(string));
                Columns.Add("ProcessNum", typeof(long));
                Columns.Add("ProcessFlowID", typeof(string));
                Columns.Add("StartedBy", typeof(string));
                Columns.Add("State", typeof(string));
                Columns.Add("Started", typeof(DateTime));
                Columns.Add("Finished", typeof(DateTime));
                Columns.Add("Comments", typeof(string));
            }

            public ProcessFlowStatusRow NewProcessFlowStatusRow()
            {
                // The cast holds because NewRow goes through NewRowFromBuilder; the row stays
                // detached until it is added through Rows.Add.
                return (ProcessFlowStatusRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ProcessFlowStatusRow(builder);
            }

            /// <summary>
            /// DataTable uses this type when it makes arrays of rows.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(ProcessFlowStatusRow);
            }
        }

        public class ProcessFlowStatusRow : DataRow
        {
            internal ProcessFlowStatusRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// The non-nullable getters cast directly, so a column left DBNull throws
            /// InvalidCastException when read; set the string columns before reading them back.
            /// </summary>
            public string ProcessID { get { return (string)this["ProcessID"]; } set { this["ProcessID"] = value; } }

            public long ProcessNum { get { return (long)this["ProcessNum"]; } set { this["ProcessNum"] = value; } }

            public string ProcessFlowID { get { return (string)this["ProcessFlowID"]; } set { this["ProcessFlowID"] = value; } }

            public string StartedBy { get { return (string)this["StartedBy"]; } set { this["StartedBy"] = value; } }

            public string State { get { return (string)this["State"]; } set { this["State"] = value; } }

            /// <summary>
            /// IsNull is checked first because casting DBNull to DateTime? throws. On set, a null
            /// DateTime? boxes to a null reference, so ?? stores DBNull; a date boxes to DateTime
            /// and is stored as is.
            /// </summary>
            public DateTime? Started { get { return IsNull("Started") ? null : (DateTime?)this["Started"]; } set { this["Started"] = (object)value ?? DBNull.Value; } }

            public DateTime? Finished { get { return IsNull("Finished") ? null : (DateTime?)this["Finished"]; } set { this["Finished"] = (object)value ?? DBNull.Value; } }

            public string Comments { get { return (string)this["Comments"]; } set { this["Comments"] = value; } }
        }

        public class ActivityStatusDataTable : DataTable
        {
            public ActivityStatusDataTable() : base("ActivityStatus")
            {
                Columns.Add("ProcessID", typeof(string));
                Columns.Add("ActivityName", typeof(string));
                Columns.Add("State", typeof(string));
                Columns.Add("ReturnCode", typeof(string));
                Columns.Add("Started", typeof(DateTime));
                Columns.Add("Finished", typeof(DateTime));
                Columns.Add("Comment", typeof(string));
            }

            public ActivityStatusRow NewActivityStatusRow()
            {
                return (ActivityStatusRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ActivityStatusRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(ActivityStatusRow);
            }
        }

        public class ActivityStatusRow : DataRow
        {
            internal ActivityStatusRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// This is the child side of the relation: rows whose ProcessID equals a run's
            /// ProcessID are that run's activities.
            /// </summary>
            public string ProcessID { get { return (string)this["ProcessID"]; } set { this["ProcessID"] = value; } }

            public string ActivityName { get { return (string)this["ActivityName"]; } set { this["ActivityName"] = value; } }

            public string State { get { return (string)this["State"]; } set { this["State"] = value; } }

            public string ReturnCode { get { return (string)this["ReturnCode"]; } set { this["ReturnCode"] = value; } }

            /// <summary>
            /// Same DBNull-to-null mapping as ProcessFlowStatusRow.Started.
            /// </summary>
            public DateTime? Started { get { return IsNull("Started") ? null : (DateTime?)this["Started"]; } set { this["Started"] = (object)value ?? DBNull.Value; } }

            public DateTime? Finished { get { return IsNull("Finished") ? null : (DateTime?)this["Finished"]; } set { this["Finished"] = (object)value ?? DBNull.Value; } }

            public string Comment { get { return (string)this["Comment"]; } set { this["Comment"] = value; } }
        }
    }
}

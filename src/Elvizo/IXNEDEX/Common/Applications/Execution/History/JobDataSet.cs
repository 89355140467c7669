/*
 * Hand-built typed DataSet for job history: two tables with fixed columns, a relation between
 * them, and row classes whose properties read and write columns by name. Each table builds its own
 * row class through NewRowFromBuilder, so NewRow, and the casting NewJobRow and
 * NewResourceBundlesRow, always hand back the typed row.
 */
using System;
using System.Data;

namespace Elvizo.IXNEDEX.Common.Applications.Execution.History
{
    /// <summary>
    /// The jobs of a job history (table Job) and the resource bundles they produced (table
    /// ResourceBundles), related from Job.ID to ResourceBundles.JobID by "Job_ResourceBundles".
    /// The relation has no constraints: a job's bundle rows are added before its own row.
    /// </summary>
    public class JobDataSet : DataSet
    {
        public JobDataSet()
        {
            DataSetName = "JobDataSet";
            Job = new JobDataTable();
            ResourceBundles = new ResourceBundlesDataTable();
            Tables.Add(Job);
            Tables.Add(ResourceBundles);
            // Passing false leaves out constraints, so Job.ID need not be unique and a bundle's
            // JobID need not match any job.
            Relations.Add(new DataRelation("Job_ResourceBundles", Job.Columns["ID"], ResourceBundles.Columns["JobID"], false));
        }

        /// <summary>
        /// Both tables are set once in the constructor and are the same objects that Tables holds.
        /// </summary>
        public JobDataTable Job { get; private set; }

        public ResourceBundlesDataTable ResourceBundles { get; private set; }

        public class JobDataTable : DataTable
        {
            public JobDataTable() : base("Job")
            {
                // These column types fix what the row properties cast to: Num is long, the counts
                // are int, and Started and Finished are DateTime.
                Columns.Add("ID", typeof(string));
                Columns.Add("Num", typeof(long));
                Columns.Add("Name", typeof(string));
                Columns.Add("User", typeof(string));
                Columns.Add("Status", typeof(string));
                Columns.Add("Processed", typeof(int));
                Columns.Add("Succeeded", typeof(int));
                Columns.Add("Failed", typeof(int));
                Columns.Add("Malformed", typeof(int));
                Columns.Add("Report", typeof(int));
                Columns.Add("Started", typeof(DateTime));
                Columns.Add("Finished", typeof(DateTime));
                Columns.Add("Comment", typeof(string));
            }

            public JobRow NewJobRow()
            {
                // The cast holds because NewRow builds through NewRowFromBuilder below. This table
                // has no add helper, so a new row is added through Rows.Add.
                return (JobRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new JobRow(builder);
            }

            /// <summary>
            /// DataTable uses this type when it builds arrays of rows.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(JobRow);
            }
        }

        public class JobRow : DataRow
        {
            internal JobRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// Every getter casts the stored value directly. Reading a column that holds DBNull
            /// therefore throws InvalidCastException, strings included; only Finished has a setter
            /// for null here.
            /// </summary>
            public string ID { get { return (string)this["ID"]; } set { this["ID"] = value; } }

            public long Num { get { return (long)this["Num"]; } set { this["Num"] = value; } }

            public string Name { get { return (string)this["Name"]; } set { this["Name"] = value; } }

            public string User { get { return (string)this["User"]; } set { this["User"] = value; } }

            public string Status { get { return (string)this["Status"]; } set { this["Status"] = value; } }

            public int Processed { get { return (int)this["Processed"]; } set { this["Processed"] = value; } }

            public int Succeeded { get { return (int)this["Succeeded"]; } set { this["Succeeded"] = value; } }

            public int Failed { get { return (int)this["Failed"]; } set { this["Failed"] = value; } }

            public int Malformed { get { return (int)this["Malformed"]; } set { this["Malformed"] = value; } }

            public int Report { get { return (int)this["Report"]; } set { this["Report"] = value; } }

            public DateTime Started { get { return (DateTime)this["Started"]; } set { this["Started"] = value; } }

            /// <summary>Throws while the column is null (see SetFinishedNull).</summary>
            public DateTime Finished { get { return (DateTime)this["Finished"]; } set { this["Finished"] = value; } }

            public string Comment { get { return (string)this["Comment"]; } set { this["Comment"] = value; } }

            /// <summary>
            /// Stores DBNull, the DataTable marker for no value, in the Finished column.
            /// </summary>
            public void SetFinishedNull()
            {
                this["Finished"] = DBNull.Value;
            }
        }

        public class ResourceBundlesDataTable : DataTable
        {
            public ResourceBundlesDataTable() : base("ResourceBundles")
            {
                Columns.Add("JobID", typeof(string));
                Columns.Add("ID", typeof(string));
                Columns.Add("Type", typeof(string));
                Columns.Add("Source", typeof(string));
            }

            public ResourceBundlesRow NewResourceBundlesRow()
            {
                // Typed through NewRowFromBuilder; the row stays detached until
                // AddResourceBundlesRow adds it.
                return (ResourceBundlesRow)NewRow();
            }

            public void AddResourceBundlesRow(ResourceBundlesRow row)
            {
                // Rows.Add throws if the row already belongs to a table.
                Rows.Add(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ResourceBundlesRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(ResourceBundlesRow);
            }
        }

        public class ResourceBundlesRow : DataRow
        {
            internal ResourceBundlesRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// Same direct casts as JobRow, so a column left null throws when read.
            /// </summary>
            public string JobID { get { return (string)this["JobID"]; } set { this["JobID"] = value; } }

            public string ID { get { return (string)this["ID"]; } set { this["ID"] = value; } }

            public string Type { get { return (string)this["Type"]; } set { this["Type"] = value; } }

            public string Source { get { return (string)this["Source"]; } set { this["Source"] = value; } }
        }
    }
}

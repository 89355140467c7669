using System;

namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// A run of a flow on the server: its ID, the flow's ID, the kind of flow ("Dataflow" or
    /// "ProcessFlow"), who ran it and when, its status ("running", "succeeded" or "failed"), the
    /// counts of records read, written and refused, a failure's message and, for a process flow,
    /// the status of each activity. The properties that the job result holds read and write its
    /// fields.
    /// </summary>
    public class Job : JobResult
    {
        public string ID { get { return id; } set { id = value; } }

        public string Name { get { return name; } set { name = value; } }

        public string Kind { get; set; }

        public string User { get { return user; } set { user = value; } }

        public DateTime Start { get { return started; } set { started = value; } }

        /// <summary>Null while the job runs.</summary>
        public DateTime? Finish
        {
            get { return finished == default(DateTime) ? (DateTime?)null : finished; }
            set { finished = value ?? default(DateTime); }
        }

        public string Status { get { return status; } set { status = value; } }

        public int Processed { get; set; }

        public int Succeeded { get { return (int)recordsSucceeded; } set { recordsSucceeded = value; } }

        public int Failed { get { return (int)recordsFailed; } set { recordsFailed = value; } }

        public string Message { get { return comment; } set { comment = value; } }

        public JobActivity[] Activities { get; set; }
    }

    /// <summary>An activity of a process flow's run, by its label, and how it ended.</summary>
    public class JobActivity
    {
        public string Name { get; set; }

        public string Status { get; set; }
    }
}

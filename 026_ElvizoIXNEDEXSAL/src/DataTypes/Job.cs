using System;

namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// A run of a flow on the server: its ID, the flow's ID, the kind of flow ("Dataflow" or
    /// "ProcessFlow"), who ran it and when, its status ("running", "succeeded" or "failed"), the
    /// counts of records read, written and refused, a failure's message and, for a process flow,
    /// the status of each activity.
    /// </summary>
    public class Job
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public string Kind { get; set; }

        public string User { get; set; }

        public DateTime Start { get; set; }

        public DateTime? Finish { get; set; }

        public string Status { get; set; }

        public int Processed { get; set; }

        public int Succeeded { get; set; }

        public int Failed { get; set; }

        public string Message { get; set; }

        public JobActivity[] Activities { get; set; }
    }

    /// <summary>An activity of a process flow's run, by its label, and how it ended.</summary>
    public class JobActivity
    {
        public string Name { get; set; }

        public string Status { get; set; }
    }
}

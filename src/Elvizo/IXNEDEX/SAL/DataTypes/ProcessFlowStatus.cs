using System;

namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// A run of a process flow: its job's ID and number, the flow's ID, who started it, its state,
    /// when it started and finished (no finish while it runs), its comments and the state of each
    /// of its activities.
    /// </summary>
    public class ProcessFlowStatus
    {
        public string ProcessId { get; set; }

        public long ProcessNum { get; set; }

        public string ProcessFlowId { get; set; }

        public string StartedBy { get; set; }

        public string State { get; set; }

        public DateTime? Started { get; set; }

        public DateTime? Finished { get; set; }

        public string[] Comments { get; set; }

        public ActivityStatus[] ActivitiesStatus { get; set; }
    }

    /// <summary>An activity of a process flow's run, by its label: its state, return code, times and comment, each absent when not known.</summary>
    public class ActivityStatus
    {
        public string Label { get; set; }

        public string State { get; set; }

        public long? ReturnCode { get; set; }

        public DateTime? Started { get; set; }

        public DateTime? Finished { get; set; }

        public string Comment { get; set; }
    }
}

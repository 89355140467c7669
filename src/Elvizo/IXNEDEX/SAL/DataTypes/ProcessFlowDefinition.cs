using System;

namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// A process flow as the server stores it: who made and last changed it and when, the user
    /// who has it checked out, its notifications, its activities and the transitions between them.
    /// </summary>
    public class ProcessFlowDefinition : IFlowDefinition
    {
        public string ID { get; set; }

        /// <summary>The version the user gave the flow.</summary>
        public string Version { get; set; }

        public string CreatedBy { get; set; }

        public DateTime? CreatedDate { get; set; }

        public string LastModifiedBy { get; set; }

        public DateTime? LastModifiedDate { get; set; }

        public string User { get; set; }

        public NotificationDefinition[] Notifications { get; set; }

        public ActivityDefinition[] Activities { get; set; }

        public TransitionDefinition[] Transitions { get; set; }
    }
}

/*
 * An AbstractEvent and IFlowSavedEvent carrying one process flow ID, held in a readonly field once
 * the constructor sets it.
 */
using System;
using Elvizo.IXNEDEX.ApplicationShell.Events;


namespace Elvizo.IXNEDEX.Common.Applications.Editing.Events
{
    public class ProcessFlowSavedEvent : AbstractEvent, IFlowSavedEvent
    {
        public string FlowID
        {
            get { return id; }
        }

        /// <summary>
        /// Both null and empty IDs throw ArgumentNullException, so FlowID is never null or empty.
        /// </summary>
        public ProcessFlowSavedEvent(string processFlowID)
        {
            if (string.IsNullOrEmpty(processFlowID))
            {
                throw new System.ArgumentNullException("processFlowID");
            }

            id = processFlowID;
        }

        private readonly string id = string.Empty;
    }
}

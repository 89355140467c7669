/*
 * An AbstractEvent holding a node ID together with its old and new labels, all fixed at
 * construction and exposed read-only.
 */
using System;
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Events
{
    public class NodeLabelChangedEvent : AbstractEvent
    {
        public string NodeID
        {
            get { return nodeID; }
        }

        public string OldLabel
        {
            get { return oldLabel;  }
        }

        public string NewLabel
        {
            get { return newLabel; }
        }

        /// <summary>
        /// A null node ID is rejected with ArgumentNullException, but either label may be null;
        /// both are stored as given, replacing the empty-string defaults.
        /// </summary>
        public NodeLabelChangedEvent(string newNodeID, string old, string label)
        {
            if (newNodeID == null)
            {
                throw new System.ArgumentNullException("newNodeID");
            }

            nodeID = newNodeID;
            oldLabel = old;
            newLabel = label;
        }

        private string nodeID = string.Empty;

        private string oldLabel = string.Empty;
        private string newLabel = string.Empty;
    }
}

/*
 * An AbstractEvent that names what to export in one of two forms: a single flow ID with an
 * optional flow type, or a list of FlowInfo pairs. Each constructor fills only its own fields. The
 * rest keep their defaults: a null ID, the enum's default value and a null list.
 */
using System.Collections.Generic;
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace  Elvizo.IXNEDEX.Common.Applications.Editing.Events
{
    public class ExportEvent : AbstractEvent
    {
        private string flowId;
        private FlowTypes.Flow flowType;
        private List<FlowInfo> flowInfos;

        public ExportEvent()
            : base()
        {
            flowId = null;
        }

        public ExportEvent(string id)
            : base()
        {
            flowId = id;
        }

        public ExportEvent(string id, FlowTypes.Flow type)
            : base()
        {
            flowId = id;
            flowType = type;
        }

        /// <summary>
        /// Only flowInfos is set here; FlowId stays null and FlowType keeps the enum's default
        /// value.
        /// </summary>
        public ExportEvent(List<FlowInfo> exportflowInfos)
            : base()
        {
            this.flowInfos = exportflowInfos;
        }

        public virtual string FlowId
        {
            get { return flowId; }
        }

        public FlowTypes.Flow FlowType
        {
            get { return flowType; }
        }

        /// <summary>
        /// Returns the same list reference passed to the constructor, not a copy.
        /// </summary>
        public List<FlowInfo> FlowInfos
        {
            get { return flowInfos; }
        }
        
    }
    
    /// <summary>
    /// Mutable pair of flow ID and flow type, one entry of the list form of ExportEvent.
    /// </summary>
    public class FlowInfo
    {
        public string FlowId { get; set; }
        public FlowTypes.Flow FlowType { get; set; } 
    }
}

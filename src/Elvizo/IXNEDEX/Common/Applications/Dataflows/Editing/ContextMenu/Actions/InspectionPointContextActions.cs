/*
 * Turns the delete choice on an inspection point's context menu into a RemoveInspectionPointEvent
 * sent through the event mediator. The constructor rejects a null point, so the stored point is
 * always set. The mediator is assigned afterwards through EventMediator, and until then the delete
 * action only logs.
 */
using System;

using log4net;

using Elvizo.IXNEDEX.Common.Applications.Dataflows.Events;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.InspectionPoint;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Properties;
using Elvizo.IXNEDEX.Dataflows.Events;

using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ApplicationShell;
using Elvizo.ESDCommonUI;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.ContextMenu.Actions
{
    /// <summary>
    /// Class to handle the actions performed by the items in the context menu that is displayed when the user 
    /// right clicks on the node.
    /// </summary>
    public class InspectionPointContextActions
    {
        /// <summary>
        /// One logger is shared by all instances; it records a debug trace for each delete request.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(InspectionPointContextActions));

        #region Private Members

        private IEventMediator eventMediator = null;
        private InspectionPoint point = null;

        #endregion

        /// <summary>
        /// Get/Set event mediator.
        /// </summary>
        public IEventMediator EventMediator
        {
            get { return this.eventMediator; }
            set { this.eventMediator = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public InspectionPointContextActions(Dataflows.Inspection.InspectionPoint.InspectionPoint inspectionPoint)
        {
            if (inspectionPoint == null)
            {
                throw new System.ArgumentNullException(Resources.InspectionPointNullException);
            }
            // This is kept for the object's lifetime and passed unchanged in the remove event.
            this.point = inspectionPoint;
        }

        public void OnDeleteInspectionPoint()
        {
            InspectionPointContextActions.log.Debug("OnDeleteInspectionPoint");
            if (eventMediator != null)
            {
                // The handler of this event does the actual removal; nothing is changed here.
                eventMediator.FireEvent(new RemoveInspectionPointEvent(this.point));
            }
        }
    }
}

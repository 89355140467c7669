using System;

using log4net;

using Elvizo.IXNEDEX.Common.Applications.Dataflows.Events;
using Elvizo.IXNEDEX.Dataflows.Events;
using Elvizo.IXNEDEX.Dataflows.Reports;

using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ApplicationShell;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Properties;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.ContextMenu.Actions
{
    /// <summary>
    /// Class to handle the actions performed by the items in the context menu that is displayed when the user 
    /// right clicks on the node.
    /// </summary>
    public class ReportContextActions
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ReportContextActions));

        #region Private Members

        private IEventMediator eventMediator = null;
        private Report node = null;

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
        public ReportContextActions(Report reportNode)
        {
            if (reportNode == null)
            {
                // A null report is refused here, so the remove event never carries null.
                throw new System.ArgumentNullException(Resources.ReportNodeNullException);
            }
            this.node = reportNode;
        }

        public void OnDeleteReport()
        {
            ReportContextActions.log.Debug("OnDeleteReport");
            if (eventMediator != null)
            {
                // With no mediator, the delete does nothing and gives no error.
                eventMediator.FireEvent(new ReportNodeRemovedEvent(this.node));
            }
        }

        /// <summary>
        /// Event when Node Options is selected
        /// </summary>
        public void OnNodeOptions()
        {
            ReportContextActions.log.Debug("OnNodeOptions");
            // Needs no mediator.
            node.ShowView();
        }
    }
}

/*
 * Wraps one dataflow channel and turns context menu choices on it into events sent through an
 * event mediator. Editing is the exception: it opens the channel's own view directly. The
 * constructor accepts only a non-null value that is a Dataflows.Channel. EventMediator and Context
 * are set by the caller after construction. The delete and inspection-point actions send nothing
 * while the mediator is null.
 */
using System;

using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Events;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Properties;
using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Dataflows.Events;
using Elvizo.IXNEDEX.Dataflows.Stages;

using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ApplicationShell;
using Elvizo.ESDCommonUI;


namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.ContextMenu.Actions
{
    /// <summary>
    /// Class to handle the actions performed by the items in the context menu that is displayed when the user 
    /// right clicks on the Channel.
    /// </summary>
    public class ChannelContextActions
    {
        #region Private Members

        private IEventMediator eventMediator = null;
        private Elvizo.IXNEDEX.Dataflows.Channel channel = null;
        private object context;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public ChannelContextActions(IDataflowChannel dataflowChannel)
        {
            if(dataflowChannel == null)
            {
                throw new System.ArgumentNullException(Resources.ObjNullException);
            }
            // The as-cast yields null for any other IDataflowChannel implementation, and the next
            // check rejects that with ArgumentException, so channel is never null once
            // constructed.
            this.channel = dataflowChannel as Elvizo.IXNEDEX.Dataflows.Channel;
            if (this.channel == null)
            {
                throw new System.ArgumentException(Resources.MustBeChannelType, Resources.DataflowChannel);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Get/Set event mediator.
        /// </summary>
        public IEventMediator EventMediator
        {
            get { return this.eventMediator; }
            set { this.eventMediator = value; }
        }

        /// <summary>
        /// Get/Set the context for dynamic load support.
        /// </summary>
        public object Context
        {
            get { return this.context; }
            set { this.context = value; }
        }

        #endregion

        #region ChannelContextActions methods

        /// <summary>
        /// Sends the channel itself in the remove event; removing it is left to whoever handles the
        /// event.
        /// </summary>
        public void OnDeleteChannel()
        {
            if (eventMediator != null)
            {
                eventMediator.FireEvent(new RemoveChannelEvent(this.channel));
            }
        }

        public void OnEditChannel()
        {
            // Has no mediator check and works even when EventMediator was never set.
            this.channel.ShowView();
        }

        public void OnAddInspectionPoint()
        {
            if (eventMediator != null)
            {
                eventMediator.FireEvent(new InspectionPointAddEvent(channel));
            }
        }

        public void OnDeleteInspectionPoint()
        {
            if (eventMediator != null)
            {
                // Context must hold the inspection point to remove. A null Context passes the cast
                // as null, and any other type throws InvalidCastException.
                eventMediator.FireEvent(new RemoveInspectionPointEvent((Dataflows.Inspection.InspectionPoint.InspectionPoint)this.Context));
            }
        }

        #endregion
    }
}

/*
 * Cancellable event naming the source and target ports of a link. A null for either port raises
 * ArgumentNullException. Unlike the diagram events, it carries no canvas ID.
 */
using System;
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class CreateLinkEvent : AbstractCancellableEvent
	{
        /// <summary>
        /// Protected fields let subclasses read or replace the ports; the public properties are
        /// read-only.
        /// </summary>
        protected ICanvasPort fromPort;
        protected ICanvasPort toPort;

        public ICanvasPort FromPort
        {
            get
            {
                return this.fromPort;
            }
        }

        public ICanvasPort ToPort
        {
            get
            {
                return this.toPort;
            }
        }

        public CreateLinkEvent(ICanvasPort from, ICanvasPort to) : base()
        {
            if (from == null)
            {
                throw new ArgumentNullException("from");
            }
            if (to == null)
            {
                throw new ArgumentNullException("to");
            }

            this.fromPort = from;
            this.toPort = to;
        }
	}
}

/*
 * Wraps a G1Node in an event derived from AbstractCancellableEvent; the constructor throws
 * ArgumentNullException on null, so the read-only Node property never returns null.
 */
using System;

using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;

namespace Elvizo.IXNEDEX.Applications.Trees.Events
{
	public class NodeSelectingEvent : AbstractCancellableEvent
	{
		private G1Node node;

		public G1Node Node
		{
			get { return node; }
		}

		public NodeSelectingEvent(G1Node node)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}

			this.node = node;
		}
	}
}

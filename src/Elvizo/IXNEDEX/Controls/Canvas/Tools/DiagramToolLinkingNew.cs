using System;
using Northwoods.Go;
using System.Windows.Forms;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using c = Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Controls.Canvas.Tools
{
	/// <summary>
	/// Description of DiagramToolLinkingNew.
	/// </summary>
	public class DiagramToolLinkingNew : GoToolLinkingNew, IEventSubscriber
	{
		private IEventMediator eventMediator = null;
		private readonly DiagramView diagramView = null;
		/// <summary>
  /// Gets or sets event that will fire when scenario changes such as activate
  /// are required.
  /// </summary>
		public IEventMediator EventMediator {
			get
			{
				return eventMediator;
			}
			set
			{
				eventMediator = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DiagramToolLinkingNew"/> class.
		/// </summary>
		/// <param name="view">View.</param>
		public DiagramToolLinkingNew(DiagramView view) : base(view)
		{
			diagramView = view;
		}

		/// <summary>
		/// Does the no relink.
		/// </summary>
		/// <param name="oldlink">Oldlink.</param>
		/// <param name="fromPort">From port.</param>
		/// <param name="toPort">To port.</param>
		public override void DoNoRelink(IGoLink oldlink, IGoPort fromPort, IGoPort toPort)
		{
			base.DoNoRelink(oldlink, fromPort, toPort);
			if (oldlink is Objects.ICanvasLink) {
				if (eventMediator != null) {
					eventMediator.FireEvent(new ObjectDeletedEvent(diagramView.ID, oldlink as Objects.ICanvasObject));
				}
			}
		}

		/// <summary>
		/// Determines whether the specified fromPort toPort is valid link.
		/// </summary>
		/// <param name="fromPort">From port.</param>
		/// <param name="toPort">To port.</param>
		/// <returns><c>true</c> if the specified fromPort toPort is valid link;
		/// otherwise, <c>false</c>.</returns>
		public override bool IsValidLink(IGoPort fromPort, IGoPort toPort)
		{
			// A link is accepted only when the GoDiagram checks, the port-direction rule and the
			// sub-diagram nesting rule all pass; the chain stops at the first failure.
			return base.IsValidLink(fromPort, toPort) && IsValidNodeLink(fromPort, toPort) && ValidSubGraphLink(fromPort, toPort);
		}

		/// <summary>
		/// Determines if the from and to ports are valid for linking.
		/// Valid parameters are if one is an input port and the other is an output port.
		/// </summary>
		/// <returns><c>true</c> if is valid node link the specified fromPort toPort; otherwise, <c>false</c>.</returns>
		/// <param name="fromPort">From port.</param>
		/// <param name="toPort">To port.</param>
		public static bool IsValidNodeLink(IGoPort fromPort, IGoPort toPort)
		{
			// Ports that are not CanvasPorts are never rejected by this method; the other checks
			// decide for them.
			bool validLink = true;

			c.CanvasPort fPort = fromPort as c.CanvasPort;
			c.CanvasPort tPort = toPort as c.CanvasPort;
			//if they are valid CanvasPorts, verify that one is input and the other is output
			if (fPort != null && tPort != null) {
				// Two inputs or two outputs can never be joined, so an input-to-input drop is
				// rejected here.
				if (fPort.IsInputPort == tPort.IsInputPort) {
					validLink = false;
				}
				else if (fPort.Report != tPort.Report) {
					validLink = false;
				}
				else {
					//Prevent link back to itself
					Objects.ICanvasNode fNode = fPort.CanvasNode;
					Objects.ICanvasNode tNode = tPort.CanvasNode;
					// A port that has no canvas node skips the self-link check and stays valid.
					if (fNode != null && tNode != null) {
						if (fNode.ID.Equals(tNode.ID)) {
							validLink = false;
						}
					}
				}
			}

			return validLink;
		}

		/// <summary>
		/// Validates the sub graph link.
		/// A) from child to another child - same grandparent
		/// B) from child of subgraph
		/// C) from child to subgraph exit
		/// </summary>
		/// <returns><c>true</c> if is valid subgraph link the specified fromPort toPort; otherwise, <c>false</c>.</returns>
		/// <param name="fromPort">From port.</param>
		/// <param name="toPort">To port.</param>
		public static bool ValidSubGraphLink(IGoPort fromPort, IGoPort toPort)
		{
			// A port or its GoObject that is null makes the link invalid, unlike IsValidNodeLink,
			// which lets non-canvas ports pass.
			if (fromPort == null
			    || fromPort.GoObject == null
			    || toPort == null
			    || toPort.GoObject == null) {
				return false;
			}

			var subGraphPortFrom = fromPort.GoObject as Objects.CanvasSubGraphPort;
			var subGraphPortTo = toPort.GoObject as Objects.CanvasSubGraphPort;
			// When either end is a sub-diagram port, only the port rule applies and the child rule
			// is never run.
			if (subGraphPortFrom != null || subGraphPortTo != null) {
				return ValidLinkForSubGraphPort(fromPort, toPort, subGraphPortFrom,
				                                subGraphPortTo);
			}

			return ValidLinkForSubGraphChild(fromPort, toPort);
		}

		/// <summary>
		/// if Either from port or toport is subgraph port, then the other side
		/// should be a child of the subgraph.
		/// </summary>
		/// <returns><c>true</c>, if link for subgraph port was valided , <c>false</c> otherwise.</returns>
		/// <param name="fromPort">From port.</param>
		/// <param name="toPort">To port.</param>
		/// <param name="fCanvasSubGraphPort">F canvas sub graph port.</param>
		/// <param name="tCanvasSubGraphPort">T canvas sub graph port.</param>
		public static bool ValidLinkForSubGraphPort(IGoPort fromPort, IGoPort toPort,
		                                            Objects.CanvasSubGraphPort fCanvasSubGraphPort, Objects.CanvasSubGraphPort tCanvasSubGraphPort)
		{
			if (fCanvasSubGraphPort != null) {
				// An input port of a sub-diagram feeds inward, so the target must lie inside that
				// sub-diagram; an output port feeds outward, so the target must lie outside it.
				if (fCanvasSubGraphPort.IsInputPort) {
					//the toport should be a child of the subgraph port
					if (!toPort.GoObject.IsChildOf(fCanvasSubGraphPort.Parent)) {
						return false;
					}
				}
				else {
					//the toport should not be a child of the subgraph port
					if (toPort.GoObject.IsChildOf(fCanvasSubGraphPort.Parent)) {
						return false;
					}
				}
			}

			if (tCanvasSubGraphPort != null) {
				// Reversed for the target end: the source must come from outside an input port and
				// from inside an output port.
				if (tCanvasSubGraphPort.IsInputPort) {
					//the fromport should not be a child of the subgraph port
					if (fromPort.GoObject.IsChildOf(tCanvasSubGraphPort.Parent)) {
						return false;
					}
				}
				else {
					//the fromport should be a child of the subgraph port
					if (!fromPort.GoObject.IsChildOf(tCanvasSubGraphPort.Parent)) {
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Validates the link when no subgraphports are involved.
		/// A) from child to another child - same grandparent
		/// B) from child of subgraph
		/// C) from child to subgraph exit
		/// </summary>
		/// <returns><c>true</c>, if link for subgraph child was valided, <c>false</c> otherwise.</returns>
		/// <param name="fromPort">From port.</param>
		/// <param name="toPort">To port.</param>
		public static bool ValidLinkForSubGraphChild(IGoPort fromPort, IGoPort toPort)
		{
			var fromNode = fromPort.Node;
			var toNode = toPort.Node;

			if (fromNode != null && toNode != null) {
				var fromPart = fromNode as GoObject;
				var toPart = toNode as GoObject;

				// Nodes that are not GoObjects cannot be placed in the hierarchy, so they are let
				// through.
				if (fromPart == null || toPart == null) {
					return true;
				}

				var fromParent = fromPart.Parent;
				var toParent = toPart.Parent;
				// Siblings under the same parent, including two top-level nodes with null parents,
				// may always be linked.
				if (fromParent == toParent) {
					return true;
				}

				// a) fromParent is a Subgraph
				var fromSubGraph = fromParent as Objects.CanvasSubGraph;
				// A node inside a sub-diagram may only reach a node whose parent lies within that
				// same sub-diagram; a top-level target is refused.
				if (fromSubGraph != null) {
					if (toParent == null) {
						return false;
					}
					if (!toParent.IsChildOf(fromSubGraph)) {
						return false;
					}
				}

				// b) toParent is a Subgraph
				var toSubGraph = toParent as Objects.CanvasSubGraph;
				// The same rule applies from the target side, so links may only cross a
				// sub-diagram boundary through its ports.
				if (toSubGraph != null) {
					if (fromParent == null) {
						return false;
					}
					if (!fromParent.IsChildOf(toSubGraph)) {
						return false;
					}
				}
			}
			return true;
		}
	}
}

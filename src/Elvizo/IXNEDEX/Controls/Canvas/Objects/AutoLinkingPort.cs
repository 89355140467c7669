using System;
using System.Drawing;
using Northwoods.Go;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Events;

namespace Elvizo.IXNEDEX.Controls.Canvas.Objects
{
	/// <summary>
	/// The Port that serves as an Auto linker between CanvasNodes. The auto linker
	/// is dynamic, as it creates Input and Output Ports on the node when needed.
	/// </summary>
	public class AutoLinkingPort : GoGeneralNodePort, ICanvasPort, ICanvasObject
	{
		#region Private Member Data

		private bool isLeftPort = false;
		private IEventMediator eventMediator = null;
		private string id = string.Empty;

		#endregion

		#region Public Member Data

		/// <summary>
  	/// Gets whether this port is the Left Port on the Node, or not.
  	/// </summary>
		public bool IsLeftPort {
			get {
				return isLeftPort;
			}
		}

		/// <summary>
  /// Gets or sets event that will fire when scenario changes such as activate
  /// are required.
  /// </summary>
		public IEventMediator EventMediator {
			get {
				return eventMediator;
			}
			set {
				eventMediator = value;
			}
		}
		#endregion

		/// <summary>
  /// Initializes a new instance of the <see cref="Elvizo.IXNEDEX.Controls.Canvas.Objects.AutoLinkingPort"/> class.
  /// </summary>
		/// <param name="leftPort">If set to <c>true</c> if the Autolink should be
		/// an Input Port (on the left side of the node), if set to <paramref name="leftPort"/>
		/// <c>false</c> the autolink is an Output port on the right side of the node.</param>
		public AutoLinkingPort(bool leftPort)
		{
			// Each auto linking port gets its own GUID as its ID, so IDs never repeat between
			// instances.
			id = Guid.NewGuid().ToString();
			isLeftPort = leftPort;
			//fake out the paths btwn this port and it's connected CanvasNode
			FromSpot = GoObject.MiddleRight;
			ToSpot = GoObject.MiddleLeft;
			Size = new SizeF(8f, 8f);
			Brush = Brushes.Gray;
			Visible = true;
		}

		// everything on the canvas can fire events; perform the most common tests
		void FireEvent(IApplicationEvent applicationEvent)
		{
			if (eventMediator != null) {
				eventMediator.FireEvent(applicationEvent);
			}
		}

		/// <summary>
  /// Gets the associated DiagramDocument
  /// </summary>
  /// <value>The parent.</value>
		DiagramDocument DiagramDocument {
			get {
				DiagramDocument parent = null;
				// Null when the port is not in a DiagramDocument; the created-port events below
				// then dereference that null.
				if (GoObject.Document != null && GoObject.Document is DiagramDocument) {
					parent = GoObject.Document as DiagramDocument;
				}
				return parent;
			}
		}

		#region GoGeneralNodePort Override

		/// <summary>
  	/// Method that determines if this port can be from port
  	/// </summary>
  	/// <returns><c>true</c> if this port can link to another port, else <c>false</c>.</returns>
		public override bool CanLinkTo()
		{
			bool canLinkTo = false;
			// Only the left port can act as a target, and only when the node's descriptor allows
			// dynamic input ports.
			if (isLeftPort) {
				CanvasNode canvasNode = Parent as CanvasNode;
				if (canvasNode != null) {
					canLinkTo = canvasNode.CanvasNodeDescriptor.AllowDynamicInputPorts;
				}
			}
			return canLinkTo;
		}

		/// <summary>
  /// Determines whether this instance can link from the specified port.
  /// </summary>
  /// <returns><c>true</c> if this instance can link from the specified port;
  /// otherwise, <c>false</c>.</returns>
		public override bool CanLinkFrom()
		{
			bool canLinkFrom = false;
			// Only the right port can act as a source, and only when dynamic output ports are
			// allowed.
			if (!isLeftPort) {
				CanvasNode canvasNode = Parent as CanvasNode;
				if (canvasNode != null) {
					canLinkFrom = canvasNode.CanvasNodeDescriptor.AllowDynamicOutputPorts;
				}
			}
			return canLinkFrom;
		}

		/// <summary>
  /// Adds the source link.
  /// </summary>
  /// <param name="link">Link.</param>
		public override void AddSourceLink(IGoLink link)
		{
			// automatically replace the AutoLinkingPort with a real port
			CanvasNode canvasNode = Parent as CanvasNode;
			if (canvasNode != null) {
				// A link dropped on the auto port is moved onto a newly made left input port, so
				// the auto port itself never keeps links.
				CanvasPort port = canvasNode.MakePort(true) as CanvasPort;
				canvasNode.AddLeftPort(port);
				link.ToPort = port;
				FireEvent(new PortCreatedEvent(DiagramDocument.ID, port));
			}
		}

		/// <summary>
  /// Adds the destination link.
  /// </summary>
  /// <param name="link">Link.</param>
		public override void AddDestinationLink(IGoLink link)
		{
			// automatically replace the AutoLinkingPort with a real port
			CanvasNode canvasNode = Parent as CanvasNode;
			if (canvasNode != null) {
				// Same as for incoming links, but a right output port is made and the link's
				// source is moved to it.
				CanvasPort port = canvasNode.MakePort(false) as CanvasPort;
				canvasNode.AddRightPort(port);
				link.FromPort = port;
				FireEvent(new PortCreatedEvent(DiagramDocument.ID, port));
			}
		}
		#endregion

		#region ICanvasPort Members

		/// <summary>
		/// Gets the node this port belongs to.
		/// </summary>
		public ICanvasNode CanvasNode {
			get {
				return Node as ICanvasNode;
			}
		}

		/// <summary>
		/// Gets the links of this port; an auto linking port holds none.
		/// </summary>
		public ICanvasLink[] CanvasLinks {
			get {
				// Always empty, since any link attached here is at once moved to a real port.
				return new ICanvasLink[0];
			}
		}

		/// <summary>
		/// Gets whether this port acts as an input port.
		/// </summary>
		public bool IsInputPort {
			get {
				return IsLeftPort;
			}
		}

		/// <summary>
		/// Gets whether this port acts as an output port.
		/// </summary>
		public bool IsOutputPort {
			get {
				return !IsLeftPort;
			}
		}

		/// <summary>
		/// Gets the identifier of this port.
		/// </summary>
		public string ID {
			get {
				return id;
			}
		}

		SizeF ICanvasObject.Size {
			get {
				return base.Size;
			}
		}
		#endregion
	}
}

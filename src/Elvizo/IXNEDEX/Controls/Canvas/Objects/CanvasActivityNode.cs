using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Objects.Descriptors;
using Northwoods.Go;
using log4net;
using System;
using System.Drawing;

namespace Elvizo.IXNEDEX.Controls.Canvas.Objects
{
	/// <summary>
	/// Description of CanvasActivityNode.
	/// </summary>
	public class CanvasActivityNode : CanvasNode
	{
		private bool all;
		private bool splitAll;

		/// <summary>
  	/// Gets/sets if activity node is an all node ie does it contain the bead
  	/// all.
  	/// </summary>
		public bool All {
			get { return all; }
			set {
				all = value;
				// The setter restyles the existing ports, so changing All updates the canvas at
				// once.
				SetInputPortAppearance();
			}
		}
		/// <summary>
		/// Gets/sets if activity node is an all node ie does it contain the bead
		/// all.
		/// </summary>
		public bool SplitAll {
			get { return splitAll; }
			set {
				splitAll = value;
				// SplitAll controls only the output side, the way All controls the input side.
				SetOutputPortAppearance();
			}
		}

		/// <summary>
  /// Used to set the Port Appearance for all Ports on the node.
  /// </summary>
		protected override void ArrangePorts(bool isInputPorts)
		{
			base.ArrangePorts(isInputPorts);

			if (isInputPorts) {
				// After the base layout, the port styling is applied again, since arranging may
				// bring in ports that do not yet carry the all or any style.
				SetInputPortAppearance();
			}
			else {
				SetOutputPortAppearance();
			}
		}

		#region Construction Code
		/// <summary>
  /// CanvasActivityNode constructor.
  /// </summary>
  /// <param name="canvasNodeDescriptor">Descriptor of the activity node.</param>
		internal CanvasActivityNode(CanvasActivityDescriptor canvasNodeDescriptor)
		{
			//validate the incoming object
			if (canvasNodeDescriptor == null) {
				// A null descriptor would leave the node without its All and SplitAll settings, so
				// construction fails early.
				throw new ArgumentNullException("canvasNodeDescriptor");
			}

			//hold onto the incoming object
			descriptor = canvasNodeDescriptor;

			//set local info from item descriptor
			this.splitAll = canvasNodeDescriptor.SplitAll;
			// The fields are set directly, not through the properties, because ports do not exist
			// yet before Init.
			this.all = canvasNodeDescriptor.All;

			//init, using the saved information
			Init();
		}

		/// <summary>
  /// Create a port on one of the sides of the node.
  /// </summary>
  /// <param name="input"><c>true</c> to create an input port,
  /// <c>false</c> to create an output port.</param>
  /// <returns>The new port .</returns>
		protected override GoGeneralNodePort CreatePort(bool input)
		{
			if(log.IsDebugEnabled)
			{
            	log.DebugFormat("CreatePort called. Input {0}", input);
			}
			CanvasPort retVal = new CanvasPort();
			retVal.LeftSide = input;
			// Input ports can only be link targets and output ports only link sources.
			retVal.IsValidFrom = !input;
			retVal.IsValidTo = input;

			SetPortAppearance(retVal, input);
			retVal.EventMediator = EventMediator;
			return retVal;
		}
		#endregion

		#region Helper Methods

		/// <summary>
  /// Used to set the Appearance of all input ports on the node
  /// </summary>
		void SetInputPortAppearance()
		{
			bool input = true;
			log.Debug("Updating input ports");
			SetPortsAppearance(input);
			SetPortAppearance(LeftAutoLinkingPort, input);
		}
		/// <summary>
  /// Used to set the Apperance of all output ports on the node
  /// </summary>
		void SetOutputPortAppearance()
		{
			bool input = false;
			log.Debug("Updating output ports");
			SetPortsAppearance(input);
			SetPortAppearance(RightAutoLinkingPort, input);
		}

		/// <summary>
  /// Sets the port appearance.
  /// </summary>
  /// <param name="isInputPorts">If set to <c>true</c> is input ports.</param>
		void SetPortsAppearance(bool isInputPorts)
		{
			foreach (object portItem in GetPortList(isInputPorts)) {
				GoGeneralNodePort port = portItem as GoGeneralNodePort;
				SetPortAppearance(port, isInputPorts);
			}
		}

		/// <summary>
  /// Sets the port appearance.
  /// </summary>
  /// <param name="port">Port.</param>
  /// <param name="input">If set to <c>true</c> input.</param>
		void SetPortAppearance(GoGeneralNodePort port, bool input)
		{
			if (port != null) {
				//set the all or any appearance
				GoPortStyle style;
				Brush brush;
				if (input) {
					// A rectangle marks an all join and a triangle an any join; the auto linking
					// ports are drawn grey so they stand apart from the black real ports.
					style = All ? GoPortStyle.Rectangle : GoPortStyle.Triangle;
					brush = port == LeftAutoLinkingPort ? Brushes.Gray : Brushes.Black;
				}
				else {
					style = SplitAll ? GoPortStyle.Rectangle : GoPortStyle.Triangle;
					brush = port == RightAutoLinkingPort ? Brushes.Gray : Brushes.Black;
				}
				log.DebugFormat("Set port {0} to style {1}", port, style);
				port.Style = style;
				port.Brush = brush;
				port.Pen = Pens.Black;
			}
		}
		#endregion

		static readonly ILog log = LogManager.GetLogger(typeof(CanvasActivityNode));
	}
}

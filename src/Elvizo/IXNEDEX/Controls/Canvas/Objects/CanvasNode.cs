/*
 * Puts a module, described by a CanvasNodeDescriptor, on the diagram canvas as a Northwoods.Go
 * general node. Input ports sit on the left and output ports on the right, and an optional
 * auto-linking port on each side is laid out after the regular ones. Construction runs Init, which
 * gives the node a GUID, sets its flags, watches its selection object, subscribes to rename events
 * and then builds ports from the descriptor's specifications. Selection, moves, resizes and
 * renames become application events sent through an EventHelper, whose mediator is also passed to
 * the bottom label and the ports. After the base layout, LayoutChildren stacks the visible ports
 * beside the icon, and Dispose detaches the mediator again.
 */
#region Using Statements

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Objects.Descriptors;
using Elvizo.IXNEDEX.Managers.Painters;
using Northwoods.Go;
using log4net;

#endregion

namespace Elvizo.IXNEDEX.Controls.Canvas.Objects
{
    /// <summary>
    /// Models a node in the diagramming infrastructure that represents a module in ESP
    /// </summary>
    public class CanvasNode : GoGeneralNode, ICanvasNode, ICanvasObject, IThemeable, IDisposable
    {
        #region Private Member Variables

        private static readonly ILog log = LogManager.GetLogger(typeof (CanvasNode));
        /// <summary>
        /// Created by InitializeEventSubscriptions during Init and holds the mediator behind the
        /// EventMediator property. Dispose sets it to null, so EventMediator must not be read or
        /// written after Dispose.
        /// </summary>
        private EventHelper eventHelper;
        /// <summary>
        /// Each canvasNode will have a descriptor that describes its general attributes.
        /// </summary>
        protected CanvasNodeDescriptor descriptor;
        /// <summary>
        /// Each CanvasNode can have a port that auto links
        /// </summary>
        private AutoLinkingPort leftAutoLinkingPort;
        /// <summary>
        /// Each auto-linking field stays null unless the descriptor allows dynamic ports on that
        /// side. Only SetAutoLinkingPort, Remove and CopyChildren change them. They are added as
        /// plain children, not through the left or right port collections, which is why GetPortList
        /// appends them on its own.
        /// </summary>
        private AutoLinkingPort rightAutoLinkingPort;

        /// <summary>
        /// Supplies the image that SetImage turns into the node icon, so it must be set before
        /// SetImage is called.
        /// </summary>
        private IPainter painter;

        #endregion

        #region Properties

        /// <summary>
        /// Sets the event mediator which allows all objects using the same instance to communicate.
        /// </summary>
        /// <value></value>
        public IEventMediator EventMediator
        {
            get { return eventHelper.EventMediator; }
            // Setting the mediator also pushes it to the bottom label and the ports. Ports made
            // later by CreatePort copy whatever mediator is current when they are created.
            set
            {
                eventHelper.EventMediator = value;
                UpdateTextEventMediator();
                UpdatePortsEventMediator();
            }
        }

        /// <summary>
        /// Gets the descriptor.
        /// </summary>
        /// <value>The descriptor.</value>
        public CanvasNodeDescriptor CanvasNodeDescriptor
        {
            get { return descriptor; }
        }

        /// <summary>
        /// Gets/Sets the link port that is displayed on the left side of the node
        /// </summary>
        public AutoLinkingPort LeftAutoLinkingPort
        {
            get { return leftAutoLinkingPort; }
            // Assigning a different port removes the old child and inserts the new one, as done in
            // SetAutoLinkingPort.
            set { SetAutoLinkingPort(ref leftAutoLinkingPort, value); }
        }

        /// <summary>
        /// Gets/Sets the link port that is displayed on the right side of the node
        /// </summary>
        public AutoLinkingPort RightAutoLinkingPort
        {
            get { return rightAutoLinkingPort; }
            set { SetAutoLinkingPort(ref rightAutoLinkingPort, value); }
        }

        public IPainter Painter
        {
            get { return painter; }
            set { painter = value; }
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string ID
        {
            // Holds the GUID string assigned in Init; it is empty only before Init runs.
            get { return id; }
        }

        /// <summary>
        /// The node's label Namely the ESD ModuleTypeName
        /// </summary>
        /// <value></value>
        public override string Text
        {
            // The text lives in the bottom label, which must exist when this is read or set.
            // Setting it also copies the value into the tooltip.
            get { return BottomLabel.Text; }
            set
            {
                BottomLabel.Text = value;
                ToolTipText = value;
            }
        }

        /// <summary>
        /// Returns the owning document only when it is a DiagramDocument and null otherwise. The
        /// event-raising overrides check for null because their events need the document ID.
        /// </summary>
        private DiagramDocument DiagramDocument
        {
            get
            {
                DiagramDocument document = null;

                if (GoObject.Document != null && GoObject.Document is DiagramDocument)
                {
                    document = GoObject.Document as DiagramDocument;
                }

                return document;
            }
        }

        #endregion

        private string id = string.Empty;

        /// <summary>
        /// Builds a placeholder node from a dummy descriptor. After Init, it replaces the bottom
        /// label made from the descriptor name with one holding the resource text.
        /// </summary>
        internal CanvasNode()
        {
            descriptor = CanvasNodeDescriptor.CreateDummyDescriptor();
            Init();
            BottomLabel = CreateLabel(false, Properties.Resources.CanvasNodeText);
        }

        /// <summary>
        /// A null descriptor is rejected because Init reads it at once to build the ports.
        /// </summary>
        internal CanvasNode(CanvasNodeDescriptor canvasNodeDescriptor)
        {
            if (canvasNodeDescriptor == null)
            {
                throw new ArgumentNullException("canvasNodeDescriptor");
            }

            descriptor = canvasNodeDescriptor;
            Init();
        }

        #region Public Methods

        #region Initialize

        /// <summary>
        /// Initializes the node's identifier, behaviour, ports and event subscriptions.
        /// </summary>
        protected void Init()
        {
            // Each Init call assigns a new GUID, so the ID changes if Init runs again.
            id = Guid.NewGuid().ToString();

            // The node can be moved in the view but cannot be reshaped, resized or copied.
            Reshapable = false;
            Resizable = false;
            Movable = true;
            Copyable = false;

            // Observing the selection object is what lets OnObservedChanged see size changes and
            // raise ObjectResizedEvent.
            SelectionObject.AddObserver(this);
            // This must run before InitializeStructure. CreatePort reads EventMediator, which goes
            // through eventHelper, and would fail if the helper did not exist yet.
            InitializeEventSubscriptions();

            InitializeStructure();

            // Auto-linking ports are added after the regular ports are rebuilt, as extra children
            // that the descriptor's port counts do not include.
            InitializeAutoLinkingPorts();
        }

        /// <summary>
        /// Clears all existing left and right ports, then lets the base Initialize build the
        /// requested numbers of ports with the descriptor name as bottom label, and finally copies
        /// each specification onto its port. A null specification array counts as zero ports. For
        /// example, three input specifications and a null output array give three left ports and no
        /// right ports.
        /// </summary>
        private void InitializeStructure()
        {
            RemoveAllPorts();

            var numInputPorts = 0;
            if (descriptor.InputPortSpecifications != null)
                numInputPorts = descriptor.InputPortSpecifications.Length;

            var numOutputPorts = 0;
            if (descriptor.OutputPortSpecifications != null)
                numOutputPorts = descriptor.OutputPortSpecifications.Length;

            Initialize(null, null, null, descriptor.Name, numInputPorts, numOutputPorts);

            InitializeInputPorts(numInputPorts);
            InitializeOutputPorts(numOutputPorts);
        }

        /// <summary>
        /// Copies the label and the Optional, Failure and Report flags from the i-th input
        /// specification to the i-th left port. A null specification, or a port that is not a
        /// CanvasPort, is left as CreatePort made it. Optional wins over Report for looks: an
        /// optional port turns white, a required report port becomes a light gray rectangle, and
        /// any other port keeps the black brush.
        /// </summary>
        private void InitializeInputPorts(int numInputPorts)
        {
            if (descriptor.InputPortSpecifications != null)
            {
                for (var i = 0; i < numInputPorts; i++)
                {
                    var inputPort = descriptor.InputPortSpecifications[i];
                    var appPort = GetLeftPort(i) as CanvasPort;

                    if (appPort != null && inputPort != null)
                    {
                        appPort.Name = inputPort.Label;
                        appPort.Optional = inputPort.Optional;
                        appPort.Failure = inputPort.Failure;
                        appPort.Report = inputPort.Report;

                        if (appPort.Optional)
                            appPort.Brush = Brushes.White;
                        else if (appPort.Report)
                        {
                            appPort.Brush = Brushes.LightGray;
                            appPort.Style = GoPortStyle.Rectangle;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors InitializeInputPorts for right ports and output specifications, with the same
        /// precedence: Optional gives white, otherwise Report gives a light gray rectangle.
        /// </summary>
        private void InitializeOutputPorts(int numOutputPorts)
        {
            if (descriptor.OutputPortSpecifications != null)
            {
                for (var i = 0; i < numOutputPorts; i++)
                {
                    var outPort = descriptor.OutputPortSpecifications[i];
                    var appPort = GetRightPort(i) as CanvasPort;

                    if (appPort != null && outPort != null)
                    {
                        appPort.Name = outPort.Label;
                        appPort.Optional = outPort.Optional;
                        appPort.Failure = outPort.Failure;
                        appPort.Report = outPort.Report;

                        if (appPort.Optional)
                            appPort.Brush = Brushes.White;
                        else if (appPort.Report)
                        {
                            appPort.Brush = Brushes.LightGray;
                            appPort.Style = GoPortStyle.Rectangle;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Going through the properties places each new port by way of SetAutoLinkingPort, on only
        /// the sides the descriptor allows.
        /// </summary>
        private void InitializeAutoLinkingPorts()
        {
            if (descriptor.AllowDynamicInputPorts)
                LeftAutoLinkingPort = CreateAutoLinkingPort(true);

            if (descriptor.AllowDynamicOutputPorts)
                RightAutoLinkingPort = CreateAutoLinkingPort(false);
        }

        /// <summary>
        /// Always removes index 0, because each removal shifts the remaining ports down; the loops
        /// end when both counts reach zero.
        /// </summary>
        private void RemoveAllPorts()
        {
            while (LeftPortsCount > 0)
            {
                RemoveLeftPort(0);
            }

            while (RightPortsCount > 0)
            {
                RemoveRightPort(0);
            }
        }

        /// <summary>
        /// Does nothing when the same port is assigned again. Otherwise the old port is removed as
        /// a child first, and the overridden Remove also nulls the matching field. The field then
        /// takes the new value, which is inserted before the icon when there is one and appended
        /// otherwise.
        /// </summary>
        private void SetAutoLinkingPort(ref AutoLinkingPort port, AutoLinkingPort value)
        {
            log.Debug("Setting auto linking port");
            // make sure it's a different port
            var oldport = port;

            if (oldport != value)
            {
                if (oldport != null)
                {
                    // remove the old one
                    Remove(port);
                }

                // set the new one
                port = value;
                if (value != null)
                {
                    if (Icon != null)
                        InsertBefore(Icon, value);
                    else
                        Add(value);
                }
            }
        }

        private AutoLinkingPort CreateAutoLinkingPort(bool isLeftPort)
        {
            return new AutoLinkingPort(isLeftPort);
        }

        private void InitializeEventSubscriptions()
        {
            // The only subscription is to RenameObjectEvent, routed to OnRenameObjectEvent.
            IEventSubscription[] subscriptions = {
                                              new EventSubscription(typeof(RenameObjectEvent),
                                                                    OnRenameObjectEvent)
                                          };

            eventHelper = new EventHelper(subscriptions);
        }

        /// <summary>
        /// Acts only when the event names this instance. It applies the new name first, then fires
        /// ObjectRenamedEvent so a listener can set Cancel. If cancelled, the old text is put back;
        /// otherwise NodeRenamedEvent goes out with both names. For example, renaming A to B with
        /// Cancel set leaves A, and no NodeRenamedEvent is sent.
        /// </summary>
        private void OnRenameObjectEvent(IApplicationEvent applicationEvent)
        {
            var renameObjectEvent = applicationEvent as RenameObjectEvent;

            log.Debug("RenameObjectEvent received");

            if (renameObjectEvent != null && renameObjectEvent.CanvasObject == this)
            {
                var oldName = Text;

                Text = renameObjectEvent.NewName;

                var objectRenamedEvent = new ObjectRenamedEvent(DiagramDocument.ID, this, oldName, Text);
                eventHelper.FireEvent(objectRenamedEvent);

                if (objectRenamedEvent.Cancel)
                {
                    Text = oldName;
                }
                else
                {
                    var nodeRenamedEvent = new NodeRenamedEvent { NewName = Text, OldName = oldName };
                    eventHelper.FireEvent(nodeRenamedEvent);
                }
            }
        }

        public void ApplyTheme()
        {
            var theme = Theme.GetTheme();

            // Shadowing is on for any ShadowStyle value other than the text None.
            Shadowed = theme.ControlProperty("Diagram", "ShadowStyle").ToString() != "None";
        }

        /// <summary>
        /// Used by the selection, move and resize overrides. It logs a warning rather than throwing
        /// once Dispose has cleared the helper.
        /// </summary>
        private void FireEvent(IApplicationEvent applicationEvent)
        {
            if (eventHelper != null)
                eventHelper.FireEvent(applicationEvent);
            else
                log.Warn("No event mediator set");
        }

        #endregion

        /// <summary>
        /// Copies the children.
        /// </summary>
        /// <param name="newgroup">The newgroup.</param>
        /// <param name="env">The env.</param>
        protected override void CopyChildren(GoGroup newgroup, GoCopyDictionary env)
        {
            // After the base copies the children, the copy's auto-linking fields are pointed at
            // the copied ports found in the copy dictionary, not at this node's ports.
            base.CopyChildren(newgroup, env);

            var newNode = newgroup as CanvasNode;

            if (newNode != null)
            {
                newNode.leftAutoLinkingPort = env[leftAutoLinkingPort] as AutoLinkingPort;
                newNode.rightAutoLinkingPort = env[rightAutoLinkingPort] as AutoLinkingPort;
            }
        }

        /// <summary>
        /// Removes the specified object from the collection and resets the layout.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns>
        /// 	<c>true</c> if successful; otherwise, <c>false</c>.
        /// </returns>
        public override bool Remove(GoObject obj)
        {
            // The base removal runs first; then whichever auto-linking field held the object is
            // cleared, so the fields follow any removal of those ports.
            var retVal = base.Remove(obj);

            if (obj == leftAutoLinkingPort)
            {
                leftAutoLinkingPort = null;
            }
            else if (obj == rightAutoLinkingPort)
            {
                rightAutoLinkingPort = null;
            }

            return retVal;
        }

        public override void LayoutChildren(GoObject childchanged)
        {
            // Layout is skipped while the base node is still initializing. Otherwise ArrangePorts
            // runs after the base layout, so its port positions are the ones that remain.
            if (Initializing) return;

            base.LayoutChildren(childchanged);

            ArrangePorts(true);
            ArrangePorts(false);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Arranges the ports.
        /// </summary>
        /// <param name="isInputPorts">if set to <c>true</c> [is left ports].</param>
        protected virtual void ArrangePorts(bool isInputPorts)
        {
            log.DebugFormat("ArrangePorts({0})", isInputPorts);

            // The list holds one side's ports, with the auto-linking port last. Ports are stacked
            // down the icon's left or right edge, each visible port getting a slot of its
            // PortAndLabelHeight and sitting in the middle of that slot.
            var portList = GetPortList(isInputPorts);
            var totalPortHeight = GetPortTotalHeight(portList);

            float portX;
            float portY;

            if (Icon != null)
            {
                portX = isInputPorts ? Icon.Left : Icon.Right;
                portY = Icon.Top;
            }
            else
            {
                // Without an icon, the stack starts at the node's left or right edge and at its
                // top, below the top label if there is one, and it is not centred.
                portX = isInputPorts ? Left : Right;
                portY = Top + ((TopLabel != null) ? TopLabel.Height : 0);
            }

            var y = 0f;

            if (Icon != null)
            {
                // With an icon, the stack is centred on it. For example, icon top 10, height 60
                // and two visible ports of height 20 give a total of 40 and a start at 20, so the
                // ports are centred at 30 and 50.
                portY += (Icon.Height - totalPortHeight) / 2;
            }

            foreach (var obj in portList)
            {
                var port = obj as GoGeneralNodePort;

                if (port.Visible)
                {
                    y += port.PortAndLabelHeight / 2;
                    // Input ports anchor their middle-right point on the left edge and output
                    // ports their middle-left on the right edge, so the ports sit outside the
                    // icon. Hidden ports take no slot.
                    var location = isInputPorts ? GoObject.MiddleRight : GoObject.MiddleLeft;

                    port.SetSpotLocation(location, new PointF(portX, portY + y));
                    port.LayoutLabel();
                    y += port.PortAndLabelHeight / 2;
                }
            }
        }

        /// <summary>
        /// Gets the total height of the ports.
        /// </summary>
        /// <param name="portList">The ArrayList of ports.</param>
        /// <returns>The total height</returns>
        protected float GetPortTotalHeight(ArrayList portList)
        {
            // Sums only visible ports, matching the slots ArrangePorts hands out; an empty list
            // gives 0.
            var totalHeight = 0f;

            foreach (object obj in portList)
            {
                var port = obj as GoGeneralNodePort;

                if (port.Visible)
                {
                    totalHeight += port.PortAndLabelHeight;
                }
            }

            return totalHeight;
        }

        /// <summary>
        /// Collects one side's ports in index order and appends that side's auto-linking port when
        /// the descriptor allows dynamic ports and the port exists.
        /// </summary>
        protected ArrayList GetPortList(bool isInputPorts)
        {
            var portList = new ArrayList();

            var numberOfPorts = isInputPorts ? LeftPortsCount : RightPortsCount;

            for (var i = 0; i < numberOfPorts; i++)
            {
                var port = (isInputPorts ? GetLeftPort(i) : GetRightPort(i));
                portList.Add(port);
            }

            var hasDynamicPorts = (isInputPorts
                                ? descriptor.AllowDynamicInputPorts
                                : descriptor.AllowDynamicOutputPorts);
            var linkingPort = isInputPorts ? leftAutoLinkingPort : rightAutoLinkingPort;

            if (hasDynamicPorts && (linkingPort != null))
            {
                portList.Add(linkingPort);
            }

            return portList;
        }

        public override void OnGotSelection(GoSelection sel)
        {
            // ObjectSelectedEvent goes out only inside a DiagramDocument. NodeSelectedEvent is
            // added when the selection's first object is a CanvasNode with non-blank text, and
            // that node need not be this one.
            base.OnGotSelection(sel);

            if (DiagramDocument != null)
            {
                FireEvent(new ObjectSelectedEvent(DiagramDocument.ID, this));
            }

            var node = sel.First as CanvasNode;

            if (node != null && !string.IsNullOrWhiteSpace(node.Text))
            {
                FireEvent(new NodeSelectedEvent(node.Text, this));
            }
        }

        public override void DoMove(GoView view, PointF origLoc, PointF newLoc)
        {
            // Reports the original and new location after the base move, only when the node is in
            // a DiagramDocument.
            base.DoMove(view, origLoc, newLoc);

            if (DiagramDocument != null)
            {
                FireEvent(new ObjectMovedEvent(DiagramDocument.ID, this, origLoc, newLoc));
            }
        }

        protected override void OnObservedChanged(GoObject observed, int subhint, int oldI,
            object oldVal, RectangleF oldRect,
            int newI, object newVal, RectangleF newRect)
        {
            base.OnObservedChanged(observed, subhint, oldI, oldVal, oldRect, newI, newVal, newRect);

            // Only the watched selection object matters. A change in width or height, not a move
            // alone, raises ObjectResizedEvent with the old and new sizes.
            if (observed == SelectionObject)
            {
                if (oldRect.Width != newRect.Width || oldRect.Height != newRect.Height)
                {
                    if (DiagramDocument != null)
                    {
                        FireEvent(new ObjectResizedEvent(DiagramDocument.ID, this, oldRect.Size, newRect.Size));
                    }
                }
            }
        }

        /// <summary>
        /// Creates both the widgets and formats them for display as ports.
        /// </summary>
        /// <param name="input">if set to <c>true</c> [input].</param>
        /// <returns></returns>
        public override GoGeneralNodePort MakePort(bool input)
        {
            log.Debug(string.Format("MakePort called. Input {0}", input));
            // Delegates to CreatePort, so a subclass that overrides CreatePort also shapes the
            // ports that the base Initialize builds.
            return CreatePort(input);
        }

        protected override GoGeneralNodePortLabel CreatePortLabel(bool input)
        {
            // No separate port label object is created for any port.
            return null;
        }

        protected override GoText CreateLabel(bool top, string text)
        {
            CanvasText label = null;

            // Null text yields no label. Otherwise, in vertical orientation the top label is
            // aligned MiddleRight and the bottom MiddleLeft; in horizontal orientation the top is
            // MiddleBottom and the bottom MiddleTop. Creating any label also sets the node
            // Editable.
            if (text != null)
            {
                label = new CanvasText();
                label.Text = text;

                if (Orientation == System.Windows.Forms.Orientation.Vertical)
                {
                    if (top)
                    {
                        label.Alignment = GoObject.MiddleRight;
                    }
                    else
                    {
                        label.Alignment = GoObject.MiddleLeft;
                    }
                }
                else
                {
                    if (top)
                    {
                        label.Alignment = GoObject.MiddleBottom;
                    }
                    else
                    {
                        label.Alignment = GoObject.MiddleTop;
                    }
                }

                Editable = true;
            }
            return label;
        }

        /// <summary>
        /// Creates both the widgets and formats them for display as ports.
        /// </summary>
        /// <param name="input">True if creating input ports, False otherwise</param>
        /// <returns></returns>
        protected override GoGeneralNodePort CreatePort(bool input)
        {
            // Input ports go on the left and may only end links; output ports may only start them.
            // Each new port takes the current EventMediator, which requires eventHelper to exist.
            log.DebugFormat("CreatePort called. Input {0}", input);
            return new CanvasPort
            {
                LeftSide = input,
                IsValidFrom = !input,
                IsValidTo = input,
                Brush = Brushes.Black,
                EventMediator = EventMediator
            };
        }

        #endregion

        public ICanvasPort[] InputCanvasPorts
        {
            // A new array is built on each read, so later port changes do not show in an array
            // already returned.
            get { return GetAllCanvasInputPorts(); }
        }

        public ICanvasPort[] OutputCanvasPorts
        {
            get { return GetAllCanvasOutputPorts(); }
        }

        public void RemoveInputPort(ICanvasPort port)
        {
            // Matches by reference among the left ports only. A port not found there raises
            // InvalidOperationException with the resource message.
            var index = GetPortIndex(port, true);

            if (index == -1)
            {
                throw new InvalidOperationException(Properties.Resources.RemoveInputPortError);
            }

            RemoveLeftPort(index);
        }

        public void RemoveOutputPort(ICanvasPort port)
        {
            // Same as RemoveInputPort for right ports.
            var index = GetPortIndex(port, false);

            if (index == -1)
            {
                throw new InvalidOperationException(Properties.Resources.RemoveOutputPortError);
            }

            RemoveRightPort(index);
        }

        public void RemoveUnconnectedPorts()
        {
            // Unlinked ports are gathered first and removed afterwards. Each removal looks the
            // port up again by reference, so index shifts from earlier removals do not matter. For
            // example, with left ports P0 linked and P1 and P2 unlinked, P1 is removed at index 1,
            // then P2 is found at its new index 1.
            var portsToRemove = new List<ICanvasPort>();

            var inputPorts = GetPortsInternal(LeftPortsCount, GetLeftPort);

            if (inputPorts != null)
            {
                foreach (var inputPort in inputPorts)
                {
                    // Remove this port if it is not connected
                    if (inputPort.CanvasLinks == null || inputPort.CanvasLinks.Length == 0)
                    {
                        portsToRemove.Add(inputPort);
                    }
                }
            }

            portsToRemove.ForEach(RemoveInputPort);

            // The list is reused for the output side after the input removals are done.
            portsToRemove.Clear();

            var outputPorts = GetPortsInternal(RightPortsCount, GetRightPort);

            if (outputPorts != null)
            {
                foreach (var outputPort in outputPorts)
                {
                    // Remove this port if it is not connected
                    if (outputPort.CanvasLinks == null || outputPort.CanvasLinks.Length == 0)
                    {
                        portsToRemove.Add(outputPort);
                    }
                }
            }

            portsToRemove.ForEach(RemoveOutputPort);
        }

        /// <summary>
        /// Linear reference search over one side; returns -1 when the port is not there.
        /// </summary>
        private int GetPortIndex(ICanvasPort port, bool isLeftPort)
        {
            var index = -1;
            var count = isLeftPort ? LeftPortsCount : RightPortsCount;

            for (var i = 0; i < count; i++)
            {
                var p = isLeftPort ? GetLeftPort(i) : GetRightPort(i);
                if (p == port)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Matches GetLeftPort and GetRightPort, so one routine can read either side.
        /// </summary>
        private delegate GoGeneralNodePort GetPortDelegate(int index);

        /// <summary>
        /// The array has one slot per port index; a slot stays null when the port there is not an
        /// ICanvasPort.
        /// </summary>
        private ICanvasPort[] GetPortsInternal(int count, GetPortDelegate getPort)
        {
            var retVal = new ICanvasPort[count];

            for (var index = 0; index < count; index++)
            {
                var port = getPort(index) as ICanvasPort;

                if (port != null)
                {
                    retVal[index] = port;
                }
            }

            return retVal;
        }

        private ICanvasPort[] GetAllCanvasInputPorts()
        {
            return GetPortsInternal(LeftPortsCount, GetLeftPort);
        }

        private ICanvasPort[] GetAllCanvasOutputPorts()
        {
            return GetPortsInternal(RightPortsCount, GetRightPort);
        }

        /// <summary>
        /// Wraps the painter's current image in a non-selectable GoImage and makes it the icon.
        /// ArrangePorts then places ports along that icon.
        /// </summary>
        public void SetImage()
        {
            var image = new GoImage();
            image.Image = painter.Image;
            image.Selectable = false;
            Icon = image;
            log.Debug("Set CanvasNode Icon to: " + image.Image.PhysicalDimension);
        }

        #region Private Methods

        /// <summary>
        /// Gives the bottom label the helper's mediator only when the label is an event subscriber;
        /// after Dispose clears the mediator, this passes null.
        /// </summary>
        private void UpdateTextEventMediator()
        {
            var subscriber = BottomLabel as IEventSubscriber;

            if (subscriber != null)
            {
                subscriber.EventMediator = eventHelper.EventMediator;
            }
        }

        /// <summary>
        /// Sets the mediator on both auto-linking ports and on every CanvasPort of either side;
        /// ports of other types are skipped.
        /// </summary>
        private void UpdatePortsEventMediator()
        {
            if (rightAutoLinkingPort != null)
            {
                rightAutoLinkingPort.EventMediator = EventMediator;
            }

            if (leftAutoLinkingPort != null)
            {
                leftAutoLinkingPort.EventMediator = EventMediator;
            }

            foreach (var port in InputCanvasPorts)
            {
                if (port is CanvasPort)
                {
                    (port as CanvasPort).EventMediator = EventMediator;
                }
            }

            foreach (var port in OutputCanvasPorts)
            {
                if (port is CanvasPort)
                {
                    (port as CanvasPort).EventMediator = EventMediator;
                }
            }
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            // Order matters here. The mediator is cleared before the label and ports are updated
            // so they receive null. The helper is dropped last because both update methods read
            // it.
            eventHelper.Dispose();

            eventHelper.EventMediator = null;

            UpdateTextEventMediator();
            UpdatePortsEventMediator();
            eventHelper = null;
        }

        #endregion

        /// <summary>
        /// Explicit interface member that returns the Go object's current size.
        /// </summary>
        SizeF ICanvasObject.Size
        {
            get { return Size; }
        }

    }
}

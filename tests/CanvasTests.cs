/*
 * Exercises the canvas control of the flow editors, set over a Northwoods Go diagram, by building
 * nodes from descriptors through the canvas's own factory methods, linking them and checking what
 * comes out. The tests cover ports, link types, the linking rules of the view's tool, cycles, the
 * delete and rename events, selection by path, the link marker and painting. xUnit makes a new
 * instance for each test, so every test gets its own mediator, view and canvas, and no nodes or
 * subscriptions carry over. Events are observed by calling Record before the action, then reading
 * the list it returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Controls.Canvas.Objects.Descriptors;
using Elvizo.IXNEDEX.Controls.Canvas.Tools;
using Northwoods.Go;
using Xunit;

namespace Elvizo.IXNEDEX.Tests
{
    /// <summary>The canvas of the flow editors, made and used as a flow editor does.</summary>
    public class CanvasTests
    {
        /// <summary>
        /// The canvas raises its notifications and takes delete and rename requests through this
        /// mediator, so the tests fire requests and record answers here.
        /// </summary>
        private readonly EventMediator mediator = new EventMediator();
        private readonly DiagramView view = new DiagramView();
        private readonly CanvasControl canvas;

        public CanvasTests()
        {
            // The mediator is set before any node exists, so the requests fired later in a test
            // reach this canvas.
            canvas = new CanvasControl(new Diagram(view)) { EventMediator = mediator };
        }

        /// <summary>
        /// The tests read the list right after FireEvent, so they rely on the mediator having
        /// delivered by the time FireEvent returns.
        /// </summary>
        private List<T> Record<T>() where T : IApplicationEvent
        {
            var seen = new List<T>();
            mediator.Subscribe(typeof(T), e => seen.Add((T)e));
            return seen;
        }

        /// <summary>
        /// Ports are labelled in0, in1… and out0, out1… in order, and each port's Report flag
        /// follows the descriptor's kind. For example, Node("Sort", 1, 1) gives ports in0 and out0
        /// that are not report ports.
        /// </summary>
        private CanvasNode Node(string name, int inputs, int outputs, CanvasNodeDescriptor descriptor = null)
        {
            descriptor = descriptor ?? new CanvasNodeDescriptor();
            descriptor.Name = name;
            bool report = descriptor is CanvasReportDescriptor;
            descriptor.InputPortSpecifications = Enumerable.Range(0, inputs).Select(i => new CanvasPortDescriptor { Label = "in" + i, Report = report }).ToArray();
            descriptor.OutputPortSpecifications = Enumerable.Range(0, outputs).Select(i => new CanvasPortDescriptor { Label = "out" + i, Report = report }).ToArray();
            // CreateNode only makes the node, and Add puts it on the canvas; the count of
            // CanvasObjects depends on that second step.
            var node = (CanvasNode)canvas.CreateNode(descriptor);
            canvas.Add(node);
            return node;
        }

        /// <summary>
        /// Joins the first output port to the first input port. CreateLink builds the link directly
        /// without asking the linking tool, which is why a plain node can be linked to a report
        /// node here though CanLink refuses that pair.
        /// </summary>
        private ICanvasLink Link(ICanvasNode from, ICanvasNode to)
        {
            return canvas.CreateLink(from.OutputCanvasPorts[0], to.InputCanvasPorts[0]);
        }

        /// <summary>An embedded flow holding one node, linked from the flow's input port.</summary>
        private CanvasNode Embedded(out CanvasSubGraph subGraph)
        {
            // The embedded flow goes on the canvas before the inner node is put into it. The link
            // from the embedded flow's own input port to the inner node is the inside half of the
            // only allowed way across its border.
            subGraph = (CanvasSubGraph)canvas.CreateSubGraphNode(CanvasSubGraphDescriptor.CreateDescriptor());
            canvas.Add(subGraph);
            var inner = Node("Inner", 1, 1);
            subGraph.AddNode(inner);
            subGraph.CreateLink(subGraph.InputCanvasPorts[0], inner.InputCanvasPorts[0]);
            return inner;
        }

        /// <summary>
        /// Asks the same tool that checks links drawn by hand. The casts take for granted that the
        /// view uses the default tool strategy and that canvas ports are Go ports.
        /// </summary>
        private bool CanLink(ICanvasPort from, ICanvasPort to)
        {
            return ((DefaultToolStrategy)view.DiagramToolStrategy).NewLinkingTool.IsValidLink((IGoPort)from, (IGoPort)to);
        }

        [Fact]
        public void NodesGetThePortsOfTheirDescriptorsAndTheLinkTypeOfTheirKind()
        {
            var source = Node("Source", 0, 2);
            var sort = Node("Sort", 1, 1);
            var link = Link(source, sort);

            // The port names are the labels that Node gave the descriptor's port specifications.
            Assert.Equal(new[] { "out0", "out1" }, source.OutputCanvasPorts.Select(p => ((CanvasPort)p).Name));
            Assert.Same(link, sort.InputCanvasPorts[0].CanvasLinks.Single());
            Assert.Same(source.OutputCanvasPorts[0], link.FromCanvasPort);
            // Three objects are two nodes and one link, so links count as canvas objects; the
            // nodes made on the next lines come after this count.
            Assert.Equal(3, canvas.CanvasObjects.Length);
            // The kind of link follows the descriptors: two activity nodes get an activity link,
            // and a link into a report node is a report link even when it comes from a plain node.
            Assert.IsType<CanvasActivityLink>(Link(Node("A", 0, 1, new CanvasActivityDescriptor()), Node("B", 1, 0, new CanvasActivityDescriptor())));
            Assert.IsType<CanvasReportLink>(Link(sort, Node("Report", 1, 0, new CanvasReportDescriptor())));
        }

        [Fact]
        public void LinksJoinAnOutputToAnInputOfTheSameKindOnAnotherNode()
        {
            var source = Node("Source", 1, 1);
            var target = Node("Target", 1, 1);
            var report = Node("Report", 1, 1, new CanvasReportDescriptor());
            var summary = Node("Summary", 1, 0, new CanvasReportDescriptor());

            // Only the first pair is valid among plain nodes. The next three reject
            // input-to-input, output-to-output and a node linked to itself.
            Assert.True(CanLink(source.OutputCanvasPorts[0], target.InputCanvasPorts[0]));
            Assert.False(CanLink(source.InputCanvasPorts[0], target.InputCanvasPorts[0]));
            Assert.False(CanLink(source.OutputCanvasPorts[0], target.OutputCanvasPorts[0]));
            Assert.False(CanLink(source.OutputCanvasPorts[0], source.InputCanvasPorts[0]));
            // A plain output can't feed a report input, but two report nodes can be linked.
            Assert.False(CanLink(source.OutputCanvasPorts[0], report.InputCanvasPorts[0]));
            Assert.True(CanLink(report.OutputCanvasPorts[0], summary.InputCanvasPorts[0]));
        }

        [Fact]
        public void LinksCrossTheBorderOfAnEmbeddedFlowOnlyThroughItsPorts()
        {
            CanvasSubGraph subGraph;
            var inner = Embedded(out subGraph);
            var outside = Node("Outside", 1, 1);

            // The inner node can't be reached from outside in either direction, while the embedded
            // flow's own input port can.
            Assert.False(CanLink(outside.OutputCanvasPorts[0], inner.InputCanvasPorts[0]));
            Assert.False(CanLink(inner.OutputCanvasPorts[0], outside.InputCanvasPorts[0]));
            Assert.True(CanLink(outside.OutputCanvasPorts[0], subGraph.InputCanvasPorts[0]));
        }

        [Fact]
        public void ALinkBackToAnUpstreamNodeClosesACycle()
        {
            var a = Node("A", 1, 1);
            var b = Node("B", 1, 1);
            var c = Node("C", 1, 1);
            var ab = Link(a, b);
            Link(b, c);

            // A-B-C has no loop, so the existing link ab reports none. The new link from C back to
            // A closes A→B→C→A.
            Assert.False(canvas.HasCycle(ab));
            Assert.True(canvas.HasCycle(Link(c, a)));
        }

        [Fact]
        public void DeletingANodeReportsItOnceWhileSelectingReportsNothing()
        {
            var deleted = Record<ObjectDeletedEvent>();
            var sort = Node("Sort", 1, 1);
            Node("Other", 1, 1);

            canvas.SelectNode("Sort");
            canvas.SelectNode("Other");
            // Selecting nodes, even moving the selection from one node to another, must raise no
            // deletion.
            Assert.Empty(deleted);

            // The request names the node, and the canvas answers with one ObjectDeletedEvent, as
            // Single checks, and takes the node off.
            mediator.FireEvent(new DeleteObjectEvent(sort));
            Assert.Same(sort, deleted.Single().CanvasObject);
            Assert.False(canvas.Contains(sort));
        }

        [Fact]
        public void RenamingReportsTheNewNameAndAListenerCanVetoIt()
        {
            var renamed = Record<ObjectRenamedEvent>();
            var sort = Node("Sort", 1, 1);

            mediator.FireEvent(new RenameObjectEvent(sort, "Sorter"));
            Assert.Equal("Sorter", sort.Text);
            // The notification carries the old name while the node already shows the new one.
            Assert.Equal("Sort", renamed.Single().OldName);

            // This listener is added after the recorder and cancels every later rename
            // notification. The node must keep "Sorter", so the canvas checks Cancel after
            // notifying.
            mediator.Subscribe(typeof(ObjectRenamedEvent), e => ((ObjectRenamedEvent)e).Cancel = true);
            mediator.FireEvent(new RenameObjectEvent(sort, "Order"));
            Assert.Equal("Sorter", sort.Text);
        }

        [Fact]
        public void SelectNodeFollowsAPathIntoAnEmbeddedFlow()
        {
            CanvasSubGraph subGraph;
            var inner = Embedded(out subGraph);

            // The path is the embedded flow's text, a slash, then the inner node's name. It is
            // built from subGraph.Text because that text comes from the default descriptor.
            canvas.SelectNode(subGraph.Text + "/Inner");

            Assert.Same(inner, canvas.SelectedCanvasObjects.Single());
        }

        [Fact]
        public void TheLinkMarkerShowsErrorThenWarningThenConversionThenMapping()
        {
            var link = (CanvasLink)Link(Node("Source", 0, 1), Node("Target", 1, 0));
            // The marker is the brush of the link's middle label, read again after each change.
            Func<Brush> marker = () => ((GoShape)link.MidLabel).Brush;

            // With no status set, the marker is white. Each later step turns on one more
            // condition, and the marker moves to black, blue, yellow and then red, so a
            // higher-ranked condition hides the lower ones.
            Assert.Same(Brushes.White, marker());
            link.SetLinkStatus(true, false, false);
            Assert.Same(Brushes.Black, marker());
            link.SetLinkStatus(true, true, false);
            Assert.Same(Brushes.Blue, marker());
            // Setting HasWarning alone isn't checked to repaint the marker, so UpdateLinkStatus is
            // called before the colour is read.
            link.HasWarning = true;
            link.UpdateLinkStatus();
            Assert.Same(Brushes.Yellow, marker());
            link.SetLinkStatus(true, true, true);
            Assert.Same(Brushes.Red, marker());
        }

        [Fact]
        public void ACanvasWithNodesLinksAndAnEmbeddedFlowPaintsInAShownForm()
        {
            // WinForms hands exceptions thrown while painting on the UI thread to
            // Application.ThreadException instead of to the test. The handler gathers them so the
            // final assertion can fail on any of them.
            var errors = new List<Exception>();
            ThreadExceptionEventHandler onError = (s, e) => errors.Add(e.Exception);
            Application.ThreadException += onError;
            using (var form = new Form { Width = 700, Height = 500 })
            {
                // The canvas is docked in a shown form so the view gets a real size before nodes
                // are added and painted.
                canvas.Dock = DockStyle.Fill;
                form.Controls.Add(canvas);
                form.Show();
                var source = Node("Source", 0, 1);
                source.Location = new PointF(40, 60);
                CanvasSubGraph subGraph;
                Embedded(out subGraph).Location = new PointF(300, 120);
                Link(source, subGraph);
                // Refresh and DoEvents let the pending paint messages run before the view is drawn
                // to the bitmap.
                form.Refresh();
                Application.DoEvents();

                using (var bitmap = new Bitmap(view.Width, view.Height))
                {
                    view.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
                    // The port's Center is used as a pixel position, so this check relies on the
                    // view being neither scrolled nor scaled.
                    PointF port = ((GoObject)source.OutputCanvasPorts[0]).Center;
                    // A corner away from every node must stay the white background, while the
                    // source's output port must have been drawn.
                    Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(5, 5).ToArgb());
                    Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel((int)port.X, (int)port.Y).ToArgb());
                }
            }
            // Application.ThreadException is static, so the handler is removed to keep it from
            // collecting errors of other tests.
            Application.ThreadException -= onError;
            Assert.Empty(errors);
        }
    }
}

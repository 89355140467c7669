/*
 * Drives the dataflow designer end to end through objects fetched by name from the application
 * context configured in the config file. Each test builds a flow with Design, which creates stages
 * through the converter, adds them to an editing context and links them by firing LinkCreatedEvent
 * through the shared mediator. The tests then assert on the model, the canvas, the palettes or the
 * trees. Context menus are exercised the way the canvas sees them: Run fires a context-click event
 * and then invokes the handler stored on the entry of the canvas's private popup menu. Flows saved
 * to the server's data folder are recorded by id and deleted in Dispose, which xUnit calls after
 * every test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.Clipboard;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.ContextMenu;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Events;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox;
using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Controls.Canvas.Tools;
using Elvizo.IXNEDEX.Dataflows;
using Elvizo.IXNEDEX.Dataflows.Channels;
using Elvizo.IXNEDEX.Dataflows.Conversion;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.Dataflows.Stages.Models;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.Flows.FlowAccess;
using Elvizo.IXNEDEX.Managers.Views;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using Northwoods.Go;
using Spring.Context;
using Xunit;

namespace Elvizo.IXNEDEX.Tests
{
    /// <summary>
    /// The dataflow designer through the program's own objects (App.config): a source, a transform
    /// and a sink of the server's samples archive dropped on the canvas and linked, saved and opened
    /// again; its palettes, document tree and context menus; and the rules they rest on.
    /// </summary>
    public class DataflowTests : IDisposable
    {
        /// <summary>
        /// Settings for the ReadSampleRows source in Design, with a comma delimiter. The tests
        /// expect them to yield the fields id, name and city, and ASavedFlowOpensAgainAsItWas
        /// checks that this exact string comes back after a save and reopen.
        /// </summary>
        private const string SourceSettings = "<read-sample-rows file=\"input/customers.csv\" delimiter=\",\" />";

        /// <summary>
        /// Every editor, converter, pane and helper below is fetched from this context by name, so
        /// those names must match the configuration.
        /// </summary>
        private readonly IApplicationContext context = (IApplicationContext)ConfigurationManager.GetSection("spring/context");
        private readonly DataflowEditor editor;
        private readonly IEventMediator mediator;
        /// <summary>
        /// Ids of flows saved during a test. Dispose deletes their .dflow.xml files so later tests
        /// start without them.
        /// </summary>
        private readonly List<string> saved = new List<string>();

        public DataflowTests()
        {
            // Signs ServiceFacade.Instance in before the editor and mediator are fetched. The
            // save, open and palette calls the tests make later all go through that same instance.
            ServiceFacade.Instance.SignIn("localhost", "8080", "admin", "ixnedex", false);
            editor = (DataflowEditor)context.GetObject("DataflowEditor");
            mediator = (IEventMediator)context.GetObject("EventMediator");
        }

        public void Dispose()
        {
            // Runs after each test and deletes by path in server-data/flows under the test base
            // directory. File.Delete does nothing for an absent file, so an id recorded before a
            // failed save causes no error here.
            foreach (string id in saved)
            {
                File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server-data", "flows", id + ".dflow.xml"));
            }
        }

        /// <summary>A new dataflow (or the given one, of a window) with ReadSampleRows (reading customers.csv) → UppercaseField → WriteRows, linked.</summary>
        private DataflowEditingContext Design(DataflowEditingContext editing = null)
        {
            // With no context given, CreateContext(null, ...) starts an empty flow. A context
            // passed in, such as a window's, is filled in place, so the stages appear in that
            // window.
            editing = editing ?? editor.CreateContext(null, new FullAccess());
            var converter = (DataflowConverter)context.GetObject("DataflowConverter");
            Stage source = converter.CreateStage("ReadSampleRows");
            ((IStageSettingsModel)source.Model).Settings = SourceSettings;
            // The settings are set on the model before Add, so the source already has its file and
            // delimiter when it is placed and linked. The x positions grow from left to right (10,
            // 150, 300), which the sorted location check in the save test relies on.
            CanvasNode from = editing.Add(source, new PointF(10, 20));
            CanvasNode transform = editing.Add(converter.CreateStage("UppercaseField"), new PointF(150, 20));
            CanvasNode sink = editing.Add(converter.CreateStage("WriteRows"), new PointF(300, 40));
            // Linked in chain order: source to transform, then transform to sink.
            Link(editing, from, transform);
            Link(editing, transform, sink);
            return editing;
        }

        /// <summary>Links two nodes as the canvas's linking tool does: the link, then its event.</summary>
        private Channel Link(DataflowEditingContext editing, CanvasNode from, CanvasNode to)
        {
            // Always uses the first output port of one node and the first input port of the other.
            ICanvasLink link = editing.Canvas.CreateLink(from.OutputCanvasPorts[0], to.InputCanvasPorts[0]);
            // The event is fired after the link is on the canvas, which is the order the linking
            // tool uses. The channel is then read back through the model-view association that
            // maps the drawn link to its model object.
            mediator.FireEvent(new LinkCreatedEvent(editing.Canvas.ID, link));
            return (Channel)editing.Controller.ModelViewAssociation.GetAssociatedModelObject(link);
        }

        /// <summary>
        /// Single throws if no stage, or more than one stage, has the name. Later drops and pastes
        /// get suffixed names such as WriteRows_1, so the plain name still finds the original
        /// stage.
        /// </summary>
        private static Stage StageOf(DataflowEditingContext editing, string name)
        {
            return editing.Dataflow.Structure.Nodes.OfType<Stage>().Single(s => s.Name == name);
        }

        /// <summary>
        /// Maps a model object (a stage, a channel or an inspection point) to the object drawn for
        /// it on the canvas.
        /// </summary>
        private static ICanvasObject Drawn(DataflowEditingContext editing, object modelObject)
        {
            return editing.Controller.ModelViewAssociation.GetAssociatedCanvasObject(modelObject);
        }

        /// <summary>
        /// Finds the one channel whose target port belongs to the named stage. In the designed
        /// chain, ChannelInto("UppercaseField") gives source→transform and ChannelInto("WriteRows")
        /// gives transform→sink. Single throws when there is no such channel or more than one.
        /// </summary>
        private static Channel ChannelInto(DataflowEditingContext editing, string stageName)
        {
            return editing.Dataflow.Structure.Channels.Single(c => ((Stage)c.ToPort.DataflowNode).Name == stageName);
        }

        /// <summary>
        /// Keeps only the IField entries, in list order, and returns their names so assertions can
        /// compare them with arrays such as id, name, city.
        /// </summary>
        private static string[] Names(IList fields)
        {
            return fields.OfType<IField>().Select(f => f.Name).ToArray();
        }

        /// <summary>
        /// Asks the context menu provider for the actions it offers on the target without showing a
        /// menu. A null actionable becomes an empty array, so a target without a menu compares as
        /// no keys.
        /// </summary>
        private ActionItem[] Menu(DataflowEditingContext editing, object target)
        {
            IActionable actionable = ((ContextMenuProvider)context.GetObject("ContextMenuProvider")).GetActionable(target, editing.Controller);
            return actionable == null ? new ActionItem[0] : actionable.Actions;
        }

        /// <summary>Right-clicks the target (a node, a channel, a point, a selection or the canvas) as the canvas reports it, and chooses the entry of the menu the canvas shows.</summary>
        private void Run(DataflowEditingContext editing, object target, string key)
        {
            // An array target is a selection: its first object is the one reported as clicked, and
            // the whole array travels with the event. Any other target except the canvas is a
            // model object and is mapped to its drawn object first.
            var selection = target as ICanvasObject[];
            // The canvas itself gets a canvas click reported at the canvas's PointClicked, which a
            // paste test sets beforehand. Every other target gets an object click.
            mediator.FireEvent(target == editing.Canvas
                ? new CanvasContextClickedEvent(editing.Canvas.ID, Point.Empty, editing.Canvas.PointClicked, null)
                : (IApplicationEvent)new ObjectContextClickedEvent(editing.Canvas.ID, selection == null ? Drawn(editing, target) : selection[0], Point.Empty, PointF.Empty, selection));
            // The click event fills the canvas's private contextMenu popup tool, which is read
            // here through reflection. The Tag of the chosen entry holds the ActionHandler, and
            // that handler is invoked directly, as a click on the entry would do.
            var menu = (PopupMenuTool)typeof(CanvasControl).GetField("contextMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editing.Canvas);
            ((ActionHandler)menu.Tools[key].SharedProps.Tag)();
        }

        /// <summary>The source and transform with the channel between them, as a selection on the canvas.</summary>
        private static ICanvasObject[] SourceAndTransform(DataflowEditingContext editing, bool withChannel)
        {
            // The stages are found by their original names, so this is always the source and the
            // transform made by Design.
            var selection = new List<ICanvasObject> { Drawn(editing, StageOf(editing, "ReadSampleRows")), Drawn(editing, StageOf(editing, "UppercaseField")) };
            // Without the channel, the selection takes the two stages but not the link between
            // them. This is the case Selection.Embed is expected to refuse.
            if (withChannel)
            {
                selection.Add(Drawn(editing, ChannelInto(editing, "UppercaseField")));
            }
            return selection.ToArray();
        }

        /// <summary>
        /// Serializes the definition with XmlSerializer into a string, so two definitions can be
        /// compared as text.
        /// </summary>
        private static string Xml(DataflowDefinition definition)
        {
            var writer = new StringWriter();
            new XmlSerializer(typeof(DataflowDefinition)).Serialize(writer, definition);
            return writer.ToString();
        }

        /// <summary>
        /// Collects controls of type T at every depth. The direct children of that type come first,
        /// then the results of recursing into every child, including children that are themselves
        /// of type T.
        /// </summary>
        private static IEnumerable<T> ControlsOf<T>(Control control)
        {
            return control.Controls.OfType<T>().Concat(control.Controls.Cast<Control>().SelectMany(ControlsOf<T>));
        }

        /// <summary>
        /// Lists tree nodes depth first, each node followed by all of its descendants, so an entry
        /// can be found at any level of a palette or the document tree.
        /// </summary>
        private static IEnumerable<UltraTreeNode> Flatten(IEnumerable nodes)
        {
            return nodes.Cast<UltraTreeNode>().SelectMany(n => new[] { n }.Concat(Flatten(n.Nodes)));
        }

        [Fact]
        public void ADesignedFlowGivesTheTransformTheSourcesFieldsInItsSettings()
        {
            DataflowEditingContext editing = Design();
            Stage transform = StageOf(editing, "UppercaseField");
            // The view is initialized with the stage's model before its controls are read.
            // ControlsOf then finds the single ComboBox anywhere inside the view.
            IView view = transform.View;
            view.Initialize(transform.Model);

            // Each Link call added one channel to the flow and one link to the canvas.
            Assert.Equal(2, editing.Dataflow.Structure.Channels.Length);
            Assert.Equal(2, editing.Canvas.CanvasObjects.OfType<ICanvasLink>().Count());
            // The transform's input fields come from ReadSampleRows through the first channel, and
            // its settings combo box is expected to list the same three fields.
            Assert.Equal(new[] { "id", "name", "city" }, Names(transform.GetInputFields(transform.InputPorts[0].ID)));
            Assert.Equal(new[] { "id", "name", "city" }, ControlsOf<ComboBox>(view.Control).Single().Items.Cast<string>());
        }

        [Fact]
        public void ASavedFlowOpensAgainAsItWas()
        {
            DataflowEditingContext editing = Design();
            ((IStageSettingsModel)StageOf(editing, "UppercaseField").Model).Settings = "<uppercase-field field=\"name\" />";
            ((CanvasNode)Drawn(editing, StageOf(editing, "WriteRows"))).Location = new PointF(320, 90);
            // A report is created by the converter like a stage, but it is read back through
            // Dataflow.Reports rather than the structure's nodes.
            var report = ((Elvizo.IXNEDEX.Dataflows.Conversion.DataflowConverter)context.GetObject("DataflowConverter")).CreateReport("RowCountReport");
            ((IStageSettingsModel)report.Model).Settings = "<row-count-report title=\"Customers\" />";
            editing.Add(report, new PointF(320, 200));
            // The id names the file the server writes. It is recorded in saved before the save, so
            // Dispose removes the file even if a later assertion fails.
            editing.FlowID = "TestDataflowDesigned";
            saved.Add(editing.FlowID);
            ServiceFacade.Instance.DataFlowService.SaveDataflow((DataflowDefinition)editing.ToFlowDefinition());

            // Opens from the definition the server returns, not from the editing context, so
            // everything asserted below has gone through a save and a load.
            DataflowEditingContext opened = editor.CreateContext(ServiceFacade.Instance.DataFlowService.GetDataflow("TestDataflowDesigned"), new FullAccess());

            Assert.Equal("TestDataflowDesigned", opened.FlowID);
            // Locations are sorted by X, then Y, before comparing, so the order of canvas objects
            // does not matter. The four expected points are the two Design positions (10, 20) and
            // (150, 20), the sink moved to (320, 90), and the report at (320, 200).
            Assert.Equal(new[] { new PointF(10, 20), new PointF(150, 20), new PointF(320, 90), new PointF(320, 200) }, opened.Canvas.CanvasObjects.OfType<CanvasNode>().Select(n => n.Location).OrderBy(p => p.X).ThenBy(p => p.Y));
            Assert.Equal("<row-count-report title=\"Customers\" />", ((IStageSettingsModel)opened.Dataflow.Reports.Nodes.Single().Model).Settings);
            Assert.Equal(new[] { "ReadSampleRows>UppercaseField", "UppercaseField>WriteRows" },
                opened.Dataflow.Structure.Channels.Select(c => ((Stage)c.FromPort.DataflowNode).Name + ">" + ((Stage)c.ToPort.DataflowNode).Name).OrderBy(t => t));
            Assert.Equal(2, opened.Canvas.CanvasObjects.OfType<ICanvasLink>().Count());
            Assert.Equal(SourceSettings, ((IStageSettingsModel)StageOf(opened, "ReadSampleRows").Model).Settings);
            Assert.Equal("<uppercase-field field=\"name\" />", ((IStageSettingsModel)StageOf(opened, "UppercaseField").Model).Settings);
            Stage sink = StageOf(opened, "WriteRows");
            // The sink having id, name and city after reopening shows that the restored channels
            // carry fields again, not just their endpoint names.
            Assert.Equal(new[] { "id", "name", "city" }, Names(sink.GetInputFields(sink.InputPorts[0].ID)));
        }

        [Fact]
        public void ThePalettesListTheArchivesStagesTheBuiltInsAndTheReports()
        {
            var pane = (Elvizo.IXNEDEX.ApplicationShell.Docking.DockPane)context.GetObject("ToolboxPane");
            var toolbox = (ToolboxControl)pane.Control;
            var stages = (ToolboxTreeControl)toolbox.StageTreeControl;

            // Fill builds the stage tree before it is searched.
            stages.Fill();

            // Flatten searches every level, so the samples folder and the built-in Input and
            // Output entries are found wherever they sit.
            UltraTreeNode[] nodes = Flatten(ControlsOf<UltraTree>(stages).Single().Nodes).ToArray();
            UltraTreeNode samples = nodes.Single(n => n.Text == "samples");
            // The children of samples are sorted by text before comparing, so only which stages
            // are listed is checked, not their order. These texts are display names with spaces,
            // unlike the descriptor names passed to CreateStage.
            Assert.Equal(new[] { "Database Sink", "Database Source", "Database SQL Source", "Delimited File Source", "Pick Field Path", "Read Sample Rows", "Uppercase Field", "Write Rows" }, samples.Nodes.Cast<UltraTreeNode>().Select(n => n.Text).OrderBy(t => t));
            Assert.Contains(nodes, n => n.Text == "Input");
            Assert.Contains(nodes, n => n.Text == "Output");
            var reports = (ToolboxTreeControl)toolbox.ReportTreeControl;
            reports.Fill();
            // Every level of the report tree is compared, so the tree must hold exactly
            // RowCountReport and no folder node.
            Assert.Equal(new[] { "RowCountReport" }, Flatten(ControlsOf<UltraTree>(reports).Single().Nodes).Select(n => n.Text));
        }

        [Fact]
        public void TheDocumentTreeFollowsTheOpenFlow()
        {
            var pane = (Elvizo.IXNEDEX.ApplicationShell.Docking.DockPane)context.GetObject("DocumentTreePane");
            UltraTree tree = ControlsOf<UltraTree>(pane.Control).Single();
            DataflowEditingContext editing = editor.CreateContext(null, new FullAccess());
            var converter = (DataflowConverter)context.GetObject("DataflowConverter");
            editing.Add(converter.CreateStage("ReadSampleRows"), new PointF(0, 0));

            // The document tree is pointed at this flow by an UpdateDocumentTreeEvent carrying the
            // controller. After that, the test expects the tree to follow additions and deletions
            // without any further event.
            mediator.FireEvent(new UpdateDocumentTreeEvent(editing.Controller));
            Assert.Single(tree.Nodes.Cast<UltraTreeNode>());

            editing.Add(converter.CreateStage("UppercaseField"), new PointF(100, 0));
            CanvasNode sink = editing.Add(converter.CreateStage("WriteRows"), new PointF(200, 0));
            // Three nodes after two more adds. Deleting the sink from the canvas is then expected
            // to take its node out of the tree, leaving two.
            Assert.Equal(3, tree.Nodes.Count);

            editing.Canvas.Delete(sink);
            Assert.Equal(2, tree.Nodes.Count);
        }

        [Fact]
        public void AStageAChannelAndTheCanvasGiveTheirContextMenus()
        {
            DataflowEditingContext editing = Design();
            Stage source = StageOf(editing, "ReadSampleRows");

            // Menus are compared as ordered key arrays, so the order of the entries is part of
            // what is checked.
            Assert.Equal(new[] { "Node.Options", "Node.Copy", "Node.Delete" }, Menu(editing, source).Select(a => a.Key));
            Assert.Equal(new[] { "Channel.Edit", "Channel.AddInspectionPoint", "Channel.Delete" }, Menu(editing, ChannelInto(editing, "UppercaseField")).Select(a => a.Key));
            Assert.Equal(new[] { "Selection.Copy", "Selection.Embed" }, Menu(editing, SourceAndTransform(editing, true)).Select(a => a.Key));
            // The canvas menu is read after a node copy, the state in which the test expects the
            // three paste entries to be offered.
            Run(editing, source, "Node.Copy");
            Assert.Equal(new[] { "Canvas.Paste", "Canvas.PasteAsSink", "Canvas.PasteAsSource" }, Menu(editing, editing.Canvas).Select(a => a.Key));
        }

        [Fact]
        public void AnInspectionPointAddedOnAChannelFromItsMenuIsDrawnOnItAndDeletedFromItsOwnMenu()
        {
            DataflowEditingContext editing = Design();

            // Adds a point on the transform→sink channel through that channel's menu, after which
            // exactly one inspection point is drawn.
            Run(editing, ChannelInto(editing, "WriteRows"), "Channel.AddInspectionPoint");
            var drawn = editing.Canvas.CanvasObjects.OfType<CanvasInspectionPoint>().Single();
            // The drawn point is mapped back to its model object. Its menu has a single entry, and
            // running that entry by key is expected to remove the point.
            object point = editing.Controller.ModelViewAssociation.GetAssociatedModelObject(drawn);
            Run(editing, point, Menu(editing, point).Single().Key);

            // The drawn object is still held after the deletion, so its text can be checked: the
            // first point in a flow is named Inspection Point 1.
            Assert.Equal("Inspection Point 1", drawn.Text);
            Assert.Empty(editing.Canvas.CanvasObjects.OfType<CanvasInspectionPoint>());
        }

        [Fact]
        public void ADroppedStageAndANewPointTakeAFreeNameAndARenameToAnEmptyOrTakenNameIsRefused()
        {
            DataflowEditingContext editing = Design();
            // A second WriteRows dropped into a flow that already has one is named WriteRows_1.
            CanvasNode second = editing.Add(((DataflowConverter)context.GetObject("DataflowConverter")).CreateStage("WriteRows"), new PointF(300, 140));
            Assert.Equal("WriteRows_1", second.Text);
            // A rename to an empty name and a rename to another stage's name are both fired, and
            // both are expected to change nothing on the node or in the flow.
            mediator.FireEvent(new RenameObjectEvent(second, ""));
            mediator.FireEvent(new RenameObjectEvent(second, "ReadSampleRows"));
            Assert.Equal("WriteRows_1", second.Text);
            Assert.Equal(new[] { "ReadSampleRows", "UppercaseField", "WriteRows", "WriteRows_1" }, editing.Dataflow.Structure.Nodes.OfType<Stage>().Select(s => s.Name));

            Run(editing, ChannelInto(editing, "UppercaseField"), "Channel.AddInspectionPoint");
            Run(editing, ChannelInto(editing, "WriteRows"), "Channel.AddInspectionPoint");
            // Two points were added, on source→transform and on transform→sink. First() takes the
            // point drawn first, and its menu deletes it. The test then expects a new point to be
            // named Inspection Point 2_1 beside Inspection Point 2, rather than reusing Inspection
            // Point 1.
            object first = editing.Controller.ModelViewAssociation.GetAssociatedModelObject(editing.Canvas.CanvasObjects.OfType<CanvasInspectionPoint>().First());
            Run(editing, first, Menu(editing, first).Single().Key);
            Run(editing, ChannelInto(editing, "WriteRows"), "Channel.AddInspectionPoint");
            Assert.Equal(new[] { "Inspection Point 2", "Inspection Point 2_1" }, editing.Canvas.CanvasObjects.OfType<CanvasInspectionPoint>().Select(p => p.Text));
        }

        [Fact]
        public void DeletingAChannelFromItsMenuTakesItOutOfTheFlowAndOffTheCanvas()
        {
            DataflowEditingContext editing = Design();
            Channel channel = ChannelInto(editing, "WriteRows");
            // The link and the sink are captured before the delete, because ChannelInto and Drawn
            // can no longer find them afterwards.
            ICanvasObject link = Drawn(editing, channel);
            Stage sink = StageOf(editing, "WriteRows");

            Run(editing, channel, "Channel.Delete");

            Assert.DoesNotContain(channel, editing.Dataflow.Structure.Channels);
            Assert.False(editing.Canvas.Contains(link));
            Assert.Null(sink.InputPorts[0].Channel);
            // With no incoming channel, the sink's input fields are expected to be empty instead
            // of id, name, city, and the deletion marks the context dirty.
            Assert.Empty(sink.GetInputFields(sink.InputPorts[0].ID));
            Assert.True(editing.Dirty);
        }

        [Fact]
        public void AnOutputPortCanLinkOnlyToAnInputPort()
        {
            DataflowEditingContext editing = editor.CreateContext(null, new FullAccess());
            var converter = (DataflowConverter)context.GetObject("DataflowConverter");
            CanvasNode source = editing.Add(converter.CreateStage("ReadSampleRows"), new PointF(0, 0));
            CanvasNode transform = editing.Add(converter.CreateStage("UppercaseField"), new PointF(100, 0));
            // The canvas holds one Diagram control, and the tool strategy of its view owns the
            // tool used for drawing new links. IsValidLink is asked directly, without a drag.
            DiagramView view = ControlsOf<Diagram>(editing.Canvas).Single().DiagramView;
            GoToolLinkingNew linking = ((DefaultToolStrategy)view.DiagramToolStrategy).NewLinkingTool;

            // An output port to another output port is refused; an output port to an input port is
            // allowed.
            Assert.False(linking.IsValidLink((IGoPort)source.OutputCanvasPorts[0], (IGoPort)transform.OutputCanvasPorts[0]));
            Assert.True(linking.IsValidLink((IGoPort)source.OutputCanvasPorts[0], (IGoPort)transform.InputCanvasPorts[0]));
        }

        [Fact]
        public void FieldsFollowTheChainFromTheSourceToTheSink()
        {
            DataflowEditingContext editing = Design();
            Stage sink = StageOf(editing, "WriteRows");
            // ChannelFieldHelper gives the fields arriving from upstream of the transform→sink
            // channel, which are expected to match the sink's own input fields.
            var channel = new ChannelFieldHelper(ChannelInto(editing, "WriteRows"));

            Assert.Equal(new[] { "id", "name", "city" }, Names(sink.GetInputFields(sink.InputPorts[0].ID)));
            Assert.Equal(new[] { "id", "name", "city" }, Names(channel.GetUpStreamFields()));

            ((IStageSettingsModel)StageOf(editing, "ReadSampleRows").Model).Settings = "<read-sample-rows file=\"input/customers.csv\" delimiter=\";\" />";

            // With ';' as the delimiter, the same header is no longer split, so it becomes one
            // field named "id,name,city". The sink sees this change at once, without relinking.
            Assert.Equal(new[] { "id,name,city" }, Names(sink.GetInputFields(sink.InputPorts[0].ID)));
        }

        [Fact]
        public void TheChannelSorterPutsEachChannelAfterTheOneFeedingIt()
        {
            DataflowEditingContext editing = Design();
            Channel first = ChannelInto(editing, "UppercaseField");
            Channel second = ChannelInto(editing, "WriteRows");
            // The channels are listed out of order, transform→sink first. Sort reorders the
            // ArrayList in place so that each channel follows the one feeding its source stage.
            var channels = new ArrayList { second, first };

            new ChannelSorter(channels).Sort();

            Assert.Equal(new object[] { first, second }, channels.Cast<object>());
        }

        [Fact]
        public void GroupingStagesWithAnUnselectedChannelBetweenThemIsRefusedWithAMessage()
        {
            DataflowEditingContext editing = Design();
            string shown = null;
            // A Windows Forms timer polls every 100 ms for an open form holding a control named
            // message. It records that text and closes the form, which lets the modal message
            // shown during Run return.
            var closer = new Timer { Interval = 100 };
            closer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Controls.Find("message", true).Any());
                if (box != null)
                {
                    shown = box.Controls.Find("message", true).Single().Text;
                    box.Close();
                }
            };

            closer.Start();
            // Embedding the two stages without the channel between them is expected to show the
            // refusal and change nothing: three nodes remain and there is no embedded flow.
            Run(editing, SourceAndTransform(editing, false), "Selection.Embed");
            // Stopped once Run returns, so the timer does not close any later form.
            closer.Stop();

            Assert.StartsWith("The selected stages cannot be grouped", shown);
            Assert.Equal(3, editing.Dataflow.Structure.Nodes.Length);
            Assert.False(editing.Dataflow.HasEmbeddedFlow());

            // With the channel selected too, the same command groups both stages into one
            // embedded-flow stage. The sink still receives id, name and city through it.
            Run(editing, SourceAndTransform(editing, true), "Selection.Embed");

            Stage embedded = editing.Dataflow.Structure.Nodes.OfType<Stage>().Single(s => s.IsEmbeddedFlow);
            Assert.Equal(new[] { "ReadSampleRows", "UppercaseField" }, embedded.ChildDataflow.Structure.Nodes.OfType<Stage>().Select(n => n.Name).OrderBy(n => n));
            Stage sink = StageOf(editing, "WriteRows");
            Assert.Equal(new[] { "id", "name", "city" }, Names(sink.GetInputFields(sink.InputPorts[0].ID)));
        }

        [Fact]
        public void UngroupingAnEmbeddedFlowPutsItsStagesBackAndClosesItsWindow()
        {
            // Fetching MainForm creates it before editor.New opens a window, and the test later
            // reaches that window's MdiParent.
            context.GetObject("MainForm");
            DataflowEditorForm form = editor.New();
            DataflowEditingContext editing = Design(form.Context);
            Run(editing, SourceAndTransform(editing, true), "Selection.Embed");
            Stage embedded = editing.Dataflow.Structure.Nodes.OfType<Stage>().Single(s => s.IsEmbeddedFlow);
            // Finds the open editor windows whose context has this flow's context as Root, which
            // is how a window for the embedded flow is recognized.
            Func<DataflowEditorForm[]> embeddedWindows = () => form.MdiParent.MdiChildren.OfType<DataflowEditorForm>().Where(f => f.Context.Root == editing).ToArray();
            // Opening the embedded flow is expected to add exactly one such window. Ungrouping is
            // expected to close it and put the three stages back.
            Run(editing, embedded, "Stage.OpenEmbeddedFlow");
            Assert.Single(embeddedWindows());

            Run(editing, embedded, "Stage.UngroupEmbeddedFlow");

            Assert.Empty(embeddedWindows());
            Assert.Equal(new[] { "ReadSampleRows", "UppercaseField", "WriteRows" }, editing.Dataflow.Structure.Nodes.OfType<Stage>().Select(s => s.Name).OrderBy(n => n));
            // Dirty is cleared before the window is closed, so Close meets a window with nothing
            // unsaved.
            form.Dirty = false;
            form.Close();
        }

        [Fact]
        public void UngroupingPutsBackTheOutsideChannelsOfAGroupWhoseFirstPortsAreUnlinked()
        {
            context.GetObject("MainForm");
            DataflowEditorForm form = editor.New();
            DataflowEditingContext editing = Design(form.Context);
            var converter = (DataflowConverter)context.GetObject("DataflowConverter");
            // A spare UppercaseField with no links. Grouping it with the linked transform makes a
            // group whose first stage's ports are unlinked.
            CanvasNode spare = editing.Add(converter.CreateStage("UppercaseField"), new PointF(150, 0));
            // The selection is passed as drawn objects and holds no channel.
            Run(editing, new[] { spare, Drawn(editing, StageOf(editing, "UppercaseField")) }, "Selection.Embed");
            Stage embedded = editing.Dataflow.Structure.Nodes.OfType<Stage>().Single(s => s.IsEmbeddedFlow);

            Run(editing, embedded, "Stage.UngroupEmbeddedFlow");

            // After ungrouping, exactly the transform's two outside channels are expected back,
            // source to transform and transform to sink, with none touching the spare stage.
            Assert.Equal(new[] { "ReadSampleRows>UppercaseField", "UppercaseField>WriteRows" }, editing.Dataflow.Structure.Channels.Select(c => ((Stage)c.FromPort.DataflowNode).Name + ">" + ((Stage)c.ToPort.DataflowNode).Name).OrderBy(n => n));
            form.Dirty = false;
            form.Close();
        }

        [Fact]
        public void TwoLinkedStagesCopiedAndPastedComeAsANewLinkedPairWithUniqueNames()
        {
            DataflowEditingContext editing = Design();
            // Ids of every node and channel before the paste, used to check that the pasted
            // objects get new ones.
            string[] ids = editing.Dataflow.Structure.Nodes.Select(n => n.ID).Concat(editing.Dataflow.Structure.Channels.Select(c => c.ID)).ToArray();
            // Dirty is cleared so the asserts show that copying leaves the flow unchanged and
            // pasting changes it.
            editing.Dirty = false;

            Run(editing, SourceAndTransform(editing, true), "Selection.Copy");
            Assert.False(editing.Dirty);
            // Sets where Run reports the canvas click, so the paste happens at (50, 200).
            editing.Canvas.PointClicked = new Point(50, 200);
            Run(editing, editing.Canvas, "Canvas.Paste");

            Assert.True(editing.Dirty);
            // The clipboard helper from the context exposes the stages made by the last paste.
            List<Stage> pasted = ((StageClipboardHelper)context.GetObject("StageClipboardHelper")).PastedStages;
            Assert.Equal(2, pasted.Count);
            Assert.Equal(5, editing.Dataflow.Structure.Nodes.Length);
            // Five nodes in all (three designed, two pasted), and five distinct names, so the
            // copies were renamed rather than given ReadSampleRows and UppercaseField again.
            Assert.Equal(5, editing.Dataflow.Structure.Nodes.OfType<Stage>().Select(s => s.Name).Distinct().Count());
            // Exactly one channel leaves a pasted stage, and it ends at the pasted UppercaseField,
            // so the copied channel was rewired to the copies. With the originals' two links,
            // three are drawn.
            Channel link = editing.Dataflow.Structure.Channels.Single(c => pasted.Contains(c.FromPort.DataflowNode));
            Assert.Same(pasted.Single(s => s.DescriptorName == "UppercaseField"), link.ToPort.DataflowNode);
            Assert.Empty(pasted.Select(s => s.ID).Concat(new[] { link.ID }).Intersect(ids));
            Assert.Equal(3, editing.Canvas.CanvasObjects.OfType<ICanvasLink>().Count());
            Stage copy = pasted.Single(s => s.DescriptorName == "UppercaseField");
            // The pasted transform receives id, name and city, so the pasted source kept its
            // settings.
            Assert.Equal(new[] { "id", "name", "city" }, Names(copy.GetInputFields(copy.InputPorts[0].ID)));
        }

        [Fact]
        public void ADefinitionConvertedToADataflowAndBackGivesTheSameXml()
        {
            DataflowEditingContext editing = Design();
            // The flow is grouped first, so the round trip also covers an embedded flow.
            Run(editing, SourceAndTransform(editing, true), "Selection.Embed");
            var converter = (DataflowConverter)context.GetObject("DataflowConverter");
            DataflowDefinition definition = (DataflowDefinition)editing.ToFlowDefinition();

            // ToDataflow followed by ToDefinition must give back XML identical to the original.
            // The Contains check shows the source's settings are part of that XML, rather than
            // being dropped from both sides.
            string again = Xml(converter.ToDefinition(converter.ToDataflow(definition)));

            Assert.Equal(Xml(definition), again);
            Assert.Contains("read-sample-rows", again);
        }
    }
}

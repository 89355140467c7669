/*
 * Designs three-stage dataflows in editor windows of the main form and puts inspection points on
 * channels by firing the events the context menu fires. It then runs inspections and reads each
 * point's records and the pane's title from the docked Data inspection pane. Further tests move,
 * rename and delete points, and check the messages shown when inspection fails or is refused. They
 * also cover layout files written to the per-user settings folder and how LocalFileManager reports
 * a file it cannot send. Each instance owns a temp folder and its editor forms. Dispose closes the
 * forms, deletes the folder and removes the Prefix-named layout files.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Elvizo.IXNEDEX.ApplicationShell;
using Elvizo.IXNEDEX.ApplicationShell.Docking;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.CM;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Events;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Events;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.UI;
using Elvizo.IXNEDEX.Common.Applications.FileProcessor;
using Elvizo.IXNEDEX.Common.Applications.FileProcessor.ExceptionListener;
using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Dataflows;
using Elvizo.IXNEDEX.Dataflows.BuiltIns;
using Elvizo.IXNEDEX.Dataflows.Conversion;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.Dataflows.Stages.Models;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Spring.Context;
using Xunit;

namespace Elvizo.IXNEDEX.Tests
{
    /// <summary>
    /// The Data inspection pane (App.config) on dataflows opened by the editor in the main window:
    /// inspection points put on channels from their context-menu events, inspections run on the
    /// server stand-in, and the records of each point in the pane's grids.
    /// </summary>
    public class InspectionTests : IDisposable
    {
        /// <summary>
        /// Every flow ID starts with this prefix. Layout files are named after the flow ID, so
        /// Dispose's file pattern only matches this class's layouts.
        /// </summary>
        private const string Prefix = "TestInspect";

        private readonly IApplicationContext context = (IApplicationContext)ConfigurationManager.GetSection("spring/context");
        private readonly DataflowEditor editor;
        private readonly IEventMediator mediator;
        private readonly List<DataflowEditorForm> forms = new List<DataflowEditorForm>();
        /// <summary>
        /// A new GUID per instance, so tests never share or reuse a folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "inspect-" + Guid.NewGuid().ToString("N"));

        public InspectionTests()
        {
            ServiceFacade.Instance.SignIn("localhost", "8080", "admin", "ixnedex", false);
            // The main window is resolved before the editor and the mediator, only for its
            // creation. PaneTitle later walks up to the dock window that hosts the pane.
            context.GetObject("MainForm");
            editor = (DataflowEditor)context.GetObject("DataflowEditor");
            mediator = (IEventMediator)context.GetObject("EventMediator");
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            foreach (DataflowEditorForm form in forms)
            {
                // Every test changes its form, so Dirty is reset before Close.
                form.Dirty = false;
                form.Close();
                form.Dispose();
            }
            Directory.Delete(folder, true);
            // Layouts are named <flow ID>.<channel ID>.layout.config, so the prefix pattern covers
            // every layout these tests wrote.
            foreach (string layout in Directory.GetFiles(SettingsFolder, Prefix + "*.layout.config"))
            {
                File.Delete(layout);
            }
        }

        private static string SettingsFolder
        {
            // The folder of the per-user (roaming and local) configuration file, where the layout
            // files are kept.
            get { return Path.GetDirectoryName(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath); }
        }

        private InspectionControl Pane
        {
            // The InspectPane object is a dock pane. Its Control is the inspection control that
            // the grids are searched in.
            get { return (InspectionControl)((IDockPane)context.GetObject("InspectPane")).Control; }
        }

        /// <summary>The grid of the pane whose title is the point's name.</summary>
        private UltraGrid Grid(string title)
        {
            // Single throws unless exactly one grid has this title, so two points with the same
            // name would fail here.
            return Descendants(Pane).OfType<InspectionGridControl>().Single(g => g.GridTitle == title).InspectionGrid;
        }

        /// <summary>The title of the pane as the main window docks it.</summary>
        private string PaneTitle
        {
            get
            {
                Control control = Pane;
                // Walks up through parents until it reaches the DockableWindow. If the pane is not
                // inside one, Parent becomes null and the loop throws.
                while (!(control is DockableWindow))
                {
                    control = control.Parent;
                }
                // The title is read from the owner's InspectDockPane entry, not from the
                // inspection control.
                return ((DockableWindow)control).Owner.ControlPanes["InspectDockPane"].Text;
            }
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            // Depth-first order: each control comes before its own children, across every nesting
            // level.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        /// <summary>A dataflow window: source → Uppercase Field (of "name") → Write Rows, the source reading the file given.</summary>
        private DataflowEditingContext Design(string id, string sourceSettings)
        {
            // Each new editor form is recorded so that Dispose can close it.
            DataflowEditorForm form = editor.New();
            forms.Add(form);
            DataflowEditingContext editing = form.Context;
            editing.FlowID = Prefix + id;
            var converter = (DataflowConverter)context.GetObject("DataflowConverter");
            CanvasNode source = editing.Add(FlowCommandTests.Configured(converter.CreateStage("ReadSampleRows"), sourceSettings), new PointF(10, 20));
            CanvasNode transform = editing.Add(FlowCommandTests.Configured(converter.CreateStage("UppercaseField"), "<uppercase-field field=\"name\" />"), new PointF(150, 20));
            CanvasNode sink = editing.Add(FlowCommandTests.Configured(converter.CreateStage("WriteRows"), "<write-rows file=\"output/" + Prefix + id + ".csv\" />"), new PointF(300, 40));
            // Every stage has exactly one incoming channel, which is what ChannelInto relies on.
            FlowCommandTests.Link(mediator, editing, source, transform);
            FlowCommandTests.Link(mediator, editing, transform, sink);
            return editing;
        }

        /// <summary>The channel into the stage, with an inspection point put on it as its context menu does.</summary>
        private CanvasInspectionPoint AddPoint(DataflowEditingContext editing, string stageName)
        {
            Channel channel = ChannelInto(editing, stageName);
            // The point is added through the same event the channel's context menu fires. It is
            // then found through the canvas link tied to the channel. Last returns the newest
            // point on that link.
            mediator.FireEvent(new InspectionPointAddEvent(channel));
            ICanvasObject link = editing.Controller.ModelViewAssociation.GetAssociatedCanvasObject(channel);
            return editing.Canvas.CanvasObjects.OfType<CanvasInspectionPoint>().Last(p => p.IsSameChannel((ICanvasLink)link));
        }

        private static Channel ChannelInto(DataflowEditingContext editing, string stageName)
        {
            // Single requires exactly one channel ending at a stage with this name, such as
            // UppercaseField or WriteRows.
            return editing.Dataflow.Structure.Channels.Single(c => ((Stage)c.ToPort.DataflowNode).Name == stageName);
        }

        private static string[] Column(UltraGrid grid, string key)
        {
            return grid.Rows.Select(r => Convert.ToString(r.Cells[key].Value)).ToArray();
        }

        [Fact]
        public void TwoPointsShowTheUpstreamRecordsFirstAndTheDownstreamOnesCorrelatedWithChangedFieldsColoured()
        {
            DataflowEditingContext editing = Design("Two", "<read-sample-rows file=\"input/customers.csv\" delimiter=\",\" />");
            // The downstream point is added first, yet the asserts below put the upstream point in
            // grid one.
            CanvasInspectionPoint downstream = AddPoint(editing, "WriteRows");
            CanvasInspectionPoint upstream = AddPoint(editing, "UppercaseField");

            // Inspects the current editor's flow, the one just designed, as the job-status assert
            // on editing.FlowID confirms.
            mediator.FireEvent(new RunInspectCurrentJobEvent());

            Assert.Equal(upstream.Text, Pane.GridOneTitle);
            Assert.Equal(downstream.Text, Pane.GridTwoTitle);
            Assert.Equal(new[] { "Ann Lee", "Bo Chan" }, Column(Grid(upstream.Text), "name"));
            UltraGrid second = Grid(downstream.Text);
            Assert.Equal(new[] { "ANN LEE", "BO CHAN" }, Column(second, "name"));
            // Green marks a cell that changed between the two points: name is uppercased and so
            // green, while city is not changed and not green.
            Assert.All(second.Rows, r => Assert.Equal(Color.Green, r.Cells["name"].Appearance.ForeColor));
            Assert.All(second.Rows, r => Assert.NotEqual(Color.Green, r.Cells["city"].Appearance.ForeColor));
            Assert.Equal("succeeded", ServiceFacade.Instance.JobService.GetJobs().First(j => j.Name == editing.FlowID).Status);

            // The title carries the flow ID and the last run's outcome. After ViewSaved it says
            // the flow has changed since that run.
            Assert.Equal("Data Inspection (" + editing.FlowID + " succeeded)", PaneTitle);
            editing.ViewSaved(null);
            Assert.Contains("changed since", PaneTitle);
        }

        [Fact]
        public void APointFollowsItsMoveAndRenameAndItsDeletionEmptiesThePane()
        {
            DataflowEditingContext editing = Design("Edit", "<read-sample-rows file=\"input/customers.csv\" delimiter=\",\" />");
            CanvasInspectionPoint point = AddPoint(editing, "UppercaseField");
            editing.Inspect();
            Assert.Equal(new[] { "Ann Lee", "Bo Chan" }, Column(Grid(point.Text), "name"));

            var sinkLink = (ICanvasLink)editing.Controller.ModelViewAssociation.GetAssociatedCanvasObject(ChannelInto(editing, "WriteRows"));
            // The position where an inspection point sits on the sink's link, used as the drop
            // target of the move.
            PointF onSinkChannel = new CanvasAlgorithms().GetInspectionPointPosition(sinkLink, false);
            var move = new ObjectMoveEvent(editing.Canvas.ID, point, point.Location, onSinkChannel, null);
            mediator.FireEvent(move);
            // The handler sets Cancel and places the point on the new channel itself. The grid
            // then shows what enters WriteRows: the uppercased names.
            Assert.True(move.Cancel);
            Assert.True(point.IsSameChannel(sinkLink));
            Assert.Equal(new[] { "ANN LEE", "BO CHAN" }, Column(Grid(point.Text), "name"));

            string oldName = point.Text;
            // The text is set before the rename event, which carries both names. Both the grid
            // title and the model name follow the new name.
            point.Text = "Upper names";
            mediator.FireEvent(new InspectionPointRenameEvent(editing.Canvas.ID, point, oldName, "Upper names"));
            Assert.Equal("Upper names", Pane.GridOneTitle);

            var model = (Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.InspectionPoint.InspectionPoint)editing.Controller.ModelViewAssociation.GetAssociatedModelObject(point);
            Assert.Equal("Upper names", model.Name);
            // Removing through the model deletes the canvas point and the model entry. The pane
            // goes back to its "Add an inspection point" prompt.
            mediator.FireEvent(new RemoveInspectionPointEvent(model));
            Assert.Empty(editing.Canvas.CanvasObjects.OfType<CanvasInspectionPoint>());
            Assert.Equal(0, editing.InspectionController.InspectionModel.NumInspectionPoints);
            Assert.Contains(Descendants(Pane).OfType<Label>(), l => l.Text.StartsWith("Add an inspection point"));
        }

        [Fact]
        public void APointEditedToAnotherPointsNameOrToNoNameKeepsItsNameAndAFreeNameRenamesItsGridAlone()
        {
            DataflowEditingContext editing = Design("Names", "<read-sample-rows file=\"input/customers.csv\" delimiter=\",\" />");
            CanvasInspectionPoint downstream = AddPoint(editing, "WriteRows");
            CanvasInspectionPoint upstream = AddPoint(editing, "UppercaseField");
            editing.Inspect();
            string upName = upstream.Text;

            // Editing the label to another point's name or to an empty name is refused. The text
            // and both grid titles stay as they were.
            upstream.TopLabel.DoEdit(null, upName, downstream.Text);
            upstream.TopLabel.DoEdit(null, upName, "");
            Assert.Equal(upName, upstream.Text);
            Assert.Equal(new[] { upName, downstream.Text }, new[] { Pane.GridOneTitle, Pane.GridTwoTitle });

            // A name no other point uses renames only this point's grid, and the model name with
            // it.
            upstream.TopLabel.DoEdit(null, upName, "Upper");
            Assert.Equal(new[] { "Upper", downstream.Text }, new[] { Pane.GridOneTitle, Pane.GridTwoTitle });
            Assert.Equal("Upper", ((Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.InspectionPoint.InspectionPoint)editing.Controller.ModelViewAssociation.GetAssociatedModelObject(upstream)).Name);
        }

        [Fact]
        public void TheRecordsOfAFileOnThisMachineAreSentToTheServerAndInspected()
        {
            string file = Path.Combine(folder, "local.csv");
            // One header line and one data row.
            File.WriteAllText(file, "id,name,city\n7,Cy Dee,Lakeside\n");
            // local="true" has the file on this machine read. Processed equal to 1 below shows its
            // single row went through the server job.
            DataflowEditingContext editing = Design("Local", "<read-sample-rows file=\"" + file + "\" delimiter=\",\" local=\"true\" />");
            CanvasInspectionPoint point = AddPoint(editing, "UppercaseField");

            editing.Inspect();

            Assert.Equal(new[] { "Cy Dee" }, Column(Grid(point.Text), "name"));
            Job job = ServiceFacade.Instance.JobService.GetJobs().First(j => j.Name == editing.FlowID);
            Assert.Equal("succeeded", job.Status);
            Assert.Equal(1, job.Processed);
        }

        [Fact]
        public void AFailedRunAndARefusedFlowShowTheServersMessage()
        {
            DataflowEditingContext failing = Design("Failing", "<read-sample-rows file=\"input/customers.csv\" delimiter=\",\" />");
            ((IStageSettingsModel)failing.Dataflow.Structure.Nodes.OfType<Stage>().Single(n => n.Name == "UppercaseField").Model).Settings = "<uppercase-field field=\"nosuch\" />";
            AddPoint(failing, "UppercaseField");

            // Answering runs Inspect and collects what it shows. Here that is the failure header,
            // a newline, and the server's reason.
            List<string> shown = FlowCommandTests.Answering(failing.Inspect);

            Assert.Equal(new[] { "The inspection of the dataflow failed.\nThe field 'nosuch' doesn't come into the stage 'UppercaseField'." }, shown);
            // The title records a failed run in the same way as a succeeded one.
            Assert.Equal("Data Inspection (" + failing.FlowID + " failed)", PaneTitle);

            DataflowEditingContext refused = Design("Refused", "<read-sample-rows file=\"input/customers.csv\" delimiter=\",\" />");
            ((IStageSettingsModel)refused.Dataflow.Structure.Nodes.OfType<Stage>().Single(n => n.Name == "WriteRows").Model).Settings = null;
            // The job count is taken before the inspection. It is equal afterwards, so the refused
            // flow never reached a job.
            int jobs = ServiceFacade.Instance.JobService.GetJobs().Length;

            shown = FlowCommandTests.Answering(refused.Inspect);

            // The refusal lists each problem as "stage: reason" after the header.
            Assert.StartsWith("The dataflow '" + refused.FlowID + "' is not valid:", shown.Single());
            Assert.Contains("WriteRows: The stage is not configured.", shown.Single());
            Assert.Equal(jobs, ServiceFacade.Instance.JobService.GetJobs().Length);
        }

        [Fact]
        public void AFlowWithAnInputIsNotInspectedWithoutInputData()
        {
            DataflowEditingContext editing = Design("Input", "<read-sample-rows file=\"input/customers.csv\" delimiter=\",\" />");
            // Adds an Input built-in, so the flow has an input and the inspection is refused
            // before any job is made.
            editing.Add(((DataflowConverter)context.GetObject("DataflowConverter")).CreateBuiltIn(true, "Input"), new PointF(10, 120));
            int jobs = ServiceFacade.Instance.JobService.GetJobs().Length;

            List<string> shown = FlowCommandTests.Answering(editing.Inspect);

            Assert.Equal(new[] { "The dataflow has inputs, and no input data was given to inspect it with." }, shown);
            Assert.Equal(jobs, ServiceFacade.Instance.JobService.GetJobs().Length);
        }

        [Fact]
        public void LayoutsAreWrittenWhenTheEditingEndsAndReadBackAndClearingThemBeforeAnyViewForgetsThem()
        {
            DataflowEditingContext editing = Design("Layout", "<read-sample-rows file=\"input/customers.csv\" delimiter=\",\" />");
            CanvasInspectionPoint point = AddPoint(editing, "UppercaseField");
            Channel channel = ChannelInto(editing, "UppercaseField");
            editing.Inspect();
            // The layout file is named after the flow and the inspected channel.
            string file = Path.Combine(SettingsFolder, editing.FlowID + "." + channel.ID + ".layout.config");

            // Ending the editing is what writes the layout file.
            editing.Dispose();

            Assert.True(File.Exists(file));
            // A fresh model for the same flow and point reads the stored layout back as a
            // non-empty stream.
            var model = new InspectionModel { DataflowID = editing.FlowID };
            model.AddInspectionPoint(point, channel);
            MemoryStream layout = model.GetLayout(point.Text);
            Assert.NotEmpty(layout.ToArray());
            model.SaveLayout(point.Text, layout);

            // Clearing and then saving deletes the file instead of writing an empty one.
            model.ClearLayouts();
            model.SaveLayouts();
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void AFileThatCantBeSentIsToldToTheListenersWithItsID()
        {
            var told = new List<Exception>();
            // The local file is written just below, so the failure asserted comes from sending it
            // and not from reading it.
            var resource = new SAL.DataTypes.FileResource { ID = "r1", LocalPath = Path.Combine(folder, "missing.csv"), Url = "http://localhost:1/files/r1" };
            File.WriteAllText(resource.LocalPath, "id\n1\n");

            // The test listener receives exactly one exception: a LocalFileProcessingException
            // carrying the resource ID r1 and wrapping a WebException.
            new LocalFileManager().ProcessLocalFiles(new[] { resource }, new IExceptionListener[] { new Listener(told), new LogExceptionListener() });

            var failure = (LocalFileProcessingException)told.Single();
            Assert.Equal("r1", failure.ID);
            Assert.IsType<WebException>(failure.InnerException);
        }

        /// <summary>
        /// Records every exception passed to it, in the order they arrive, into the list the test
        /// gave it.
        /// </summary>
        private class Listener : IExceptionListener
        {
            private readonly List<Exception> told;

            public Listener(List<Exception> told)
            {
                this.told = told;
            }

            public void OnException(Exception exception)
            {
                told.Add(exception);
            }
        }
    }
}

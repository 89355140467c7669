/*
 * Exercises the flow commands the way a user triggers them. Tests build a dataflow with Design,
 * which configures each stage's settings and links through the mediator. They then call Validate,
 * Run, the properties, an ExportEvent or the import helper, and check the validation pane, the job
 * record, the saved definition or the files written. Dialogs these commands show modally are
 * answered by Answering, a UI timer that clicks through them while the action runs, so any command
 * that can show a dialog is wrapped in it. Dispose deletes every recorded file and the
 * per-instance export folder.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Elvizo.IXNEDEX.ApplicationShell.Docking;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.CM;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing;
using Elvizo.IXNEDEX.Common.Applications.Editing;
using Elvizo.IXNEDEX.Common.Applications.Editing.Configuration;
using Elvizo.IXNEDEX.Common.Applications.Editing.Events;
using Elvizo.IXNEDEX.Common.Applications.Editing.Flows;
using Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Properties;
using Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Validation;
using Elvizo.IXNEDEX.Common.Applications.ProcessFlows.Editing;
using Elvizo.IXNEDEX.Common.Applications.ProcessFlows.Editing.Opening;
using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Controls.FileBrowser;
using Elvizo.IXNEDEX.Dataflows.Conversion;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.Dataflows.Stages.Models;
using Elvizo.IXNEDEX.Flows.FlowAccess;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Spring.Context;
using Xunit;

namespace Elvizo.IXNEDEX.Tests
{
    /// <summary>
    /// Validate, Run, Properties, Export and Import on flows of both kinds, through the editors'
    /// own objects (App.config) and the server stand-in; the dialogs are answered as a user would.
    /// </summary>
    public class FlowCommandTests : IDisposable
    {
        /// <summary>
        /// Root of the server's data folder under the test base directory; flows, jobs and written
        /// files are looked for in its flows, jobs and files subfolders.
        /// </summary>
        private static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server-data");

        private readonly IApplicationContext context = (IApplicationContext)ConfigurationManager.GetSection("spring/context");
        private readonly DataflowEditor editor;
        private readonly IEventMediator mediator;
        /// <summary>
        /// Full paths deleted in Dispose; File.Delete ignores a path that was never written.
        /// </summary>
        private readonly List<string> files = new List<string>();
        /// <summary>
        /// Made unique per test instance by a GUID, created in the constructor and deleted with its
        /// contents in Dispose.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "flow-export-" + Guid.NewGuid().ToString("N"));

        public FlowCommandTests()
        {
            ServiceFacade.Instance.SignIn("localhost", "8080", "admin", "ixnedex", false);
            editor = (DataflowEditor)context.GetObject("DataflowEditor");
            mediator = (IEventMediator)context.GetObject("EventMediator");
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            files.ForEach(File.Delete);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Read anew on each access from the ValidationPane, where the tests expect Validate and
        /// Run to publish their results.
        /// </summary>
        private ValidationResultsViewer Viewer
        {
            get { return (ValidationResultsViewer)((IDockPane)context.GetObject("ValidationPane")).Control; }
        }

        /// <summary>ReadSampleRows → UppercaseField → WriteRows, each configured; the sink linked when asked.</summary>
        private DataflowEditingContext Design(string id, bool linkSink)
        {
            DataflowEditingContext editing = editor.CreateContext(null, new FullAccess());
            editing.FlowID = id;
            var converter = (DataflowConverter)context.GetObject("DataflowConverter");
            CanvasNode source = editing.Add(Configured(converter.CreateStage("ReadSampleRows"), "<read-sample-rows file=\"input/customers.csv\" delimiter=\",\" />"), new PointF(10, 20));
            CanvasNode transform = editing.Add(Configured(converter.CreateStage("UppercaseField"), "<uppercase-field field=\"name\" />"), new PointF(150, 20));
            // Each sink writes to output/<id>.csv, so every test's run output goes to its own
            // file, which the run test looks for under files/output.
            CanvasNode sink = editing.Add(Configured(converter.CreateStage("WriteRows"), "<write-rows file=\"output/" + id + ".csv\" />"), new PointF(300, 40));
            Link(editing, source, transform);
            // With linkSink false, the sink has no input channel, which the validation test
            // expects to be reported as an error.
            if (linkSink)
            {
                Link(editing, transform, sink);
            }
            return editing;
        }

        /// <summary>
        /// Sets the settings on the stage's model and returns the same stage, so it can wrap a
        /// CreateStage call inline.
        /// </summary>
        internal static Stage Configured(Stage stage, string settings)
        {
            ((IStageSettingsModel)stage.Model).Settings = settings;
            return stage;
        }

        private void Link(DataflowEditingContext editing, CanvasNode from, CanvasNode to)
        {
            Link(mediator, editing, from, to);
        }

        /// <summary>Links an output port of a node to an input port of another as a drag on the canvas does.</summary>
        internal static void Link(IEventMediator mediator, DataflowEditingContext editing, CanvasNode from, CanvasNode to)
        {
            // Always uses the first output and first input ports, and fires LinkCreatedEvent after
            // the link is drawn, as the canvas's own linking does.
            ICanvasLink link = editing.Canvas.CreateLink(from.OutputCanvasPorts[0], to.InputCanvasPorts[0]);
            mediator.FireEvent(new LinkCreatedEvent(editing.Canvas.ID, link));
        }

        private static CanvasNode NodeOf(DataflowEditingContext editing, string name)
        {
            // Gives the drawn node of the named stage, for reading its painter or comparing it
            // with the canvas selection.
            Stage stage = editing.Dataflow.Structure.Nodes.OfType<Stage>().Single(s => s.Name == name);
            return (CanvasNode)editing.Controller.ModelViewAssociation.GetAssociatedCanvasObject(stage);
        }

        private void SaveDataflow(DataflowEditingContext editing)
        {
            // The expected file is recorded before saving, so Dispose removes it even if the save
            // or a later assertion fails.
            files.Add(Path.Combine(Data, "flows", editing.FlowID + ".dflow.xml"));
            ServiceFacade.Instance.DataFlowService.SaveDataflow((DataflowDefinition)editing.ToFlowDefinition());
        }

        /// <summary>Runs the action while the dialogs it shows are answered: the folder picker with OK, each message with the next answer (OK when none is left); gives the messages' texts.</summary>
        internal static List<string> Answering(Action action, params MessageResult[] answers)
        {
            var shown = new List<string>();
            var queue = new Queue<MessageResult>(answers);
            // A Windows Forms timer ticks on the UI thread while the action's modal dialogs pump
            // messages, so it can see and answer them. Every 100 ms it checks each visible open
            // form.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The form list is copied with ToList before anything is clicked, because clicking
                // or closing changes Application.OpenForms during the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                {
                    Control message = form.Controls.Find("message", true).FirstOrDefault();
                    if (form is OpenFileForm)
                    {
                        ((Button)form.AcceptButton).PerformClick();
                    }
                    else if (message != null)
                    {
                        shown.Add(message.Text);
                        // Answers are used in the order messages appear, with OK once none are
                        // left. The button whose Tag equals the answer is clicked; a form with no
                        // such button is closed instead.
                        MessageResult answer = queue.Count > 0 ? queue.Dequeue() : MessageResult.OK;
                        Button button = Buttons(form).FirstOrDefault(b => Equals(b.Tag, answer));
                        if (button != null)
                        {
                            button.PerformClick();
                        }
                        else
                        {
                            form.Close();
                        }
                    }
                }
            };
            timer.Start();
            // The finally block stops and disposes the timer even when the action throws, for
            // example from an assertion inside it, so no timer keeps closing forms in later tests.
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            // Message texts are returned in the order they were shown.
            return shown;
        }

        /// <summary>The flow's text without its creation and change dates, which a store sets.</summary>
        private static string WithoutDates(string text)
        {
            // Removes each CreatedDate or LastModifiedDate element with its text, so
            // "<CreatedDate>x</CreatedDate>" becomes empty. The element text must contain no '<',
            // and the closing tag may be any letters.
            return System.Text.RegularExpressions.Regex.Replace(text, "<(CreatedDate|LastModifiedDate)>[^<]*</[A-Za-z]+>", string.Empty);
        }

        private static IEnumerable<Button> Buttons(Control control)
        {
            // Collects buttons at every depth of the form, for finding the one tagged with the
            // answer.
            return control.Controls.OfType<Button>().Concat(control.Controls.Cast<Control>().SelectMany(Buttons));
        }

        [Fact]
        public void AnUnconnectedSinkIsAnErrorRowNamingItAndOnceLinkedTheFlowValidatesClean()
        {
            DataflowEditingContext editing = Design("TestValidated", false);

            // Validate(true) is expected to return false, fill the pane with one row labelled with
            // the sink's name, and flag a stage error on the sink's painter but not on the
            // transform's.
            Assert.False(editing.Validate(true));

            ValidationError error = Viewer.Results.ValidationErrors.Single();
            Assert.Equal("WriteRows", error.Label);
            Assert.Contains("has no channel", error.Error);
            Assert.True(((StatusPainter)NodeOf(editing, "WriteRows").Painter).StageError);
            Assert.False(((StatusPainter)NodeOf(editing, "UppercaseField").Painter).StageError);
            // The SelectNodeEvent and the direct SelectNode call are both made, and the sink must
            // then be the only selected canvas object.
            mediator.FireEvent(new SelectNodeEvent("WriteRows"));
            editing.SelectNode("WriteRows");
            Assert.Same(NodeOf(editing, "WriteRows"), editing.Canvas.SelectedCanvasObjects.Single());

            Link(editing, NodeOf(editing, "UppercaseField"), NodeOf(editing, "WriteRows"));
            // Once the sink is linked, a successful Validate(true) shows a message, so it runs
            // inside Answering. That message must be exactly the flow id followed by " is valid."
            List<string> shown = Answering(() => Assert.True(editing.Validate(true)));

            Assert.True(Viewer.Results.Success);
            Assert.Empty(Viewer.Results.ValidationErrors);
            Assert.False(((StatusPainter)NodeOf(editing, "WriteRows").Painter).StageError);
            Assert.Equal(new[] { "TestValidated is valid." }, shown);
        }

        [Fact]
        public void AStageWithoutSettingsIsAnErrorRow()
        {
            DataflowEditingContext editing = Design("TestUnconfigured", true);
            ((IStageSettingsModel)editing.Dataflow.Structure.Nodes.OfType<Stage>().Single(s => s.Name == "UppercaseField").Model).Settings = null;

            // The transform's settings were cleared to null, which is expected to be reported as
            // not configured on a row labelled UppercaseField.
            Assert.False(editing.Validate(false));

            ValidationError error = Viewer.Results.ValidationErrors.Single();
            Assert.Equal("UppercaseField", error.Label);
            Assert.Contains("not configured", error.Error);
        }

        [Fact]
        public void ARunGivesAJobWhoseRecordShowsTheRowsThatWentThrough()
        {
            DataflowEditingContext editing = Design("TestRun", true);
            // The sink's output/TestRun.csv lands under files in the data folder, and it is
            // recorded for deletion before the run.
            string output = Path.Combine(Data, "files", "output", "TestRun.csv");
            files.Add(output);

            RunResults results = editing.Run();

            Assert.True(results.Success);
            Assert.False(results.IsProcessFlow);
            // The job record's file is named after the execution id the run returned.
            files.Add(Path.Combine(Data, "jobs", results.ExecutionID + ".xml"));
            Job job = ServiceFacade.Instance.JobService.GetJob(results.ExecutionID);
            Assert.Equal("succeeded", job.Status);
            Assert.Equal("TestRun", job.Name);
            Assert.Equal("admin", job.User);
            Assert.True(job.Processed > 0);
            Assert.Equal(job.Processed, job.Succeeded);
            // One more line than rows processed: the written file is expected to hold a header
            // line plus one line per row.
            Assert.Equal(job.Processed + 1, File.ReadAllLines(output).Length);
            // Describe builds the text shown for a job from its id and record, and it is expected
            // to mention the status.
            Assert.Contains("succeeded", FlowCommandResponder.Describe(results.ExecutionID, job));
        }

        [Fact]
        public void AProcessFlowWithAnUnconfiguredActivityFailsValidationAndIsNotRun()
        {
            var openHelper = (ProcessFlowOpenHelper)context.GetObject("ProcessFlowOpenHelper");
            ProcessFlowEditingContext editing = openHelper.NewProcessFlow();
            // The validation pane is given to the process flow's context directly; Viewer reads
            // its results from that same pane.
            editing.ValidationPane = (IDockPane)context.GetObject("ValidationPane");
            editing.FlowID = "TestNotRun";
            editing.AddActivity("Copy File", new PointF(10, 20));
            // Job count before the run, to show afterwards that no job was created.
            int jobs = ServiceFacade.Instance.JobService.GetJobs().Length;

            RunResults results = null;
            // results is assigned inside the lambda because Answering takes an Action. Run is
            // expected to show exactly one message saying the flow was not run.
            List<string> shown = Answering(() => results = editing.Run());

            Assert.False(results.Success);
            Assert.True(results.IsProcessFlow);
            Assert.Null(results.ExecutionID);
            Assert.Equal(jobs, ServiceFacade.Instance.JobService.GetJobs().Length);
            Assert.Contains("not valid and was not run", shown.Single());
            ValidationError error = Viewer.Results.ValidationErrors.Single();
            Assert.Equal("Copy File", error.Label);
            Assert.Contains("not configured", error.Error);
        }

        [Fact]
        public void AnEditedVersionIsKeptThroughSaveAndOpenWithWhoCreatedTheFlow()
        {
            DataflowEditingContext editing = Design("TestVersioned", true);
            editing.GetFlowProperties().Version = "2.1";
            SaveDataflow(editing);

            IFlowProperties opened = editor.CreateContext(ServiceFacade.Instance.DataFlowService.GetDataflow("TestVersioned"), new FullAccess()).GetFlowProperties();

            Assert.Equal("2.1", opened.Version);
            // Expected to be the signed-in user, which the test never sets itself.
            Assert.Equal("admin", opened.CreatedBy);
            Assert.Equal("admin", opened.LastModifiedBy);
            // A creation time within the last five minutes shows that the store set it on save.
            Assert.True(opened.CreatedDate > DateTime.Now.AddMinutes(-5));

            var openHelper = (ProcessFlowOpenHelper)context.GetObject("ProcessFlowOpenHelper");
            ProcessFlowEditingContext process = openHelper.NewProcessFlow();
            process.FlowID = "TestVersionedProcess";
            process.AddActivity("Run Job", new PointF(10, 20));
            process.GetFlowProperties().Version = "3";
            // Process flows are stored as .pflow.xml and dataflows as .dflow.xml, and this path is
            // recorded for Dispose.
            files.Add(Path.Combine(Data, "flows", "TestVersionedProcess.pflow.xml"));
            ServiceFacade.Instance.ProcessflowService.SaveProcessFlow((ProcessFlowDefinition)process.ToFlowDefinition());
            var reopened = (ProcessFlowEditingContext)openHelper.OpenProcessFlow(ServiceFacade.Instance.ProcessflowService.GetProcessFlow("TestVersionedProcess"), new FullAccess());
            Assert.Equal("3", reopened.GetFlowProperties().Version);
            Assert.Equal("admin", reopened.GetFlowProperties().CreatedBy);

            // ReadOnly is set before Initialize. The viewer is then expected to disable the
            // version field while still showing who created the flow.
            var viewer = new PropertiesViewer { ReadOnly = true };
            viewer.Initialize(opened);
            Assert.False(viewer.Controls.Find("versionValue", true).Single().Enabled);
            Assert.Equal("admin", viewer.Controls.Find("createdByValue", true).Single().Text);
        }

        [Fact]
        public void ExportWritesTheFileAndASecondExportAsksBeforeOverwriting()
        {
            DataflowEditingContext editing = Design("TestExported", true);
            SaveDataflow(editing);
            string file = Path.Combine(folder, "TestExported.DFlow");
            // Export writes into Settings.Default.DefaultPath. Save persists the setting beyond
            // the test, so the old value is put back and saved again in the finally block.
            string before = Settings.Default.DefaultPath;
            Settings.Default.DefaultPath = folder;
            Settings.Default.Save();
            try
            {
                // The first export shows no message, and the file holds exactly the server's
                // export text.
                Assert.Empty(Answering(() => mediator.FireEvent(new ExportEvent("TestExported", FlowTypes.Flow.Dataflow))));
                Assert.Equal(ServiceFacade.Instance.DataFlowService.ExportDataflowByID("TestExported"), File.ReadAllText(file));

                // The file is overwritten with a marker so the next exports show whether they
                // replaced it: answering No keeps "older", and answering Yes writes the export
                // again.
                File.WriteAllText(file, "older");
                List<string> shown = Answering(() => mediator.FireEvent(new ExportEvent("TestExported", FlowTypes.Flow.Dataflow)), MessageResult.No);
                Assert.Contains("exists", shown.Single());
                Assert.Equal("older", File.ReadAllText(file));

                Answering(() => mediator.FireEvent(new ExportEvent("TestExported", FlowTypes.Flow.Dataflow)), MessageResult.Yes);
                Assert.Equal(ServiceFacade.Instance.DataFlowService.ExportDataflowByID("TestExported"), File.ReadAllText(file));
            }
            finally
            {
                Settings.Default.DefaultPath = before;
                Settings.Default.Save();
            }
        }

        [Fact]
        public void AnImportedFileGivesBackTheSameFlowAndADamagedFileIsRefused()
        {
            DataflowEditingContext editing = Design("TestImported", true);
            SaveDataflow(editing);
            string text = ServiceFacade.Instance.DataFlowService.ExportDataflowByID("TestImported");
            string file = Path.Combine(folder, "TestImported.DFlow");
            File.WriteAllText(file, text);
            // The stored flow is deleted, so the import rather than the earlier save is what
            // recreates it. Its path is already in files from SaveDataflow.
            File.Delete(Path.Combine(Data, "flows", "TestImported.dflow.xml"));
            var importExport = new FlowFileImportExport(FlowTypes.Flow.Dataflow) { EventMediator = mediator };

            List<FlowInfo> imported = importExport.Import(new[] { file });

            Assert.Equal("TestImported", imported.Single().FlowId);
            Assert.Equal(FlowTypes.Flow.Dataflow, imported.Single().FlowType);
            // Compared without dates, so every other part of the export must come back unchanged.
            Assert.Equal(WithoutDates(text), WithoutDates(ServiceFacade.Instance.DataFlowService.ExportDataflowByID("TestImported")));

            string damaged = Path.Combine(folder, "Damaged.DFlow");
            // A truncated definition: the import is expected to return an empty list and show one
            // message naming the file.
            File.WriteAllText(damaged, "<DataflowDefinition><Nodes>");
            List<string> shown = Answering(() => imported = importExport.Import(new[] { damaged }));

            Assert.Empty(imported);
            Assert.Contains("Damaged.DFlow", shown.Single());
            Assert.Contains("not a dataflow", shown.Single());
        }
    }
}

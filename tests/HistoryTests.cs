/*
 * Builds dataflows and a process flow, runs them on the signed-in server, and checks what the Job
 * History and Process Flow History grids, the Analysis pane tabs and the JobMonitor report. Every
 * flow ID used here starts with TestHistory. Dispose removes those jobs' XML records, the files
 * their resource bundles name, and the saved flow files, so each test starts clean. The helpers
 * work as a chain: Dataflow builds and saves a two-stage flow, Shown docks a tool in a form and
 * returns its master grid, Children selects a master row and returns the matching detail grid, and
 * Column reads a column as strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Common.Applications.Analysis;
using Elvizo.IXNEDEX.Common.Applications.Analysis.Manager;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing;
using Elvizo.IXNEDEX.Common.Applications.Execution.History;
using Elvizo.IXNEDEX.Common.Applications.ProcessFlows.Editing;
using Elvizo.IXNEDEX.Common.Applications.ProcessFlows.Editing.Opening;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Dataflows.Conversion;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.Flows.FlowAccess;
using Elvizo.IXNEDEX.ProcessFlows.Activities;
using Elvizo.IXNEDEX.ProcessFlows.Transitions.Conditions;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Spring.Context;
using Xunit;

namespace Elvizo.IXNEDEX.Tests
{
    /// <summary>
    /// The Job History and Process Flow History tools over runs made through the editors and
    /// the server stand-in; the Analysis pane's tabs and the job monitor.
    /// </summary>
    public class HistoryTests : IDisposable
    {
        /// <summary>
        /// Dispose deletes from the jobs, files and flows folders under this directory, which is
        /// how the cleanup reaches what the server keeps.
        /// </summary>
        private static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server-data");

        /// <summary>
        /// Every GetObject name used below must be defined in the spring/context section of the
        /// configuration.
        /// </summary>
        private readonly IApplicationContext context = (IApplicationContext)ConfigurationManager.GetSection("spring/context");
        private readonly IEventMediator mediator;
        private readonly Form form = new Form();

        public HistoryTests()
        {
            // xUnit makes a new instance per test, so each test opens its own session before any
            // ServiceFacade call.
            ServiceFacade.Instance.SignIn("localhost", "8080", "admin", "ixnedex", false);
            mediator = (IEventMediator)context.GetObject("EventMediator");
        }

        public void Dispose()
        {
            form.Dispose();
            // Job names equal the flow IDs, as the Name column asserts show, so this matches
            // exactly the jobs these tests ran.
            foreach (Job job in ServiceFacade.Instance.JobService.GetJobs().Where(j => j.Name.StartsWith("TestHistory")))
            {
                File.Delete(Path.Combine(Data, "jobs", job.ID + ".xml"));
                // A bundle's source is relative to the files folder, for example
                // output/TestHistoryA.csv.
                Array.ForEach(job.resourceBundles, b => File.Delete(Path.Combine(Data, "files", b.source)));
            }
            // Saved flows are found by file name, with the same prefix as the jobs.
            Array.ForEach(Directory.GetFiles(Path.Combine(Data, "flows"), "TestHistory*"), File.Delete);
        }

        /// <summary>A saved dataflow that reads the sample rows and writes them to output/&lt;id&gt;.csv.</summary>
        private DataflowEditingContext Dataflow(string id)
        {
            // FullAccess allows every permission, so the Add and link edits that follow are not
            // refused.
            var editing = ((DataflowEditor)context.GetObject("DataflowEditor")).CreateContext(null, new FullAccess());
            editing.FlowID = id;
            var converter = (DataflowConverter)context.GetObject("DataflowConverter");
            // Source on the left and sink to its right, joined by a single link. The sink's file
            // name carries the flow ID, so each job's output bundle can be told apart.
            CanvasNode source = editing.Add(FlowCommandTests.Configured(converter.CreateStage("ReadSampleRows"), "<read-sample-rows file=\"input/customers.csv\" />"), new PointF(10, 20));
            CanvasNode sink = editing.Add(FlowCommandTests.Configured(converter.CreateStage("WriteRows"), "<write-rows file=\"output/" + id + ".csv\" />"), new PointF(200, 20));
            FlowCommandTests.Link(mediator, editing, source, sink);
            // Saved on the server so that a Run Job activity can name it later, as TestHistoryC is
            // named through jobName.
            ServiceFacade.Instance.DataFlowService.SaveDataflow((DataflowDefinition)editing.ToFlowDefinition());
            return editing;
        }

        /// <summary>
        /// Showing the form and pumping messages with DoEvents lets the tool's load-time work fill
        /// its grids before they are read. Single throws unless exactly one control carries the
        /// table name.
        /// </summary>
        private DataGridView Shown(HistoryTool tool, string table)
        {
            form.Controls.Add(tool);
            form.Show();
            Application.DoEvents();
            return (DataGridView)tool.Controls.Find(table, true).Single();
        }

        private static string[] Column(DataGridView grid, string column)
        {
            // Convert.ToString turns null and DBNull cells into an empty string, which is why
            // empty Finished cells compare equal to "".
            return grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[column].Value)).ToArray();
        }

        private static DataGridView Children(DataGridView grid, string table, string column, string key)
        {
            // Setting CurrentCell selects the master row. The detail grid is searched from the
            // grandparent, because it is a sibling of the master grid rather than a child of it.
            // Single throws if the key matches no row or several rows.
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => Convert.ToString(r.Cells[column].Value) == key).Cells[0];
            return (DataGridView)grid.Parent.Parent.Controls.Find(table, true).Single();
        }

        /// <summary>
        /// The test waits on Notified, so Notify may run on another thread. The lock keeps Jobs
        /// consistent while it is written there.
        /// </summary>
        private class Observer : IJobResultObserver
        {
            public readonly List<string> Jobs = new List<string>();
            public readonly ManualResetEventSlim Notified = new ManualResetEventSlim();

            public void Notify(JobResult result)
            {
                lock (Jobs) Jobs.Add(result.id);
                Notified.Set();
            }
        }

        [Fact]
        public void AnAnalysisToolOpensInOneTabThatItsMenuEntrySelectsAgainAndThePaneClosesTabByTab()
        {
            // The controller is resolved only so that it exists before the tool events are fired.
            // Its return value is not used.
            var pane = (AnalysisPaneControl)context.GetObject("AnalysisPaneControl");
            context.GetObject("AnalysisToolController");

            mediator.FireEvent(new ShowExternalToolEvent("JobHistory"));
            mediator.FireEvent(new ShowExternalToolEvent("ProcessFlowHistory"));
            // Showing JobHistory a second time adds no new tab. It only selects the existing one
            // again, as the next two asserts show.
            mediator.FireEvent(new ShowExternalToolEvent("JobHistory"));

            Assert.Equal(new[] { "JobHistory", "ProcessFlowHistory" }, pane.TabPages.Cast<TabPage>().Select(t => t.Name));
            Assert.Equal("JobHistory", pane.TabControl.SelectedTab.Name);
            var closing = (Elvizo.IXNEDEX.Controls.IDockCloseStrategy)context.GetObject("AnalysisViewController");
            // Each CanClose call closes the selected tab. The first call closes JobHistory and
            // returns false because ProcessFlowHistory is still open. The second closes the last
            // tab and returns true.
            Assert.False(closing.CanClose());
            Assert.Equal(new[] { "ProcessFlowHistory" }, pane.TabPages.Cast<TabPage>().Select(t => t.Name));
            Assert.True(closing.CanClose());
            Assert.Empty(pane.TabPages);
        }

        [Fact]
        public void TheJobMonitorTellsTheObserversOfASucceededJobAndDropsAFailedOne()
        {
            // A correctly configured flow, so its run succeeds and its job counts as succeeded.
            string succeeded = Dataflow("TestHistoryMonitored").Run().ExecutionID;
            DataflowEditingContext broken = Dataflow("TestHistoryBroken");
            ((Elvizo.IXNEDEX.Dataflows.Stages.Models.IStageSettingsModel)broken.Dataflow.Structure.Nodes.OfType<Elvizo.IXNEDEX.Dataflows.Stages.Stage>().Single(n => n.Name == "ReadSampleRows").Model).Settings = "<read-sample-rows file=\"input/customers.csv.missing\" />";
            // The source now reads a file that does not exist, and the flow is saved again. Its
            // run therefore ends with the status "failed", which is asserted before the monitor is
            // used.
            ServiceFacade.Instance.DataFlowService.SaveDataflow((DataflowDefinition)broken.ToFlowDefinition());
            string failed = broken.Run().ExecutionID;
            Assert.Equal("failed", ServiceFacade.Instance.JobService.GetJobStatus(failed));
            var monitor = new JobMonitor();
            Observer told = new Observer(), dropped = new Observer();

            // The failed job is registered first, and its observer must end up with nothing.
            monitor.AddJobToMonitor(failed, new List<IJobResultObserver> { dropped });
            monitor.AddJobToMonitor(succeeded, new List<IJobResultObserver> { told });
            monitor.Invoke();

            // The notification may come after Invoke returns. Wait gives up after 5 seconds, so a
            // missing notice fails the assert instead of hanging the test.
            Assert.True(told.Notified.Wait(5000));
            Assert.Equal(new[] { succeeded }, told.Jobs);
            Assert.Empty(dropped.Jobs);
        }

        [Fact]
        public void TheJobHistoryListsTheJobsWithTheFilesTheyWroteAndItsFilterNarrowsThem()
        {
            Assert.True(Dataflow("TestHistoryA").Run().Success);
            Assert.True(Dataflow("TestHistoryB").Run().Success);
            var tool = new JobHistoryTool();
            DataGridView jobs = Shown(tool, "Job");

            Assert.Contains("TestHistoryA", Column(jobs, "Name"));
            Assert.Contains("TestHistoryB", Column(jobs, "Name"));
            // Selecting TestHistoryA's row shows one bundle per file the job wrote: its output
            // path and the type delimited.
            DataGridView files = Children(jobs, "ResourceBundles", "Name", "TestHistoryA");
            Assert.Equal(new[] { "output/TestHistoryA.csv" }, Column(files, "Source"));
            Assert.Equal(new[] { "delimited" }, Column(files, "Type"));

            ((FilterTextControl)tool.Controls.Find("filter", true).Single()).FilterText = "historya";
            ((Button)tool.Controls.Find("refresh", true).Single()).PerformClick();
            // The lower-case "historya" still keeps TestHistoryA, so the filter ignores case and
            // matches part of a name. It is applied on the refresh click, not when the text is
            // set.
            Assert.Equal(new[] { "TestHistoryA" }, Column(jobs, "Name"));

            ((FilterTextControl)tool.Controls.Find("filter", true).Single()).FilterText = "";
            ((Button)tool.Controls.Find("refresh", true).Single()).PerformClick();
            // With an empty filter, every server job that has at least one resource bundle is
            // listed again, in the server's order.
            Assert.Equal(ServiceFacade.Instance.JobService.GetJobs().Where(j => j.resourceBundles.Length > 0).Select(j => j.Name), Column(jobs, "Name"));
        }

        [Fact]
        public void AProcessFlowRunShowsEachActivitysStateAndACopyHistoryKeepsOnlyItsCopies()
        {
            // Saved only so that the Run Job activity below can run it by the name TestHistoryC.
            Dataflow("TestHistoryC");
            ProcessFlowEditingContext editing = ((ProcessFlowOpenHelper)context.GetObject("ProcessFlowOpenHelper")).NewProcessFlow();
            editing.FlowID = "TestHistoryFlow";
            CanvasNode run = editing.AddActivity("Run Job", new PointF(0, 0));
            CanvasNode copy = editing.AddActivity("Copy File", new PointF(100, 0));
            CanvasNode onFailure = editing.AddActivity("Copy File", new PointF(100, 100));
            // Each link is made on the canvas and then announced with LinkCreatedEvent, so the
            // flow model gains a transition. The third activity's single input transition is read
            // later.
            mediator.FireEvent(new LinkCreatedEvent(editing.Canvas.ID, editing.Canvas.CreateLink(run.OutputCanvasPorts[0], copy.InputCanvasPorts[0])));
            mediator.FireEvent(new LinkCreatedEvent(editing.Canvas.ID, editing.Canvas.CreateLink(run.OutputCanvasPorts[0], onFailure.InputCanvasPorts[0])));
            // Indexing assumes the activities come back in the order they were added (run, copy,
            // onFailure), which the ActivityName assert confirms.
            Activity[] activities = editing.Flow.Structure.OfType<Activity>().ToArray();
            ((IActivityOptions)activities[0].Metadata.ActivityWrapperModel.InnerModel).Options = new Hashtable { { "jobName", "TestHistoryC" } };
            ((IActivitySettings)activities[1].Metadata.ActivityWrapperModel.InnerModel).Settings = "<copy-file overwrite=\"true\" pattern=\"output/TestHistoryC.csv\" />";
            ((IActivitySettings)activities[2].Metadata.ActivityWrapperModel.InnerModel).Settings = "<copy-file overwrite=\"true\" pattern=\"*.csv\" />";
            // Only the failure branch is conditional. The job succeeds, so this copy is "not run"
            // while the other copy runs.
            activities[2].InputTransitions.Single().Metadata.TransitionModel.Condition = new ComplexTransitionCondition { Condition = "failed" };
            string id = editing.Run().ExecutionID;

            DataGridView runs = Shown(new ProcessFlowHistoryTool(), "ProcessFlowStatus");
            // The run's row is found by its execution ID among every process-flow run the server
            // lists.
            Assert.Equal("succeeded", runs.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["ProcessID"].Value == id).Cells["State"].Value);
            DataGridView states = Children(runs, "ActivityStatus", "ProcessID", id);
            Assert.Equal(activities.Select(a => a.Name), Column(states, "ActivityName"));
            Assert.Equal(new[] { "succeeded", "succeeded", "not run" }, Column(states, "State"));
            // All three Finished cells read "" after Convert.ToString.
            Assert.Equal(new[] { "", "", "" }, Column(states, "Finished"));

            // A copy-only strategy keeps just this run, whose result still holds both its
            // delimited and copy bundles. PostQueryFilter then drops the non-copy bundle, leaving
            // only copies/TestHistoryC.csv.
            var copies = new ResourceBasedJobHistoryStrategy { ResourceTypes = new[] { "copy" } };
            JobResultCollection results = ServiceFacade.Instance.JobService.GetJobResults(copies.BaseJoin, copies.BaseFilter, "TestHistory");
            Assert.Equal(new[] { id }, results.Select(j => j.id));
            Assert.Equal(new[] { "delimited", "copy" }, results[0].resourceBundles.Select(b => b.type));
            Assert.Equal(new[] { "copies/TestHistoryC.csv" }, copies.PostQueryFilter(results)[0].resourceBundles.Select(b => b.source));
        }
    }
}

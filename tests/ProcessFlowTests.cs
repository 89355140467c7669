/*
 * Tests the process-flow editor through objects taken from the Spring application context
 * configured in App.config, rather than objects built by hand, so the editor's wiring is exercised
 * too. xUnit makes a new instance for each test: the constructor signs in and fetches
 * ProcessFlowOpenHelper, each test builds a flow in a ProcessFlowEditingContext, and Dispose
 * deletes the files of any flows that test saved. Round trips go through SaveAndOpen, which sends
 * the flow definition to the process-flow service and opens what the service returns. Canvas
 * actions such as linking and renaming are driven by firing the events the canvas would fire.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Common.Applications.ProcessFlows.Editing;
using Elvizo.IXNEDEX.Common.Applications.ProcessFlows.Editing.Opening;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.Flows.FlowAccess;
using Elvizo.IXNEDEX.ProcessFlows;
using Elvizo.IXNEDEX.ProcessFlows.Activities;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Input;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Output;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Targets;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Validation;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI;
using Elvizo.IXNEDEX.ProcessFlows.Events;
using Elvizo.IXNEDEX.ProcessFlows.Transitions;
using Elvizo.IXNEDEX.ProcessFlows.Transitions.Conditions;
using Elvizo.IXNEDEX.Managers.Naming;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Spring.Context;
using Xunit;

namespace Elvizo.IXNEDEX.Tests
{
    /// <summary>
    /// The process flows with their editor: flows designed on the canvas through the program's own
    /// objects (App.config), saved to the server stand-in and opened again.
    /// </summary>
    public class ProcessFlowTests : IDisposable
    {
        /// <summary>
        /// Read from the configuration file's spring/context section; every configured object the
        /// tests use, such as the event mediator and the toolbox pane, comes from here.
        /// </summary>
        private readonly IApplicationContext context = (IApplicationContext)ConfigurationManager.GetSection("spring/context");
        /// <summary>
        /// Makes new, empty editing contexts and opens saved flows.
        /// </summary>
        private readonly ProcessFlowOpenHelper openHelper;
        /// <summary>
        /// Filled by SaveAndOpen before it saves, so Dispose cleans up even when a later step
        /// fails.
        /// </summary>
        private readonly List<string> saved = new List<string>();

        public ProcessFlowTests()
        {
            // Signs in before any object is taken from the context and before any flow is saved.
            ServiceFacade.Instance.SignIn("localhost", "8080", "admin", "ixnedex", false);
            openHelper = (ProcessFlowOpenHelper)context.GetObject("ProcessFlowOpenHelper");
        }

        public void Dispose()
        {
            foreach (string id in saved)
            {
                // A saved flow is a file named after its id with .pflow.xml, in server-data/flows
                // under the test's base directory.
                File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server-data", "flows", id + ".pflow.xml"));
            }
        }

        private static Activity ActivityOf(ProcessFlowEditingContext editing, string name)
        {
            // Single throws unless exactly one activity has this name, so use it only where the
            // name is unique in the flow.
            return editing.Flow.Structure.OfType<Activity>().Single(a => a.Name == name);
        }

        /// <summary>Links two nodes as the canvas's linking tool does: the link, then its event.</summary>
        private Transition Link(ProcessFlowEditingContext editing, CanvasNode from, CanvasNode to)
        {
            // Always joins the first output port of one node to the first input port of the other,
            // then fires LinkCreatedEvent through the mediator, as the linking tool does.
            ICanvasLink link = editing.Canvas.CreateLink(from.OutputCanvasPorts[0], to.InputCanvasPorts[0]);
            ((IEventMediator)context.GetObject("EventMediator")).FireEvent(new LinkCreatedEvent(editing.Canvas.ID, link));
            // Takes the last transition as the new one; this relies on the handling of
            // LinkCreatedEvent having appended a transition to the flow's structure.
            return editing.Flow.Structure.OfType<Transition>().Last();
        }

        private ProcessFlowEditingContext SaveAndOpen(ProcessFlowEditingContext editing, string id)
        {
            // Set before ToFlowDefinition, so the saved definition carries the id that
            // GetProcessFlow later looks up.
            editing.FlowID = id;
            // Recorded before saving, so Dispose deletes the file even if the save or the
            // reopening throws.
            saved.Add(id);
            ServiceFacade.Instance.ProcessflowService.SaveProcessFlow((ProcessFlowDefinition)editing.ToFlowDefinition());
            // Opens the definition the service returns, not the one that was sent, with full
            // access; the assertions then run against this new editing context.
            return (ProcessFlowEditingContext)openHelper.OpenProcessFlow(ServiceFacade.Instance.ProcessflowService.GetProcessFlow(id), new FullAccess());
        }

        [Fact]
        public void ADesignedFlowIsSavedAndOpensAgainAsItWas()
        {
            ProcessFlowEditingContext editing = openHelper.NewProcessFlow();
            CanvasNode job = editing.AddActivity("Run Job", new PointF(10, 20));
            CanvasNode copy = editing.AddActivity("Copy File", new PointF(200, 20));
            // The second Copy File node gets a numbered name, as the rename test shows, so only
            // the first keeps the plain name.
            CanvasNode last = editing.AddActivity("Copy File", new PointF(200, 150));
            // Run Job to the first copy is conditional, Run Job to the last node is Otherwise, and
            // copy to last keeps the default condition.
            Link(editing, job, copy).Metadata.TransitionModel.Condition = new ComplexTransitionCondition { Condition = "status == \"ok\"" };
            Link(editing, job, last).Metadata.TransitionModel.Condition = new OtherwiseTransitionCondition();
            Link(editing, copy, last);

            Activity jobActivity = ActivityOf(editing, "Run Job");
            ((IActivityOptions)jobActivity.Metadata.ActivityWrapperModel.InnerModel).Options = new Hashtable { { "jobName", "nightly" } };
            // A temp-file output of Run Job that the first Copy File input refers to, so the round
            // trip must restore a reference between activities.
            var temp = new OutputActivityVariable { Name = "Output1", Target = new TempFileTarget() };
            jobActivity.Metadata.ActivityWrapperModel.ActivityVariables.Add(temp);
            // Only the node at 200,20 keeps the plain name Copy File, so this is the copy linked
            // from Run Job.
            Activity copyActivity = editing.Flow.Structure.OfType<Activity>().First(a => a.Name == "Copy File");
            copyActivity.Metadata.ActivityWrapperModel.ActivityVariables.Add(new InputActivityVariable { Name = "Input1", Target = new UpstreamReferenceTarget(temp) });
            // Together with Input1 these cover three kinds of target: an upstream reference, a
            // file on the server given by host, port and path, and a WebHDFS URI.
            copyActivity.Metadata.ActivityWrapperModel.ActivityVariables.Add(new InputActivityVariable { Name = "Input2", Target = new ConcreteFileTarget("localhost", 8080, "input/customers.csv") });
            copyActivity.Metadata.ActivityWrapperModel.ActivityVariables.Add(new InputActivityVariable { Name = "Input3", Target = new HadoopFileServerTarget(new Uri("webhdfs://localhost:50070/data/in.csv")) });
            // The inner model is cast to each interface it is expected to implement, for settings
            // XML and for control files.
            var copyModel = copyActivity.Metadata.ActivityWrapperModel.InnerModel;
            ((IActivitySettings)copyModel).Settings = "<copy-file overwrite=\"true\" pattern=\"*.csv\" />";
            ((IActivityControlFilesModel)copyModel).ControlFiles = new Dictionary<string, string> { { "ControlFile1", "copy ${Input1}" } };
            ((ProcessFlowMetadata)editing.Flow.Metadata).Notifications = new[] { new NotificationDefinition { id = "ProcessFlowStarted" } };

            ProcessFlowEditingContext opened = SaveAndOpen(editing, "TestDesigned");

            // Locations must come back unchanged; sorting by Y and then X makes the check ignore
            // the order in which the canvas lists its nodes.
            Assert.Equal(new[] { new PointF(10, 20), new PointF(200, 20), new PointF(200, 150) }, opened.Canvas.CanvasObjects.OfType<CanvasNode>().Select(n => n.Location).OrderBy(p => p.Y).ThenBy(p => p.X));
            // Three links: two from Run Job and one between the copies.
            Assert.Equal(3, opened.Canvas.CanvasObjects.OfType<ICanvasLink>().Count());
            Activity openedJob = ActivityOf(opened, "Run Job");
            Assert.Equal("nightly", ((IActivityOptions)openedJob.Metadata.ActivityWrapperModel.InnerModel).Options["jobName"]);
            List<IActivityVariable> jobVariables = openedJob.Metadata.ActivityWrapperModel.ActivityVariables;
            // The reopened Run Job is expected to have a variable named output with a
            // UseDefaultFileTarget, although the test never added it; the target type is matched
            // by its name only.
            Assert.Equal("UseDefaultFileTarget", jobVariables.Single(v => v.Name == "output").Target.GetType().Name);
            IActivityVariable output = jobVariables.Single(v => v.Name == "Output1");
            Assert.IsType<TempFileTarget>(output.Target);
            // The copy at 200,20 is the only one with a single input transition; the other has
            // inputs from both Run Job and this copy.
            Activity openedCopy = opened.Flow.Structure.OfType<Activity>().Single(a => a.Name == "Copy File" && a.InputTransitions.Count == 1);
            List<IActivityVariable> copyVariables = openedCopy.Metadata.ActivityWrapperModel.ActivityVariables;
            // Same rather than Equal: the reopened reference must point at the very variable
            // object of the reopened Run Job.
            Assert.Same(output, ((UpstreamReferenceTarget)copyVariables.Single(v => v.Name == "Input1").Target).ActivityVariable);
            Assert.Equal("input/customers.csv", ((ConcreteFileTarget)copyVariables.Single(v => v.Name == "Input2").Target).Path);
            // Path is the URI's path part, without scheme, host or port.
            Assert.Equal("/data/in.csv", ((HadoopFileServerTarget)copyVariables.Single(v => v.Name == "Input3").Target).Path);
            Assert.Equal("copy ${Input1}", ((IActivityControlFilesModel)openedCopy.Metadata.ActivityWrapperModel.InnerModel).ControlFiles["ControlFile1"]);
            Assert.Equal("ProcessFlowStarted", ((ProcessFlowMetadata)opened.Flow.Metadata).Notifications.Single().id);
            // The conditional transition is told apart by its target; the other Run Job transition
            // must keep Otherwise.
            Transition conditional = openedJob.OutputTransitions.Single(t => t.ToActivity == openedCopy);
            Assert.Equal("status == \"ok\"", ((ComplexTransitionCondition)conditional.Metadata.TransitionModel.Condition).Condition);
            Assert.IsType<OtherwiseTransitionCondition>(openedJob.OutputTransitions.Single(t => t != conditional).Metadata.TransitionModel.Condition);
            // The copy's outgoing transition, whose condition was never set, reopens with a
            // SimpleTransitionCondition.
            Assert.IsType<SimpleTransitionCondition>(openedCopy.OutputTransitions.Single().Metadata.TransitionModel.Condition);
        }

        [Fact]
        public void AnEmptyFlowIsSavedAndOpensAgain()
        {
            // A flow with no activities survives the round trip and keeps its id.
            ProcessFlowEditingContext opened = SaveAndOpen(openHelper.NewProcessFlow(), "TestEmpty");

            Assert.Equal("TestEmpty", opened.FlowID);
            Assert.Empty(opened.Canvas.CanvasObjects);
            Assert.Empty(opened.Flow.Structure.OfType<IProcessFlowObject>());
        }

        [Fact]
        public void ADroppedActivityTakesAFreeNameAndARenameToAnEmptyOrTakenNameIsRefused()
        {
            ProcessFlowEditingContext editing = openHelper.NewProcessFlow();
            editing.AddActivity("Copy File", new PointF(0, 0));
            CanvasNode second = editing.AddActivity("Copy File", new PointF(100, 0));
            // Dropping a second activity of the same type gives it the name with _1 appended.
            Assert.Equal("Copy File_1", second.Text);

            var mediator = (IEventMediator)context.GetObject("EventMediator");
            // An empty name and a name that another activity already has are both refused, so the
            // text stays Copy File_1.
            mediator.FireEvent(new RenameObjectEvent(second, ""));
            mediator.FireEvent(new RenameObjectEvent(second, "Copy File"));
            Assert.Equal("Copy File_1", second.Text);
            // A free name is taken, and the flow keeps its activities in the order they were
            // added.
            mediator.FireEvent(new RenameObjectEvent(second, "Copy back"));
            Assert.Equal(new[] { "Copy File", "Copy back" }, editing.Flow.Structure.OfType<Activity>().Select(a => a.Name));
        }

        [Fact]
        public void DeletingAnActivityOnTheCanvasRemovesItAndItsTransitionsFromTheFlow()
        {
            ProcessFlowEditingContext editing = openHelper.NewProcessFlow();
            CanvasNode job = editing.AddActivity("Run Job", new PointF(0, 0));
            CanvasNode copy = editing.AddActivity("Copy File", new PointF(100, 0));
            Link(editing, job, copy);

            // Deleting through the canvas, not the flow, checks that a deletion on the canvas
            // reaches the flow model.
            editing.Canvas.Delete(copy);

            Assert.Equal(new[] { "Run Job" }, editing.Flow.Structure.OfType<IProcessFlowObject>().OfType<Activity>().Select(a => a.Name));
            Assert.Empty(editing.Flow.Structure.OfType<Transition>());
            Assert.Empty(ActivityOf(editing, "Run Job").OutputTransitions);
            // The deletion also marks the editing context as changed.
            Assert.True(editing.Dirty);
        }

        [Fact]
        public void TheUpstreamActivitiesOfAFlowThatLoopsBackAreEachListedOnce()
        {
            ProcessFlowEditingContext editing = openHelper.NewProcessFlow();
            CanvasNode job = editing.AddActivity("Run Job", new PointF(0, 0));
            CanvasNode copy = editing.AddActivity("Copy File", new PointF(100, 0));
            Link(editing, job, copy);
            // Run Job and Copy File now point at each other, which forms a cycle.
            Link(editing, copy, job);

            // The browse has to end despite the cycle; through Run Job, Copy File is upstream of
            // itself and is listed too, each activity once.
            List<Activity> upstream = ActivityOf(editing, "Copy File").Metadata.ActivityWrapperModel.ActivityBrowser.BrowseUpstreamActivities();

            Assert.Equal(new[] { "Run Job", "Copy File" }, upstream.Select(a => a.Name));
        }

        [Fact]
        public void RevertingAnActivitysViewDiscardsTheEditsOfItsSettingsAndVariables()
        {
            ProcessFlowEditingContext editing = openHelper.NewProcessFlow();
            editing.AddActivity("Copy File", new PointF(0, 0));
            Activity copy = ActivityOf(editing, "Copy File");
            var input = new InputActivityVariable { Name = "Input1" };
            // Input1 is added to the model before the view is set up, so the view starts with it.
            copy.Metadata.ActivityWrapperModel.ActivityVariables.Add(input);
            Elvizo.IXNEDEX.Managers.Views.IView view = copy.View;
            view.Initialize(copy.Model);
            var wrapper = (ActivityWrapperControl)view.Control;

            // Checking the inner control's single check box counts as an edit of the activity's
            // settings.
            wrapper.InnerControl.Controls.OfType<CheckBox>().Single().Checked = true;
            var host = new Form();
            host.Controls.Add(wrapper);
            // PerformClick only clicks a button that can be selected, which needs the controls on
            // a visible form.
            host.Show();
            var tabs = (TabControl)wrapper.Controls.Find("tabControl", true).Single();
            // Selects the second tab before working in the input variables list.
            tabs.SelectedIndex = 1;
            var inputs = wrapper.Controls.Find("inputVariablesControl", true).Single();
            ((ListView)inputs.Controls.Find("listView", true).Single()).Items[0].Selected = true;
            // The remove click is answered by a modal dialog that blocks PerformClick; a Windows
            // Forms timer still ticks inside that dialog's message loop and sets Yes on the last
            // open form, which closes it.
            var confirm = new Timer { Interval = 100 };
            confirm.Tick += (s, e) => Application.OpenForms.Cast<Form>().Last().DialogResult = DialogResult.Yes;
            confirm.Start();
            ((Button)inputs.Controls.Find("removeButton", true).Single()).PerformClick();
            // Stopped once the click returns, so it answers no later dialog.
            confirm.Stop();
            // The removal shows in the controller's list but not yet in the activity's model.
            Assert.DoesNotContain(input, wrapper.InputVariablesController.ActivityVariables);
            view.Revert();

            // After Revert the view is clean, and saving writes back the original variables,
            // Input1 among them, so the removal was discarded.
            Assert.False(view.Dirty);
            view.SaveChanges();
            Assert.Contains(input, copy.Metadata.ActivityWrapperModel.ActivityVariables);
            // Disposing the form also disposes the wrapper it hosts.
            host.Dispose();
        }

        [Fact]
        public void TheActivitiesThatReferToARemovedVariableAnswerItsUsageCheckAndLoseTheReference()
        {
            ProcessFlowEditingContext editing = openHelper.NewProcessFlow();
            editing.AddActivity("Run Job", new PointF(0, 0));
            editing.AddActivity("Copy File", new PointF(100, 0));
            var output = new OutputActivityVariable { Name = "Output1", Target = new TempFileTarget() };
            ActivityOf(editing, "Run Job").Metadata.ActivityWrapperModel.ActivityVariables.Add(output);
            // Copy File's Input1 refers to Run Job's Output1.
            var input = new InputActivityVariable { Name = "Input1", Target = new UpstreamReferenceTarget(output) };
            ActivityOf(editing, "Copy File").Metadata.ActivityWrapperModel.ActivityVariables.Add(input);

            // The usage check is fired before the removal; afterwards it is expected to list the
            // activities whose variables refer to the given output.
            var check = new CheckActivityVariableUsageEvent(output);
            editing.Flow.FlowEventMediator.FireEvent(check);
            editing.Flow.FlowEventMediator.FireEvent(new ActivityVariableRemovedEvent(output));

            Assert.Equal(new[] { "Copy File" }, check.Activities.Select(a => a.Name));
            // Removing the output leaves the referring input with no target.
            Assert.Null(input.Target);
        }

        [Fact]
        public void TheToolboxPaneListsTheServersActivitiesInTheirFolder()
        {
            // The pane comes from the context, so its toolbox is the one the application is
            // configured with.
            var pane = (Elvizo.IXNEDEX.ApplicationShell.Docking.DockPane)context.GetObject("ToolboxPane");
            var toolbox = (Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.ToolboxControl)pane.Control;
            var palette = (Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.ToolboxTreeControl)toolbox.ActivityTreeControl;

            // Fill builds the tree from the server's activities.
            palette.Fill();

            // Exactly one root node is expected, the folder.
            var folder = palette.Controls.OfType<Infragistics.Win.UltraWinTree.UltraTree>().Single().Nodes.Cast<Infragistics.Win.UltraWinTree.UltraTreeNode>().Single();
            Assert.Equal("Activities", folder.Text);
            // OrderBy makes the check ignore the tree's order.
            Assert.Equal(new[] { "Copy File", "Run Job" }, folder.Nodes.Cast<Infragistics.Win.UltraWinTree.UltraTreeNode>().Select(n => n.Text).OrderBy(t => t));
        }

        [Fact]
        public void ATransitionsViewSavesItsConditionAndRevertsToTheSavedOne()
        {
            var model = new TransitionModel();
            var view = new TransitionView();
            view.Initialize(model);
            var control = (TransitionControl)view.Control;

            // A condition typed into the control reaches the model only through SaveChanges.
            control.Transition = TransitionControl.TransitionType.Condition;
            control.ExpressionString = "rows > 0";
            view.SaveChanges();
            // An unsaved switch to Otherwise is undone by Revert.
            control.Transition = TransitionControl.TransitionType.Otherwise;
            view.Revert();

            // The model keeps the saved ComplexTransitionCondition, and the control shows the
            // condition type again.
            Assert.Equal("rows > 0", ((ComplexTransitionCondition)model.Condition).Condition);
            Assert.Equal(TransitionControl.TransitionType.Condition, control.Transition);
        }

        /// <summary>Records the names it is given, and the warnings that would be shown.</summary>
        private class RecordingSynchronizer : INameSynchronizer
        {
            /// <summary>
            /// Names are compared ignoring case, so output1 and Output1 count as the same.
            /// </summary>
            public readonly HashSet<string> Names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            /// <summary>
            /// Names passed to WarnUserNotUnique, in order, where the program would show the user a
            /// warning.
            /// </summary>
            public readonly List<string> Warned = new List<string>();

            public void RegisterName(string name) { Names.Add(name); }
            public void UnregisterName(string name) { Names.Remove(name); }
            public bool Contains(string name) { return Names.Contains(name); }
            /// <summary>
            /// Drops the old name and registers the new one.
            /// </summary>
            public void Rename(string name1, string name2) { Names.Remove(name1); Names.Add(name2); }
            public void WarnUserNotUnique(string name) { Warned.Add(name); }
            public void Clear() { Names.Clear(); }
        }

        [Fact]
        public void VariableNamesMustBeValidAndUniqueAndNewOnesAreNumbered()
        {
            var checker = new VelocityNameRuleChecker();
            var synchronizer = new RecordingSynchronizer();
            var naming = new NamingManager { NamingFormats = new[] { new ActivityVariableNamingFormat() } };
            var controller = new OutputVariablesController(naming, synchronizer);
            IActivityVariable first = controller.CreateNew();
            controller.Add(first);
            // The second variable is made after the first has been added, so numbering finds
            // Output1 taken and gives Output2.
            IActivityVariable second = controller.CreateNew();

            // Names may not be empty or begin with a digit; a name such as Output_1-a, with an
            // underscore and a hyphen, passes.
            Assert.False(checker.Check(string.Empty));
            Assert.False(checker.Check("1st"));
            Assert.True(checker.Check("Output_1-a"));
            Assert.Equal(new[] { "Output1", "Output2" }, new[] { first.Name, second.Name });
            // A name that differs from Output1 only in case is a duplicate, and the warning
            // carries the name as it was typed.
            Assert.True(controller.IsDuplicateName(second, "output1"));
            Assert.Equal(new[] { "output1" }, synchronizer.Warned);
            Assert.False(controller.IsDuplicateName(second, "Output3"));
            // Once Output1 is removed the name is free again, and the removed variable is kept in
            // RemovedVariables.
            controller.Remove(first);
            Assert.False(controller.IsDuplicateName(second, "Output1"));
            Assert.Equal(new[] { first }, controller.RemovedVariables);
        }
    }
}

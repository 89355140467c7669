using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Elvizo.IXNEDEX.ApplicationShell;
using Elvizo.IXNEDEX.ApplicationShell.Docking;
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ApplicationShell.Events.Versioning;
using Elvizo.IXNEDEX.ApplicationShell.Events.WindowEvents;
using Elvizo.IXNEDEX.CM;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.DockPanes;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Events;
using Elvizo.IXNEDEX.Common.Applications.Editing;
using Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Validation;
using Elvizo.IXNEDEX.Dataflows.Conversion;
using Elvizo.IXNEDEX.Dataflows.Events.Versioning;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.Dataflows.Stages.Models;
using Elvizo.IXNEDEX.Flows.FlowAccess;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.SAL.DataTypes.Versioning;
using Elvizo.IXNEDEX.SAL.Services;
using Elvizo.IXNEDEX.Versioning.Events;
using Elvizo.IXNEDEX.Versioning.Pane.BL;
using Elvizo.IXNEDEX.Versioning.Pane.Presenters;
using Elvizo.IXNEDEX.Versioning.Pane.ViewModels;
using Spring.Context;
using Xunit;

namespace Elvizo.IXNEDEX.Tests
{
    /// <summary>
    /// The Versions pane's presenter and operations (App.config), driven by the events the pane and
    /// the shell fire, over a dataflow's real editing context and the server stand-in's version store.
    /// Under Mono no IVersionsView can be had (its Cursor is WPF's, and PresentationCore isn't there),
    /// so the operations that ask the view first (delete, promote) are followed from the step after it.
    /// </summary>
    public class VersionTests : IDisposable
    {
        /// <summary>The IDs of the flows these tests write; what an earlier run left is cleared too.</summary>
        private const string Prefix = "TestVersions";
        private static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server-data");

        private readonly IApplicationContext context = (IApplicationContext)ConfigurationManager.GetSection("spring/context");
        private readonly IEventMediator mediator;
        private readonly VersionsPresenter presenter;
        private readonly DataflowEditor editor;
        private readonly IVersionManager versions;
        private readonly List<Form> forms = new List<Form>();

        public VersionTests()
        {
            ServiceFacade.Instance.SignIn("localhost", "8080", "admin", "ixnedex", false);
            mediator = (IEventMediator)context.GetObject("EventMediator");
            presenter = (VersionsPresenter)context.GetObject("VersionsPresenter");
            editor = (DataflowEditor)context.GetObject("DataflowEditor");
            versions = (IVersionManager)context.GetObject("VersionManager");
        }

        /// <summary>Closes the windows (the presenter's one told first that it loses focus, as the shell does) and removes the flows and versions written.</summary>
        public void Dispose()
        {
            foreach (Form form in forms.Concat(Shell.MdiChildren.OfType<DataflowEditorForm>().Where(f => f.FlowID.StartsWith(Prefix))).Distinct().ToList())
            {
                if (presenter.FlowUIContainer == form)
                {
                    mediator.FireEvent(new ActiveViewLosingFocusEvent(form));
                }
                var dataflow = form as DataflowEditorForm;
                if (dataflow != null)
                {
                    dataflow.Dirty = false;
                }
                form.Close();
                form.Dispose();
            }
            string flows = Path.Combine(Data, "flows");
            foreach (string file in Directory.Exists(flows) ? Directory.GetFiles(flows, Prefix + "*.dflow.xml") : new string[0])
            {
                File.Delete(file);
            }
            string store = Path.Combine(Data, "versions");
            foreach (string folder in Directory.Exists(store) ? Directory.GetDirectories(store, Prefix + "*") : new string[0])
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>The main window, which makes itself the window manager's parent, so that the editors' windows are its MDI children.</summary>
        private MainWindowShellForm Shell
        {
            get { return (MainWindowShellForm)context.GetObject("MainForm"); }
        }

        private ValidationResultsViewer Viewer
        {
            get { return (ValidationResultsViewer)((IDockPane)context.GetObject("ValidationPane")).Control; }
        }

        /// <summary>A dataflow of the ID: empty, or a configured WriteRows stage whose input has no channel, which the server finds invalid.</summary>
        private DataflowEditingContext Design(string id, bool withStage)
        {
            DataflowEditingContext editing = editor.CreateContext(null, new FullAccess());
            editing.FlowID = id;
            if (withStage)
            {
                Stage sink = ((DataflowConverter)context.GetObject("DataflowConverter")).CreateStage("WriteRows");
                ((IStageSettingsModel)sink.Model).Settings = "<write-rows file=\"output/" + id + ".csv\" />";
                editing.Add(sink, new PointF(20, 20));
            }
            return editing;
        }

        /// <summary>A saved dataflow in its window, focused, with the Versions pane shown.</summary>
        private DataflowEditorForm Focus(string id)
        {
            DataflowEditingContext editing = Design(id, false);
            ServiceFacade.Instance.DataFlowService.SaveDataflow((DataflowDefinition)editing.ToFlowDefinition());
            var form = new DataflowEditorForm(editing);
            forms.Add(form);
            return Focus(form);
        }

        private DataflowEditorForm Focus(DataflowEditorForm form)
        {
            mediator.FireEvent(new ActiveViewGainedFocusEvent(form));
            mediator.FireEvent(new DockPaneChangedEvent(new VersionsPane { Visible = true }));
            return form;
        }

        /// <summary>Adds a version of the definition as the pane's Add does; its row in the pane.</summary>
        private VersionHistoryViewModel Add(IFlowDefinition definition, string comment)
        {
            var add = new AddVersionEvent(definition, comment);
            mediator.FireEvent(add);
            return presenter.ViewModel.Versions.Single(v => v.VersionId == add.Version.VersionId);
        }

        /// <summary>The server's entry for the version, apart from the pane's row.</summary>
        private VersionHistory Stored(string flowId, string versionId)
        {
            return versions.GetVersionHistory(flowId, "Dataflow").Single(v => v.VersionId == versionId);
        }

        /// <summary>Fires the pane's expose button for the version; whether it ended exposed.</summary>
        private bool Toggle(VersionHistory version)
        {
            var toggle = new VersionExposeToggleEvent { Version = version };
            mediator.FireEvent(toggle);
            return toggle.Exposed;
        }

        [Fact]
        public void RefreshListsTheWorkingCopyAndAddNamesTheNextVersion()
        {
            DataflowEditorForm form = Focus(Prefix + "Add" + Guid.NewGuid().ToString("N"));
            Assert.True(presenter.ViewModel.Versions.Single().IsWorkingCopy);

            var first = new AddVersionEvent(form.Context.ToFlowDefinition(), "first");
            mediator.FireEvent(first);
            var second = new AddVersionEvent(form.Context.ToFlowDefinition(), "second");
            mediator.FireEvent(second);

            Assert.Equal("1.0.0", first.Version.Name);
            Assert.Equal("1.0.1", second.Version.Name);
            mediator.FireEvent(new RefreshVersionsEvent());
            Assert.Equal(new[] { null, "1.0.1", "1.0.0" }, presenter.ViewModel.Versions.Select(v => v.IsWorkingCopy ? null : v.Name));
            Assert.Equal(new[] { "1.0.1", "1.0.0" }, ((IVersionManager)context.GetObject("VersionManager")).GetVersionHistory(form.FlowID, "Dataflow").Select(v => v.Name));

            mediator.FireEvent(new DockPaneChangedEvent(new VersionsPane { Visible = false }));
            var hidden = new AddVersionEvent(form.Context.ToFlowDefinition(), "hidden");
            mediator.FireEvent(hidden);
            var again = new AddVersionEvent(form.Context.ToFlowDefinition(), "again");
            mediator.FireEvent(again);
            Assert.Equal(new[] { "1.0.2", "1.0.3" }, new[] { hidden.Version.Name, again.Version.Name });
        }

        /// <summary>
        /// The pane's Delete (DeleteVersionOperation) asks the view before anything else, so under Mono
        /// the refusal is followed on the version store that the operation calls: an exposed version
        /// stays, an unexposed one goes, and the pane's next refresh shows what is left.
        /// </summary>
        [Fact]
        public void TheStoreRefusesToDeleteAnExposedVersionAndDeletesAnUnexposedOne()
        {
            DataflowEditorForm form = Focus(Prefix + "Delete" + Guid.NewGuid().ToString("N"));
            VersionHistoryViewModel exposed = Add(form.Context.ToFlowDefinition(), "first");
            VersionHistoryViewModel other = Add(form.Context.ToFlowDefinition(), "second");
            Assert.True(Toggle(Stored(form.FlowID, exposed.VersionId)));

            Assert.Throws<InvalidOperationException>(() => versions.Remove(exposed.VersionId));
            Assert.Equal(new[] { "1.0.1", "1.0.0" }, versions.GetVersionHistory(form.FlowID, "Dataflow").Select(v => v.Name));

            versions.Remove(other.VersionId);
            mediator.FireEvent(new RefreshVersionsEvent());

            Assert.Equal(new[] { "1.0.0" }, versions.GetVersionHistory(form.FlowID, "Dataflow").Select(v => v.Name));
            Assert.Equal(new[] { null, "1.0.0" }, presenter.ViewModel.Versions.Select(v => v.IsWorkingCopy ? null : v.Name));
            Assert.True(presenter.ViewModel.Versions[1].IsExposed);
        }

        /// <summary>
        /// The pane's Promote (PromoteVersionOperation) asks the view to confirm, so under Mono it is
        /// followed from there: the version's flow fetched by the presenter's flow type, handed to the
        /// open editor by UpdateFlowDefinitionEvent, which reopens the window on it, changed until saved.
        /// </summary>
        [Fact]
        public void APromotedVersionReplacesTheOpenFlowsDefinition()
        {
            string id = Prefix + "Promote" + Guid.NewGuid().ToString("N");
            MainWindowShellForm shell = Shell;
            ServiceFacade.Instance.DataFlowService.SaveDataflow((DataflowDefinition)Design(id, false).ToFlowDefinition());
            DataflowEditorForm open = Focus(editor.Open(id));
            Assert.Empty(open.Context.Dataflow.Structure.Nodes);
            VersionHistoryViewModel version = Add(Design(id, true).ToFlowDefinition(), "with a stage");

            mediator.FireEvent(new UpdateFlowDefinitionEvent(versions.GetFlow(presenter.ViewModel.FlowType, version.VersionId)));

            DataflowEditorForm promoted = shell.MdiChildren.OfType<DataflowEditorForm>().Single(f => f.FlowID == id);
            Assert.NotSame(open, promoted);
            Assert.True(open.IsDisposed);
            Assert.Equal(new[] { "WriteRows" }, promoted.Context.Dataflow.Structure.Nodes.OfType<Stage>().Select(s => s.Name));
            Assert.True(promoted.Dirty);
            Assert.True(promoted.Context.Dirty);
            Assert.Empty(ServiceFacade.Instance.DataFlowService.GetDataflow(id).Nodes ?? new DataflowNodeDefinition[0]);
            Focus(promoted);
        }

        /// <summary>
        /// The pane's expose button (ToggleExposeOperation, which needs no view): the server validates
        /// the version; an invalid one fills the Validation pane's results and stays unexposed, a valid
        /// one gets the exposed mark on the server and in its row, and a second press clears it.
        /// </summary>
        [Fact]
        public void ExposeValidatesTheVersionAndOnlyAValidOneIsMarkedExposedUntilUnexposed()
        {
            DataflowEditorForm form = Focus(Prefix + "Expose" + Guid.NewGuid().ToString("N"));
            VersionHistoryViewModel invalid = Add(Design(form.FlowID, true).ToFlowDefinition(), "invalid");
            VersionHistoryViewModel valid = Add(form.Context.ToFlowDefinition(), "valid");
            FlowValidationResults before = Viewer.Results;

            Assert.False(Toggle(Stored(form.FlowID, invalid.VersionId)));

            Assert.NotSame(before, Viewer.Results);
            Assert.False(Viewer.Results.Success);
            ValidationError error = Viewer.Results.ValidationErrors.Single();
            Assert.Equal("WriteRows", error.Label);
            Assert.Contains("has no channel", error.Error);
            Assert.DoesNotContain(versions.GetVersionHistory(form.FlowID, "Dataflow"), v => v.IsExposed);
            Assert.DoesNotContain(presenter.ViewModel.Versions, v => v.IsExposed);

            Assert.True(Toggle(Stored(form.FlowID, valid.VersionId)));

            Assert.True(Viewer.Results.Success);
            Assert.Equal(new[] { valid.VersionId }, versions.GetVersionHistory(form.FlowID, "Dataflow").Where(v => v.IsExposed).Select(v => v.VersionId));
            Assert.Equal(new[] { valid.VersionId }, presenter.ViewModel.Versions.Where(v => v.IsExposed).Select(v => v.VersionId));

            Assert.False(Toggle(Stored(form.FlowID, valid.VersionId)));

            Assert.DoesNotContain(versions.GetVersionHistory(form.FlowID, "Dataflow"), v => v.IsExposed);
            Assert.DoesNotContain(presenter.ViewModel.Versions, v => v.IsExposed);
        }

        [Fact]
        public void TheCacheKeepsAtMostItsSize()
        {
            var retriever = new CountingRetriever();
            var cache = new EditingContextCache(retriever, 2);
            IEditingContext one = cache.Get(new VersionHistory { VersionId = "1" }, "Dataflow");
            Assert.Same(one, cache.Get(new VersionHistory { VersionId = "1" }, "Dataflow"));
            cache.Get(new VersionHistory { VersionId = "2" }, "Dataflow");
            cache.Get(new VersionHistory { VersionId = "3" }, "Dataflow");
            Assert.Equal(3, retriever.Opened);
            cache.Get(new VersionHistory { VersionId = "3" }, "Dataflow");
            Assert.Equal(3, retriever.Opened);
            cache.Get(new VersionHistory { VersionId = "1" }, "Dataflow");
            Assert.Equal(4, retriever.Opened);
        }

        private class CountingRetriever : IEditingContextRetriever
        {
            public int Opened { get; private set; }

            public IEditingContext Get(VersionHistory version, string entityType)
            {
                Opened++;
                var editor = (DataflowEditor)((IApplicationContext)ConfigurationManager.GetSection("spring/context")).GetObject("DataflowEditor");
                DataflowEditingContext editing = editor.CreateContext(null, new ExposeAccess());
                new DataflowEditorForm(editing);
                return editing;
            }
        }

        private class VersionsPane : DockPane, IVersionsPane
        {
            public VersionsPane() : base("VersionsDockPane", "Versions")
            {
            }
        }
    }
}

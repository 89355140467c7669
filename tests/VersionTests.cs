using System;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using Elvizo.IXNEDEX.ApplicationShell.Docking;
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ApplicationShell.Events.Versioning;
using Elvizo.IXNEDEX.ApplicationShell.Events.WindowEvents;
using Elvizo.IXNEDEX.CM;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.DockPanes;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing;
using Elvizo.IXNEDEX.Common.Applications.Editing;
using Elvizo.IXNEDEX.Dataflows.Events.Versioning;
using Elvizo.IXNEDEX.Flows.FlowAccess;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.SAL.DataTypes.Versioning;
using Elvizo.IXNEDEX.SAL.Services;
using Elvizo.IXNEDEX.Versioning.Events;
using Elvizo.IXNEDEX.Versioning.Pane.BL;
using Elvizo.IXNEDEX.Versioning.Pane.Presenters;
using Spring.Context;
using Xunit;

namespace Elvizo.IXNEDEX.Tests
{
    /// <summary>
    /// The Versions pane's presenter and operations (App.config), driven by the events the pane and
    /// the shell fire, over a dataflow's real editing context and the server stand-in's version store.
    /// </summary>
    public class VersionTests
    {
        private readonly IApplicationContext context = (IApplicationContext)ConfigurationManager.GetSection("spring/context");
        private readonly IEventMediator mediator;
        private readonly VersionsPresenter presenter;
        private readonly DataflowEditor editor;

        public VersionTests()
        {
            ServiceFacade.Instance.SignIn("localhost", "8080", "admin", "ixnedex", false);
            mediator = (IEventMediator)context.GetObject("EventMediator");
            presenter = (VersionsPresenter)context.GetObject("VersionsPresenter");
            editor = (DataflowEditor)context.GetObject("DataflowEditor");
        }

        /// <summary>A saved dataflow in its window, focused, with the Versions pane shown.</summary>
        private DataflowEditorForm Focus(string id)
        {
            DataflowEditingContext editing = editor.CreateContext(null, new FullAccess());
            editing.FlowID = id;
            ServiceFacade.Instance.DataFlowService.SaveDataflow((DataflowDefinition)editing.ToFlowDefinition());
            var form = new DataflowEditorForm(editing);
            mediator.FireEvent(new ActiveViewGainedFocusEvent(form));
            mediator.FireEvent(new DockPaneChangedEvent(new VersionsPane { Visible = true }));
            return form;
        }

        [Fact]
        public void RefreshListsTheWorkingCopyAndAddNamesTheNextVersion()
        {
            DataflowEditorForm form = Focus("TestVersionsAdd" + Guid.NewGuid().ToString("N"));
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

using System.Windows.Forms;
using Common.Applications.Analysis.Interfaces;
using Common.Applications.Console;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ApplicationShell.Tools;
using Elvizo.IXNEDEX.Common.Applications.Analysis.Manager;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Adapters;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Factory;
using Elvizo.IXNEDEX.SAL;
using log4net;
using Spring.Context;

namespace Elvizo.IXNEDEX.Common.Applications.Console
{
    /// <summary>
    /// Puts the plug-in tools of the server's view archives into the tools menu once the main
    /// window has loaded, and opens a tool's view over its model in the editor dialog; puts their
    /// analysis tools into the analysis menu, each showing its tool in the Analysis pane.
    /// </summary>
    public class PlugInManager : IApplicationContextAware
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(PlugInManager));

        private readonly EventHelper eventHelper;

        public PlugInManager()
        {
            eventHelper = new EventHelper(new IEventSubscription[] { new EventSubscription(typeof(MainFormLoadEvent), OnMainFormLoadEvent) });
        }

        public IApplicationContext ApplicationContext { get; set; }

        public IEventMediator EventMediator
        {
            get { return eventHelper.EventMediator; }
            set { eventHelper.EventMediator = value; }
        }

        public ConsoleFileHelper ConsoleFileHelper { get; set; }

        public IViewArchiveRetriever ViewArchiveRetriever { get; set; }

        public CommonEditorDialogFactory CommonEditorDialogFactory { get; set; }

        /// <summary>The menu that the tools join.</summary>
        public PopupMenu ToolsMenu { get; set; }

        /// <summary>The menu that the analysis tools join.</summary>
        public PopupMenu AnalysisMenu { get; set; }

        /// <summary>The View menu's Analysis button: its dock manager holds the pane that the analysis tools open in.</summary>
        public DockWindowButton AnalysisPaneButton { get; set; }

        private void OnMainFormLoadEvent(IApplicationEvent applicationEvent)
        {
            foreach (EDMenuToolDefinition definition in ConsoleFileHelper.GetPlugInToolMenuDefinitions(ViewArchiveRetriever.ViewArchives))
            {
                log.DebugFormat("Plug-in tool {0}: model {1}, view {2}", definition.Caption, definition.ModelDefinition, definition.ViewDefinition);
                ToolsMenu.Tools.Add(new ApplicationShell.Tools.Button(new ClickResponder(() => OpenTool(definition)), definition.ViewDefinition, definition.Caption, definition.Image));
            }
            eventHelper.FireEvent(new RefreshToolEvent(ToolsMenu));

            // The tools' controller is made once signed in, as its tools manager reads the archives.
            var analysis = (IAnalysisToolController)ApplicationContext.GetObject("AnalysisToolController");
            analysis.AnalysisPane = AnalysisPaneButton.DockManager?.PaneFromKey(AnalysisPaneButton.DockPaneKey);
            foreach (EDMenuToolDefinition definition in ConsoleFileHelper.GetAnalysisToolMenuDefinitions(ViewArchiveRetriever.ViewArchives))
            {
                AnalysisMenu.Tools.Add(new ApplicationShell.Tools.Button(new ClickResponder(() => eventHelper.FireEvent(new ShowExternalToolEvent(definition.AnalysisToolDefinition))), definition.AnalysisToolDefinition, definition.Caption, definition.Image));
            }
            eventHelper.FireEvent(new RefreshToolEvent(AnalysisMenu));
        }

        /// <summary>Makes the tool's model and view, shows the view in the editor dialog, and stores it into the model on OK.</summary>
        private void OpenTool(EDMenuToolDefinition definition)
        {
            // The container hands the plug-in's objects back wrapped in the host's adapters.
            object made = ApplicationContext.GetObject(definition.ModelDefinition), shown = ApplicationContext.GetObject(definition.ViewDefinition);
            var model = (made as PlugInModelAdapter)?.PlugInModel ?? (IPlugInModel)made;
            var view = (shown as PlugInViewAdapter)?.PlugInView ?? (IPlugInView)shown;
            var connection = ServiceFacade.Instance.Connection;
            IPlugInContext context = PlugInContextFactory.Create(null, new ServerConnectionInfoImpl(connection.UserName, connection.ConfigurationHost, connection.ConfigurationPort), new ViewStateImpl(false, true), CommonEditorDialogFactory, EventMediator);
            model.Initialize(context);
            view.Initialize(context);
            view.LoadFromModel(model);
            using (CommonEditorDialog dialog = CommonEditorDialogFactory.CreateCommonEditorDialog(view.Control, definition.Caption, Elvizo.ESDCommonUI.EditorButtons.OKCancel))
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    view.StoreToModel();
                }
            }
        }

        /// <summary>A menu entry's click: opens a plug-in tool, or shows an analysis tool in the Analysis pane.</summary>
        private class ClickResponder : NullToolResponder
        {
            private readonly System.Action click;

            public ClickResponder(System.Action click)
            {
                this.click = click;
            }

            public override void OnClick(object sender)
            {
                click();
            }
        }
    }
}

using System.Windows.Forms;
using Common.Applications.Console;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ApplicationShell.Tools;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Factory;
using Elvizo.IXNEDEX.SAL;
using log4net;
using Spring.Context;

namespace Elvizo.IXNEDEX.Common.Applications.Console
{
    /// <summary>
    /// Puts the plug-in tools of the server's view archives into the tools menu once the main
    /// window has loaded, and opens a tool's view over its model in the editor dialog.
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

        private void OnMainFormLoadEvent(IApplicationEvent applicationEvent)
        {
            foreach (EDMenuToolDefinition definition in ConsoleFileHelper.GetPlugInToolMenuDefinitions(ViewArchiveRetriever.ViewArchives))
            {
                log.DebugFormat("Plug-in tool {0}: model {1}, view {2}", definition.Caption, definition.ModelDefinition, definition.ViewDefinition);
                ToolsMenu.Tools.Add(new ApplicationShell.Tools.Button(new PlugInToolResponder(this, definition), definition.ViewDefinition, definition.Caption, definition.Image));
            }
            eventHelper.FireEvent(new RefreshToolEvent(ToolsMenu));
        }

        /// <summary>Makes the tool's model and view, shows the view in the editor dialog, and stores it into the model on OK.</summary>
        private void OpenTool(EDMenuToolDefinition definition)
        {
            var model = (IPlugInModel)ApplicationContext.GetObject(definition.ModelDefinition);
            var view = (IPlugInView)ApplicationContext.GetObject(definition.ViewDefinition);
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

        private class PlugInToolResponder : NullToolResponder
        {
            private readonly PlugInManager manager;
            private readonly EDMenuToolDefinition definition;

            public PlugInToolResponder(PlugInManager manager, EDMenuToolDefinition definition)
            {
                this.manager = manager;
                this.definition = definition;
            }

            public override void OnClick(object sender)
            {
                manager.OpenTool(definition);
            }
        }
    }
}

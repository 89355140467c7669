/*
 * Wraps a plug-in localizer so the shell can use it both as a painter and as a source of help
 * content. Display text, images, the help folder and the help assembly are all read straight from
 * the wrapped localizer. Initialize finds the plug-in model behind whatever model the shell passes
 * in and hands it, with its context, to the localizer. Shutdown terminates the localizer and
 * clears the reference, so every property that reads through it can only be used before Shutdown.
 */
using System;
using System.Reflection;
using Elvizo.IXNEDEX.Managers.Help;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.Managers.Models;
using Elvizo.IXNEDEX.Options.OptionsView;
using System.Drawing;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using log4net;
using Elvizo.IXNEDEX.Core.ExtensionMethods;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Adapters
{
    public class PlugInLocalizerAdapter : IPainter, IHelpAssembly
    {
        private CommonEditorDialogFactory editorFactory;
        private IEventMediator eventMediator;
        private static readonly ILog log = LogManager.GetLogger(typeof(PlugInLocalizerAdapter));
        #region IHelpAssembly Members

        public Assembly Assembly
        {
            // GetType() returns the plug-in's concrete class, so this is the plug-in's own
            // assembly, not this SDK's.
            get { return this.PlugInLocalizer.GetType().Assembly; }
        }

        #endregion

        #region IPainter Members
        private string id = string.Empty;
        
        public PlugInLocalizerAdapter(IPlugInLocalizer plugInLocalizer, CommonEditorDialogFactory editorFactory, IEventMediator eventMediator)
        {
            if (plugInLocalizer == null)
            {
                throw new ArgumentNullException("plugInLocalizer");
            }
            if (editorFactory == null) { throw new ArgumentNullException("editorFactory"); }
            if (eventMediator == null) { throw new ArgumentNullException("eventMediator"); }
            this.eventMediator = eventMediator;
            this.editorFactory = editorFactory;

            this.PlugInLocalizer = plugInLocalizer;
            // Each adapter gets a new GUID, so two adapters over the same localizer still have
            // different IDs.
            this.id = Guid.NewGuid().ToString();
            log.Trace("Constructed");
        }

        public string ID
        {
            get { return this.id; }
        }


        public Image Image
        {
            get { return this.PlugInLocalizer.Image; }
        }

        public string Tooltip
        {
            get { return this.PlugInLocalizer.Tooltip; }
        }

        public string Label
        {
            get { return this.PlugInLocalizer.Label; }
        }

        public void Initialize(IModel model)
        {
            IPlugInModel plugin = null;
            // The model is either the plug-in model adapter itself or an options container whose
            // option model is one; in any other case plugin stays null.
            if (model is PlugInModelAdapter)
                plugin = (model as PlugInModelAdapter).PlugInModel;
            else if (model is IOptionModelContainer)
            {
                PlugInModelAdapter pma = (model as IOptionModelContainer).OptionModel as PlugInModelAdapter;
                if (pma != null)
                    plugin = pma.PlugInModel;
            }

            // The plug-in model must derive from BaseModel, because its Context is read through
            // that cast.
            this.PlugInLocalizer.Initialize(plugin, ((BaseModel)plugin).Context);
            log.Trace("Initialized");
        }

        public void Shutdown()
        {
            this.PlugInLocalizer.Terminate();
            // Clearing the reference releases the localizer; later reads through PlugInLocalizer
            // find null.
            this.PlugInLocalizer = null;
            log.Trace("Shutdown");
        }

        #endregion IPainter Members
        public IPlugInLocalizer PlugInLocalizer
        {
            get;
            private set;
        }

        #region IHelpAssembly Members

        public string Folder
        {
            get { return this.PlugInLocalizer.Folder; }
        }

        public Image FolderImage
        {
            get { return this.PlugInLocalizer.FolderImage; }
        }

        #endregion IHelpAssembly Members

    }
}

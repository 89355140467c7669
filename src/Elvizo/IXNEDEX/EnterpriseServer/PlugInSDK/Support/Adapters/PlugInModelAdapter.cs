/*
 * Wraps a plug-in model so the shell can treat it as an ordinary model. The constructor builds one
 * plug-in context with no stage model, a view state marked existing and valid, and the dialog
 * factory and event mediator. Initialize passes that context to the model, and Shutdown terminates
 * the model and drops it. ConsumeInput is taken from the model when it also implements
 * IConsumableMetadata, and is false otherwise. Subclasses reach the model, factory, mediator and
 * ID through protected fields.
 */
using System;
using Elvizo.IXNEDEX.Options.OptionsView;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.BackwardCompatibility;
using Elvizo.IXNEDEX.Managers.Models;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Factory;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Util;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using log4net;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Adapters
{
    /// <summary>
    /// This adapter class acts as a model for a service View
    /// to communicate with a service Model
    /// </summary>
    public class PlugInModelAdapter : IModel, IConsumableMetadata
    {
        protected IPlugInModel model;
        protected CommonEditorDialogFactory editorFactory;
        protected IEventMediator eventMediator;
        /// <summary>
        /// Created once in the constructor and reused by Initialize and the PlugInContext property.
        /// </summary>
        private IPlugInContext context;
        protected string id = string.Empty;
        private static readonly ILog log = LogManager.GetLogger(typeof(PlugInModelAdapter));
        public PlugInModelAdapter(IPlugInModel plugInModel, CommonEditorDialogFactory editorFactory, IEventMediator eventMediator)
        {
            if (plugInModel == null)
            {
                throw new ArgumentNullException("plugInModel");
            }

            if (editorFactory == null) { throw new ArgumentNullException("editorFactory"); }
            if (eventMediator == null) { throw new ArgumentNullException("eventMediator"); }
            this.editorFactory = editorFactory;
            this.eventMediator = eventMediator;

            // isNew is false and valid is true, so the context describes an existing stage in a
            // valid state.
            var viewState = new ViewStateImpl(isNew: false, valid: true);
            context = PlugInContextFactory.Create(stageModel: null, viewState: viewState, commonEditorDialogFactory: editorFactory, eventMediator: eventMediator);

            this.model = plugInModel;
            // A new GUID per adapter, so two adapters over the same model have different IDs.
            this.id = Guid.NewGuid().ToString();
            log.Debug("Constructed"); 
        }
        
        #region Public Members

        public IPlugInModel PlugInModel
        {
            get { return this.model; }
        }

        public IPlugInContext PlugInContext
        {
            get { return context; }
        }

        #endregion Public Members

        #region IModel Members

        public string ID
        {
            get { return this.id; }
        }

        /// <summary>
        /// Must run after construction and before Shutdown, since it needs the model the
        /// constructor stored.
        /// </summary>
        public virtual void Initialize()
        {
            this.model.Initialize(context);
            log.Debug("Initialized");
        }

        public virtual void Shutdown()
        {
            this.model.Terminate();
            // After this, PlugInModel returns null and Initialize can no longer reach a model.
            this.model = null;
            log.Debug("Shutdown");
        }

        #endregion IModel Members


        #region IConsumableMetadata Members

        public bool ConsumeInput
        {
            get
            {
                var ret = false;

                // When the model does not implement IConsumableMetadata, or is null after
                // Shutdown, the cast gives null and the property reports false.
                IConsumableMetadata mdModel = this.model as IConsumableMetadata;
                if (mdModel != null)
                {
                    ret = mdModel.ConsumeInput;
                }

                return ret;
            }
        }
        #endregion IConsumableMetadata Members
    }
}

/*
 * Spring post-processor that replaces each plug-in model object created by the container with an
 * adapter chosen by the interfaces the object implements. Nothing happens before initialization;
 * afterwards the object is tested against settings, options, dynamic options and plain plug-in
 * model in a fixed order, and the first matching branch picks the adapter. Stage adapters receive
 * whatever StatusFieldManager the builder holds at that moment. Objects that match none of these
 * are returned unchanged, so the builder can run over every object in the container. For example,
 * DefaultStageModel has both settings and options, so it gets the hybrid adapter.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Core.ExtensionMethods;
using Elvizo.IXNEDEX.Dataflows.Stages.Models;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Adapters;
using Elvizo.ESDCommonUI;
using log4net;
using Spring.Objects.Factory.Config;
using System;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Builders
{
    public class PlugInModelStageBuilder : IObjectPostProcessor
    {
        protected CommonEditorDialogFactory editorFactory;

        /// <summary>
        /// Copied onto every stage adapter this builder creates; null if it was never assigned.
        /// </summary>
        private StatusFieldManager statusFieldManager;

        private static readonly ILog log = LogManager.GetLogger(typeof(PlugInModelStageBuilder));

        public StatusFieldManager StatusFieldManager
        {
            get { return statusFieldManager; }
            set { statusFieldManager = value; }
        }
        protected IEventMediator eventMediator;

        /// <summary>
        /// Both arguments are required and are passed to every adapter created.
        /// </summary>
        public PlugInModelStageBuilder(CommonEditorDialogFactory commonEditorDialogFactory, IEventMediator eventMediator)
        {
            if (commonEditorDialogFactory == null) { throw new ArgumentNullException("commonEditorDialogFactory"); }
            if (eventMediator == null) { throw new ArgumentNullException("eventMediator"); }
            this.eventMediator = eventMediator;
            this.editorFactory = commonEditorDialogFactory;
        }

        public object PostProcessBeforeInitialization(object instance, string name)
        {
            // Models are only adapted after the container has finished initializing them.
            return instance;
        }

        public object PostProcessAfterInitialization(object instance, string name)
        {
            IStageModel adaptedModel = null;

            IStageSettings settingsModel = instance as IStageSettings;
            IStageOptions optionModel = instance as IStageOptions;
            IDynamicOptions dynamicOptionModel = instance as IDynamicOptions;

            if ((instance is IStageOptions) && (settingsModel == null) && (optionModel == null))
            {
                log.Debug("postprocess - IStageOptions - " + name);
                return new PlugInModelOptionsAdapter(instance as IPlugInModel, this.editorFactory, this.eventMediator);
            }
            else if ((instance is IPlugInModel) && (settingsModel == null) && (optionModel == null))
            {
                log.Debug("postprocess - IPlugInModel - " + name);
                return new PlugInModelAdapter(instance as IPlugInModel, this.editorFactory, this.eventMediator);
            }
            else if ((settingsModel != null) && (optionModel != null))
            {
                log.Debug("postprocess - PlugInModelHybridStageAdapter - " + name);
                return new PlugInModelHybridStageAdapter(instance as IPlugInModel, this.editorFactory, this.eventMediator)
                {
                    StatusFieldManager = this.StatusFieldManager
                };
            }
            else if ((settingsModel != null) && (dynamicOptionModel != null))
            {
                log.Debug("postprocess - PlugInModelStageSettingsWithDynamicOptionsAdapter - " + name);
                adaptedModel = new PlugInModelStageSettingsWithDynamicOptionsAdapter(instance as IPlugInModel, this.editorFactory, this.eventMediator)
                {
                    StatusFieldManager = this.StatusFieldManager
                };
            }
            else if ((settingsModel != null))
            {
                log.Debug("postprocess - PlugInModelStageSettingsAdapter - " + name);
                adaptedModel = new PlugInModelStageSettingsAdapter(instance as IPlugInModel, this.editorFactory, this.eventMediator)
                {
                    StatusFieldManager = this.StatusFieldManager
                };
            }
            else if ((optionModel != null))
            {
                log.Debug("postprocess - PlugInModelStageOptionsAdapter - " + name);
                adaptedModel = new PlugInModelStageOptionsAdapter(instance as IPlugInModel, this.editorFactory, this.eventMediator)
                {
                    StatusFieldManager = this.StatusFieldManager
                };
            }
            else
            {
                // The object is neither a plug-in model nor a settings or options holder, so it
                // passes through unchanged.
                return instance;
            }

            return adaptedModel;
        }

    }
}

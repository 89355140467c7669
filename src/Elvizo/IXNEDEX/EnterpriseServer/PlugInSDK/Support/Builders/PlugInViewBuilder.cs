/*
 * Abstract Spring post-processor that wraps plug-in view objects after the container initializes
 * them. Option views always go to the subclass's wrap method. Other plug-in views go there too
 * when they are not tool views and the subclass says their object name marks a stage option view;
 * all remaining plug-in views get a PlugInViewAdapter with the dialog factory and event mediator.
 * A no-options stage view is given the event mediator and returned as is, and anything else passes
 * through unchanged. The event mediator is set through a property, not the constructor, so views
 * get whatever value it holds when they are processed.
 */
using System;
using Spring.Objects.Factory.Config;
using Spring.Context;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Adapters;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.Dataflows.Stages.Views.NoOptions;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using log4net;
using System.Reflection;
using Elvizo.IXNEDEX.Core.ExtensionMethods;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Builders
{
    public abstract class PlugInViewBuilder : IObjectPostProcessor, IApplicationContextAware
    {
        private IEventMediator eventMediator;
        private CommonEditorDialogFactory editorFactory;

        private IApplicationContext applicationContext;

        private static readonly ILog log = LogManager.GetLogger(typeof(PlugInViewBuilder));

        /// <summary>
        /// Subclasses decide from the Spring object name alone whether a plain plug-in view is
        /// treated as a stage options view.
        /// </summary>
        protected abstract Boolean IsStageOptionView(string name);

        protected abstract Object WrapPlugInServiceOptionsControl(Object instance, string name);

        public IEventMediator EventMediator
        {
            get { return eventMediator; }
            set { eventMediator = value; }
        }
        public CommonEditorDialogFactory CommonEditorDialogFactory
        {
            get { return editorFactory; }
            set { editorFactory = value; }
        }

        /// <summary>
        /// Only the dialog factory is required here; the event mediator comes later through its
        /// property.
        /// </summary>
        public PlugInViewBuilder(CommonEditorDialogFactory commonEditorDialogFactory)
        {
            if (commonEditorDialogFactory == null) { throw new ArgumentNullException("commonEditorDialogFactory"); }
            this.editorFactory = commonEditorDialogFactory;
        }

        public object PostProcessBeforeInitialization(object instance, string name)
        {
            return instance;
        }

        /// <summary>
        /// Writes one debug line, with the object name, for each interface the instance's runtime
        /// type implements.
        /// </summary>
        private static void ExtractInterfaces(object instance, string name)
        {
            foreach (var i in instance.GetType().GetInterfaces())
            {
                log.DebugFormat("'{0}' implements interface '{1}'", name, i.FullName);
            }
        }

        public object PostProcessAfterInitialization(object instance, string name)
        {
            // Tested before IPlugInView, so an object that is an option view always goes to the
            // wrap method, whatever its name.
            if (instance is IPlugInOptionView)
            {
                return WrapPlugInServiceOptionsControl(instance, name);
            } 
            else if (instance is IPlugInView)
            {
                // Tool views skip the name check completely, since the && stops before
                // IsStageOptionView is called.
                if (!(instance is IPlugInToolView) && IsStageOptionView(name))
                {
                    return WrapPlugInServiceOptionsControl(instance, name);
                }
                else
                {
                    return new PlugInViewAdapter((IPlugInView)instance, this.editorFactory)
                    {
                        EventMediator = this.eventMediator
                    };
                }
            }
            else if (instance is NoOptionsStageView)
            {
                (instance as NoOptionsStageView).EventMediator = this.eventMediator;
                // The same instance is returned; only its event mediator has been assigned.
                return instance;
            }
            
            return instance;
        }

        /// <summary>
        /// Assigned by the Spring container because the class implements IApplicationContextAware.
        /// </summary>
        public IApplicationContext ApplicationContext
        {
            get
            {
                return this.applicationContext;
            }
            set
            {
                this.applicationContext = value;
            }
        }
    }
}

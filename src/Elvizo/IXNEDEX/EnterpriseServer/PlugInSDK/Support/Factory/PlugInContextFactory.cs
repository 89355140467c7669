/*
 * Builds the IPlugInContext that a plug-in is initialised with: a dictionary of host services
 * keyed by the type the plug-in asks for. The shorter overloads pass null for the stage model or
 * the server connection. Which conversion options, port info and dataflow options are registered
 * depends on the stage model. GetInterface returns the registered object cast to the requested
 * type, or default when the type is not registered.
 */
namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Factory
{
    using System;
    using System.Collections.Generic;
    using Elvizo.ESDCommonUI;
    using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
    using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
    using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context;

    /// <summary>
    /// Makes the context that a plug-in is initialised with: the host's services by the type
    /// the plug-in asks for.
    /// </summary>
    public static class PlugInContextFactory
    {
        public static IPlugInContext Create(ViewStateImpl viewState, CommonEditorDialogFactory commonEditorDialogFactory, IEventMediator eventMediator)
        {
            // A ViewStateImpl is passed on as IViewState, and no stage model is given.
            return Create(null, viewState, commonEditorDialogFactory, eventMediator);
        }

        public static IPlugInContext Create(object stageModel, IViewState viewState, CommonEditorDialogFactory commonEditorDialogFactory, IEventMediator eventMediator)
        {
            return Create(stageModel, null, viewState, commonEditorDialogFactory, eventMediator);
        }

        public static IPlugInContext Create(object stageModel, IServerConnectionInfo serverConnectionInfo, IViewState viewState, CommonEditorDialogFactory commonEditorDialogFactory, IEventMediator eventMediator)
        {
            var context = new PlugInContext();
            context.Services[typeof(IDialog)] = new DialogImpl(commonEditorDialogFactory);
            context.Services[typeof(IPlugInLog)] = new PlugInLogImpl();
            // The view state is registered under both types, so it can be found by asking for
            // either IViewState or ViewStateImpl.
            context.Services[typeof(IViewState)] = viewState;
            context.Services[typeof(ViewStateImpl)] = viewState;
            // A null connection is stored as is, so GetInterface returns null for it.
            context.Services[typeof(IServerConnectionInfo)] = serverConnectionInfo;
            context.Services[typeof(Interfaces.DataSource.IDataSourceService)] = new DataSourceServiceImpl();
            context.Services[typeof(IFieldFactory)] = new FieldFactoryImpl();
            context.Services[typeof(IResource)] = new ResourceImpl();
            context.Services[typeof(Interfaces.ProductResourceConfiguration.IProductResourceConfigurationService)] = new ProductResourceConfigurationServiceImpl();
            // Only a PlugInModelStageAdapter counts as a stage. Any other model gets the null
            // conversion options.
            var stage = stageModel as Adapters.PlugInModelStageAdapter;
            // A delegate is passed instead of the metadata itself, so the metadata is read when
            // the options call it. It is null when the node is not an AbstractDataflowNode or has
            // no parent dataflow.
            context.Services[typeof(IDataflowTypeConversionOptions)] = stage == null
                ? (IDataflowTypeConversionOptions)new NullDataflowTypeConversionOptions()
                : new DataflowTypeConversionOptions(() => (stage.DataflowNode as Dataflows.AbstractDataflowNode)?.ParentDataflow?.Metadata.ConversionMetadata);
            // When a stage model is given, no IPortInfo or IStageDataflowOptions is registered
            // here, so GetInterface returns null for them.
            if (stageModel == null)
            {
                // Without a stage there are no ports and no dataflow options.
                NullPortInfoImpl noPorts = new NullPortInfoImpl();
                context.Services[typeof(IPortInfo)] = noPorts;
                context.Services[typeof(IStageDataflowOptions)] = noPorts;
            }
            context.Services[typeof(Interfaces.PreviewFile.IPreviewFileService)] = new PreviewFileServiceImpl();
            context.Services[typeof(Interfaces.PreviewStage.IPreviewStageService)] = new PreviewStageServiceImpl();
            return context;
        }

        private class PlugInContext : IPlugInContext
        {
            /// <summary>
            /// Filled only by Create. A later entry for the same type would replace the earlier
            /// one.
            /// </summary>
            public readonly Dictionary<Type, object> Services = new Dictionary<Type, object>();

            /// <summary>
            /// Create never sets ServerId.
            /// </summary>
            public string ServerId { get; set; }

            public T GetInterface<T>()
            {
                object service;
                // A type that is missing or registered as null gives default(T), which is null for
                // the interface types used here.
                return Services.TryGetValue(typeof(T), out service) ? (T)service : default(T);
            }
        }
    }
}

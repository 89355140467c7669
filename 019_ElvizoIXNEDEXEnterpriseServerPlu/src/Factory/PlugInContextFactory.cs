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
            context.Services[typeof(IViewState)] = viewState;
            context.Services[typeof(ViewStateImpl)] = viewState;
            context.Services[typeof(IServerConnectionInfo)] = serverConnectionInfo;
            return context;
        }

        private class PlugInContext : IPlugInContext
        {
            public readonly Dictionary<Type, object> Services = new Dictionary<Type, object>();

            public string ServerId { get; set; }

            public T GetInterface<T>()
            {
                object service;
                return Services.TryGetValue(typeof(T), out service) ? (T)service : default(T);
            }
        }
    }
}

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Factory
{
    using Elvizo.ESDCommonUI;
    using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

    /// <summary>
    /// The host's services for an analysis tool and its session control, on the program's editor
    /// dialog factory.
    /// </summary>
    public class PlugInInterfaceFactory : IPlugInInterfaceFactory
    {
        private readonly CommonEditorDialogFactory commonEditorDialogFactory;

        public PlugInInterfaceFactory()
        {
        }

        public PlugInInterfaceFactory(CommonEditorDialogFactory commonEditorDialogFactory)
        {
            this.commonEditorDialogFactory = commonEditorDialogFactory;
        }
    }
}

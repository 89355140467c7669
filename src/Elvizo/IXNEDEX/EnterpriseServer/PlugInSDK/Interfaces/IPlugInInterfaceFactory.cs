namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces
{
    /// <summary>
    /// What an analysis tool and its session control are given by the host to reach its services.
    /// </summary>
    public interface IPlugInInterfaceFactory
    {
    }
}

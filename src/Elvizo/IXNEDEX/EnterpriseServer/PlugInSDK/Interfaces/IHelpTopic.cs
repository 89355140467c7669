namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces
{
    /// <summary>
    /// Something that has a page in the help: the page's name.
    /// </summary>
    public interface IHelpTopic
    {
        string Topic { get; }
    }
}

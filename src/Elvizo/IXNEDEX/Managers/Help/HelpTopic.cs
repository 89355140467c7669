using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

namespace Elvizo.IXNEDEX.Managers.Help
{
    /// <summary>
    /// A page of the help by its name.
    /// </summary>
    public class HelpTopic : IHelpTopic
    {
        public HelpTopic(string topic)
        {
            Topic = topic;
        }

        public string Topic { get; private set; }
    }
}

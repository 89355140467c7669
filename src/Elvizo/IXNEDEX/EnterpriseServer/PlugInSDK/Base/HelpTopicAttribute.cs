using System;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base
{
    /// <summary>Names the help topic of a control; without a topic, the control gives it itself.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class HelpTopicAttribute : Attribute
    {
        public HelpTopicAttribute()
        {
        }

        public HelpTopicAttribute(string topic)
        {
            Topic = topic;
        }

        public string Topic { get; private set; }
    }
}

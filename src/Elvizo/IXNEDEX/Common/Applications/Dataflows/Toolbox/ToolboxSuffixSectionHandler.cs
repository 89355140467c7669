using System.Configuration;
using System.Xml;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox
{
    /// <summary>
    /// Section handler of elvizo/toolboxSuffix: the section's text, the name of the toolbox XML
    /// file beside the program.
    /// </summary>
    public class ToolboxSuffixSectionHandler : IConfigurationSectionHandler
    {
        public object Create(object parent, object configContext, XmlNode section)
        {
            return section.InnerText.Trim();
        }
    }
}

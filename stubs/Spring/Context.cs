// Stand-in for Spring.NET (not served): the application context and the configuration section handlers.
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml;
using Spring.Core.IO;
using Spring.Objects.Factory;
using Spring.Objects.Factory.Xml;

namespace Spring.Context.Support
{
    /// <summary>A context over object definitions given as XML elements.</summary>
    public class XmlApplicationContext : IConfigurableApplicationContext
    {
        private readonly XmlObjectFactory factory = new XmlObjectFactory((IObjectFactory)null);

        public XmlApplicationContext(params XmlElement[] objectSections)
        {
            factory.Context = this;
            foreach (XmlElement section in objectSections)
            {
                factory.LoadDefinitions(section);
            }
            factory.PreInstantiate();
        }

        public IObjectFactory ObjectFactory
        {
            get { return factory; }
        }

        public object GetObject(string name)
        {
            return factory.GetObject(name);
        }

        public bool ContainsObject(string name)
        {
            return factory.ContainsObject(name);
        }

        public bool ContainsObjectDefinition(string name)
        {
            return factory.ContainsObjectDefinition(name);
        }

        public IResource GetResource(string location)
        {
            return new FileSystemResource(location);
        }
    }

    /// <summary>
    /// Section handler of spring/context: makes the context from the resources it lists,
    /// config://section for a section of the configuration file, else a file.
    /// </summary>
    public class ContextHandler : IConfigurationSectionHandler
    {
        public object Create(object parent, object configContext, XmlNode section)
        {
            var sections = section.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "resource").Select(e => LoadResource(e.GetAttribute("uri")));
            return new XmlApplicationContext(sections.ToArray());
        }

        private static XmlElement LoadResource(string uri)
        {
            if (uri.StartsWith("config://", StringComparison.OrdinalIgnoreCase))
            {
                return (XmlElement)ConfigurationManager.GetSection(uri.Substring("config://".Length));
            }
            var document = new XmlDocument();
            using (Stream stream = new FileSystemResource(uri).InputStream)
            {
                document.Load(stream);
            }
            return document.DocumentElement;
        }
    }

    /// <summary>Section handler of spring/objects: hands on the section's XML.</summary>
    public class DefaultSectionHandler : IConfigurationSectionHandler
    {
        public object Create(object parent, object configContext, XmlNode section)
        {
            return section;
        }
    }
}

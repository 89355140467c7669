// Stand-in for Spring.NET (not served): the interfaces and definitions of a small XML object container.
using System;
using System.Collections.Generic;
using System.IO;
using Spring.Core.IO;
using Spring.Objects.Factory;
using Spring.Objects.Factory.Config;

namespace Spring.Core.IO
{
    /// <summary>A readable resource, such as a file, that holds object definitions.</summary>
    public interface IResource
    {
        Stream InputStream { get; }
        string Description { get; }
    }

    /// <summary>A resource on the local file system, named by a path or a file:// address.</summary>
    public class FileSystemResource : IResource
    {
        private readonly string path;

        public FileSystemResource(string uri)
        {
            path = uri.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? uri.Substring("file://".Length) : uri;
        }

        public Stream InputStream
        {
            get { return File.OpenRead(path); }
        }

        public string Description
        {
            get { return "file [" + path + "]"; }
        }
    }
}

namespace Spring.Objects.Factory
{
    /// <summary>Gives objects by id.</summary>
    public interface IObjectFactory
    {
        object GetObject(string name);
        bool ContainsObject(string name);
    }

    /// <summary>An object that makes the object that its id stands for.</summary>
    public interface IFactoryObject
    {
        object GetObject();
        Type ObjectType { get; }
        bool IsSingleton { get; }
    }
}

namespace Spring.Objects.Factory.Config
{
    /// <summary>The description of one object: its type, scope, arguments and properties.</summary>
    public interface IObjectDefinition
    {
        string ObjectTypeName { get; }
        bool IsSingleton { get; }
        bool IsLazyInit { get; }
    }

    /// <summary>Sees, and may replace, every object that the container makes.</summary>
    public interface IObjectPostProcessor
    {
        object PostProcessBeforeInitialization(object instance, string name);
        object PostProcessAfterInitialization(object instance, string name);
    }
}

namespace Spring.Objects.Factory.Support
{
    /// <summary>Takes object definitions at run time.</summary>
    public interface IObjectDefinitionRegistry
    {
        void RegisterObjectDefinition(string name, IObjectDefinition definition);
        bool ContainsObjectDefinition(string name);
    }

    /// <summary>An object definition read from XML or made at run time.</summary>
    public class RootObjectDefinition : IObjectDefinition
    {
        public string ObjectTypeName { get; set; }
        public bool IsSingleton { get; set; } = true;
        public bool IsLazyInit { get; set; }
        public string InitMethodName { get; set; }
        public List<KeyValuePair<string, object>> ConstructorArguments { get; } = new List<KeyValuePair<string, object>>();
        public List<KeyValuePair<string, object>> Properties { get; } = new List<KeyValuePair<string, object>>();
    }

    /// <summary>Makes definitions for a type name.</summary>
    public class DefaultObjectDefinitionFactory
    {
        public IObjectDefinition CreateObjectDefinition(string typeName, string parent, AppDomain domain)
        {
            return new RootObjectDefinition { ObjectTypeName = typeName };
        }
    }
}

namespace Spring.Context
{
    /// <summary>The container that the program asks for its objects.</summary>
    public interface IApplicationContext : IObjectFactory
    {
        bool ContainsObjectDefinition(string name);
        IResource GetResource(string location);
    }

    /// <summary>A context whose definitions can be added to at run time.</summary>
    public interface IConfigurableApplicationContext : IApplicationContext
    {
        IObjectFactory ObjectFactory { get; }
    }

    /// <summary>An object that is handed the context that made it.</summary>
    public interface IApplicationContextAware
    {
        IApplicationContext ApplicationContext { set; }
    }
}

namespace Spring.Collections.Generic
{
    internal class NamespaceMarker { }
}

namespace Spring.Objects.Support
{
    internal class NamespaceMarker { }
}

namespace Spring.Objects.Factory.Attributes
{
    internal class NamespaceMarker { }
}

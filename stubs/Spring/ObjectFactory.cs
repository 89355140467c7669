// Stand-in for Spring.NET (not served): the XML object container that makes, wires and keeps the objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using Spring.Context;
using Spring.Core.IO;
using Spring.Objects.Factory.Config;
using Spring.Objects.Factory.Support;

namespace Spring.Objects.Factory.Xml
{
    /// <summary>A reference to another object by id.</summary>
    internal class ObjectReference
    {
        public string Name;
    }

    /// <summary>A list of values, turned into the list or array type that the target wants.</summary>
    internal class ManagedList
    {
        public string ElementTypeName;
        public List<object> Items = new List<object>();
    }

    /// <summary>The explicit null value.</summary>
    internal class NullValue
    {
    }

    /// <summary>
    /// Object factory over definitions read from an XML resource or element: constructor
    /// arguments and properties by value, reference, list or null, singletons, lazy init,
    /// init methods, post-processors and factory objects.
    /// </summary>
    public class XmlObjectFactory : IObjectFactory, IObjectDefinitionRegistry
    {
        private readonly Dictionary<string, RootObjectDefinition> definitions = new Dictionary<string, RootObjectDefinition>();
        private readonly List<string> definitionOrder = new List<string>();
        private readonly Dictionary<string, object> singletons = new Dictionary<string, object>();
        private readonly List<IObjectPostProcessor> postProcessors = new List<IObjectPostProcessor>();
        private readonly IObjectFactory parent;
        internal IApplicationContext Context;

        public XmlObjectFactory(IResource resource) : this(resource, null)
        {
        }

        public XmlObjectFactory(IResource resource, IObjectFactory parent) : this(parent)
        {
            var document = new XmlDocument();
            using (var stream = resource.InputStream)
            {
                document.Load(stream);
            }
            LoadDefinitions(document.DocumentElement);
        }

        internal XmlObjectFactory(IObjectFactory parent)
        {
            this.parent = parent;
        }

        internal void LoadDefinitions(XmlElement objects)
        {
            foreach (XmlElement element in objects.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "object"))
            {
                string id = element.GetAttribute("id");
                RegisterObjectDefinition(id.Length > 0 ? id : element.GetAttribute("name"), ParseDefinition(element));
            }
        }

        /// <summary>Makes the post-processors, then every singleton that isn't lazy.</summary>
        internal void PreInstantiate()
        {
            foreach (string name in definitionOrder.ToList())
            {
                Type type = ResolveType(definitions[name].ObjectTypeName);
                if (typeof(IObjectPostProcessor).IsAssignableFrom(type))
                {
                    postProcessors.Add((IObjectPostProcessor)GetObject(name));
                }
            }
            foreach (string name in definitionOrder.ToList())
            {
                RootObjectDefinition definition = definitions[name];
                if (definition.IsSingleton && !definition.IsLazyInit)
                {
                    GetObject(name);
                }
            }
        }

        public void RegisterObjectDefinition(string name, IObjectDefinition definition)
        {
            if (!definitions.ContainsKey(name))
            {
                definitionOrder.Add(name);
            }
            definitions[name] = definition as RootObjectDefinition ?? new RootObjectDefinition
            {
                ObjectTypeName = definition.ObjectTypeName,
                IsSingleton = definition.IsSingleton,
                IsLazyInit = definition.IsLazyInit
            };
        }

        public bool ContainsObjectDefinition(string name)
        {
            return definitions.ContainsKey(name);
        }

        public bool ContainsObject(string name)
        {
            return ContainsObjectDefinition(name.TrimStart('&')) || (parent != null && parent.ContainsObject(name));
        }

        /// <summary>
        /// Gives the object of an id; for a factory object, the object it makes, unless the id is
        /// prefixed with '&amp;'.
        /// </summary>
        public object GetObject(string name)
        {
            bool wantFactory = name.StartsWith("&");
            string id = name.TrimStart('&');
            RootObjectDefinition definition;
            if (!definitions.TryGetValue(id, out definition))
            {
                if (parent != null)
                {
                    return parent.GetObject(name);
                }
                // This stub throws ObjectCreationException for a name that is not defined here and
                // has no parent; Spring.NET throws NoSuchObjectDefinitionException.
                throw new ObjectCreationException("No object named '" + id + "' is defined");
            }
            object instance;
            if (!definition.IsSingleton || !singletons.TryGetValue(id, out instance))
            {
                instance = CreateObject(id, definition);
            }
            IFactoryObject factoryObject = instance as IFactoryObject;
            // This stub asks a factory object for its product afresh on every call and never reads
            // IFactoryObject.IsSingleton. Spring.NET caches the product of a singleton factory
            // object whose IsSingleton is true.
            return factoryObject != null && !wantFactory ? factoryObject.GetObject() : instance;
        }

        private object CreateObject(string name, RootObjectDefinition definition)
        {
            Type type = ResolveType(definition.ObjectTypeName);
            object instance;
            try
            {
                instance = Construct(type, definition);
            }
            catch (TargetInvocationException ex)
            {
                throw new ObjectCreationException("Error creating object '" + name + "': " + ex.InnerException.Message, ex.InnerException);
            }
            if (definition.IsSingleton && name != null)
            {
                singletons[name] = instance;
            }
            foreach (var property in definition.Properties)
            {
                SetProperty(name, instance, property.Key, property.Value);
            }
            // Only IApplicationContextAware is served in this stub. Spring.NET also gives the name
            // to IObjectNameAware objects and the factory to IObjectFactoryAware objects.
            var aware = instance as IApplicationContextAware;
            if (aware != null && Context != null)
            {
                aware.ApplicationContext = Context;
            }
            bool isPostProcessor = instance is IObjectPostProcessor;
            if (!isPostProcessor)
            {
                foreach (var processor in postProcessors)
                {
                    instance = processor.PostProcessBeforeInitialization(instance, name) ?? instance;
                }
            }
            // Only the init-method runs in this stub. Spring.NET also calls AfterPropertiesSet on
            // objects that implement IInitializingObject, before the init-method.
            if (!string.IsNullOrEmpty(definition.InitMethodName))
            {
                MethodInfo init = type.GetMethod(definition.InitMethodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
                if (init == null)
                {
                    throw new ObjectCreationException("Init method '" + definition.InitMethodName + "' not found on " + type.FullName);
                }
                try
                {
                    init.Invoke(instance, null);
                }
                catch (TargetInvocationException ex)
                {
                    throw new ObjectCreationException("Error initialising object '" + name + "': " + ex.InnerException.Message, ex.InnerException);
                }
            }
            if (!isPostProcessor)
            {
                foreach (var processor in postProcessors)
                {
                    instance = processor.PostProcessAfterInitialization(instance, name) ?? instance;
                }
            }
            if (definition.IsSingleton && name != null)
            {
                singletons[name] = instance;
            }
            return instance;
        }

        private object Construct(Type type, RootObjectDefinition definition)
        {
            var arguments = definition.ConstructorArguments;
            foreach (ConstructorInfo constructor in type.GetConstructors().Where(c => c.GetParameters().Length == arguments.Count))
            {
                ParameterInfo[] parameters = constructor.GetParameters();
                var values = new object[parameters.Length];
                bool fits = true;
                for (int i = 0; i < arguments.Count && fits; i++)
                {
                    string key = arguments[i].Key;
                    int index = i;
                    int position;
                    if (key != null && int.TryParse(key, out position))
                    {
                        index = position;
                    }
                    else if (key != null)
                    {
                        index = Array.FindIndex(parameters, p => p.Name == key);
                    }
                    object value;
                    fits = index >= 0 && index < parameters.Length && TryResolve(arguments[i].Value, parameters[index].ParameterType, out value) && SetAt(values, index, value);
                }
                if (fits)
                {
                    return constructor.Invoke(values);
                }
            }
            throw new ObjectCreationException("No constructor of " + type.FullName + " takes the " + arguments.Count + " configured argument(s)");
        }

        private static bool SetAt(object[] values, int index, object value)
        {
            values[index] = value;
            return true;
        }

        private void SetProperty(string name, object instance, string propertyName, object raw)
        {
            PropertyInfo property = instance.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
            if (property == null || !property.CanWrite)
            {
                throw new ObjectCreationException("Object '" + name + "' has no writable property '" + propertyName + "'");
            }
            object value;
            if (!TryResolve(raw, property.PropertyType, out value))
            {
                throw new ObjectCreationException("Property '" + propertyName + "' of object '" + name + "' can't take the configured value");
            }
            try
            {
                property.SetValue(instance, value, null);
            }
            catch (TargetInvocationException ex)
            {
                throw new ObjectCreationException("Error setting property '" + propertyName + "' of object '" + name + "': " + ex.InnerException.Message, ex.InnerException);
            }
        }

        /// <summary>Turns a configured value into a value of the target type.</summary>
        private bool TryResolve(object raw, Type target, out object value)
        {
            value = null;
            Type plain = Nullable.GetUnderlyingType(target) ?? target;
            if (raw == null || raw is NullValue)
            {
                return !target.IsValueType || plain != target;
            }
            if (raw is ObjectReference)
            {
                value = GetObject(((ObjectReference)raw).Name);
                return value == null || target.IsInstanceOfType(value);
            }
            if (raw is RootObjectDefinition)
            {
                value = CreateObject(null, (RootObjectDefinition)raw);
                return target.IsInstanceOfType(value);
            }
            if (raw is ManagedList)
            {
                return TryResolveList((ManagedList)raw, target, out value);
            }
            string text = (string)raw;
            try
            {
                if (plain == typeof(string) || plain == typeof(object))
                {
                    value = text;
                }
                else if (plain.IsEnum)
                {
                    value = Enum.Parse(plain, text, true);
                }
                else if (plain == typeof(Type))
                {
                    value = ResolveType(text);
                }
                else
                {
                    TypeConverter converter = TypeDescriptor.GetConverter(plain);
                    if (!converter.CanConvertFrom(typeof(string)))
                    {
                        return false;
                    }
                    value = converter.ConvertFromInvariantString(text);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool TryResolveList(ManagedList list, Type target, out object value)
        {
            value = null;
            Type elementType = typeof(object);
            if (target.IsArray)
            {
                elementType = target.GetElementType();
            }
            else if (target.IsGenericType && target.GetGenericArguments().Length == 1)
            {
                elementType = target.GetGenericArguments()[0];
            }
            else if (!string.IsNullOrEmpty(list.ElementTypeName))
            {
                elementType = ResolveType(list.ElementTypeName);
            }
            var items = new List<object>();
            foreach (object raw in list.Items)
            {
                object item;
                if (!TryResolve(raw, elementType, out item))
                {
                    return false;
                }
                items.Add(item);
            }
            if (target.IsArray || target == typeof(object) && elementType != typeof(object))
            {
                Array array = Array.CreateInstance(elementType, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }
                value = array;
            }
            else if (target.IsAssignableFrom(typeof(ArrayList)))
            {
                value = new ArrayList(items);
            }
            else
            {
                Type listType = target.IsInterface ? typeof(List<>).MakeGenericType(elementType) : target;
                var collection = (IList)Activator.CreateInstance(listType);
                items.ForEach(i => collection.Add(i));
                value = collection;
            }
            return target.IsInstanceOfType(value);
        }

        internal static Type ResolveType(string typeName)
        {
            Type type = Type.GetType(typeName, false);
            if (type == null)
            {
                string plainName = typeName.Split(',')[0].Trim();
                type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(plainName, false)).FirstOrDefault(t => t != null);
            }
            if (type == null)
            {
                throw new ObjectCreationException("Type '" + typeName + "' can't be found");
            }
            return type;
        }

        private RootObjectDefinition ParseDefinition(XmlElement element)
        {
            var definition = new RootObjectDefinition
            {
                ObjectTypeName = element.GetAttribute("type"),
                IsSingleton = element.GetAttribute("singleton") != "false",
                IsLazyInit = element.GetAttribute("lazy-init") == "true",
                InitMethodName = element.GetAttribute("init-method")
            };
            foreach (XmlElement child in element.ChildNodes.OfType<XmlElement>())
            {
                if (child.LocalName == "constructor-arg")
                {
                    string key = child.HasAttribute("index") ? child.GetAttribute("index") : child.HasAttribute("name") ? child.GetAttribute("name") : null;
                    definition.ConstructorArguments.Add(new KeyValuePair<string, object>(key, ParseValueHolder(child)));
                }
                else if (child.LocalName == "property")
                {
                    definition.Properties.Add(new KeyValuePair<string, object>(child.GetAttribute("name"), ParseValueHolder(child)));
                }
            }
            return definition;
        }

        /// <summary>Reads the value of a constructor-arg or property: an attribute or one child element.</summary>
        private object ParseValueHolder(XmlElement holder)
        {
            if (holder.HasAttribute("value"))
            {
                return holder.GetAttribute("value");
            }
            if (holder.HasAttribute("ref"))
            {
                return new ObjectReference { Name = holder.GetAttribute("ref") };
            }
            XmlElement child = holder.ChildNodes.OfType<XmlElement>().FirstOrDefault();
            return child == null ? null : ParseValue(child);
        }

        private object ParseValue(XmlElement element)
        {
            switch (element.LocalName)
            {
                case "value":
                    return element.InnerText;
                case "ref":
                    string target = element.GetAttribute("object");
                    return new ObjectReference { Name = target.Length > 0 ? target : element.GetAttribute("local") };
                case "null":
                    return new NullValue();
                case "object":
                    return ParseDefinition(element);
                case "list":
                    var list = new ManagedList { ElementTypeName = element.GetAttribute("element-type") };
                    foreach (XmlElement item in element.ChildNodes.OfType<XmlElement>())
                    {
                        list.Items.Add(ParseValue(item));
                    }
                    return list;
                // This stub reads only value, ref, null, object and list. Spring.NET also takes
                // set, dictionary, name-values and idref, which throw here.
                default:
                    throw new ObjectCreationException("Unknown element <" + element.LocalName + "> in object definitions");
            }
        }
    }

    /// <summary>An object could not be made as configured.</summary>
    public class ObjectCreationException : Exception
    {
        public ObjectCreationException(string message) : base(message)
        {
        }

        public ObjectCreationException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}

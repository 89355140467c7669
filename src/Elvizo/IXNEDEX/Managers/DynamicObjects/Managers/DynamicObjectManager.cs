/*
 * Turns a definition name into a new instance of T through the Spring.NET application context,
 * which must be injected before Add is called. Each instance is kept under a fresh GUID id for
 * Get, and ready-made objects passed to Add(T) skip the container.
 */
using System;
using System.Collections.Generic;
using Spring.Context;
using Spring.Objects.Factory.Config;
using Spring.Objects.Factory.Support;

namespace Elvizo.IXNEDEX.Managers.DynamicObjects.Managers
{
    /// <summary>
    /// Makes plug-in objects from their definitions through the application's object container, so
    /// that its post-processors (the plug-in builders) wrap them for the host. Each Add makes a new object.
    /// </summary>
    public class DynamicObjectManager<T> : IDynamicObjectManager<T>, IApplicationContextAware where T : class
    {
        private readonly Dictionary<string, T> objects = new Dictionary<string, T>();

        public IApplicationContext ApplicationContext { get; set; }

        public string Add(string definition)
        {
            if (string.IsNullOrEmpty(definition))
            {
                return null;
            }
            // An unknown name is registered on the spot, using the name itself as the type name.
            // This needs a configurable context whose object factory is a definition registry;
            // otherwise the casts throw.
            if (!ApplicationContext.ContainsObjectDefinition(definition))
            {
                var registry = (IObjectDefinitionRegistry)((IConfigurableApplicationContext)ApplicationContext).ObjectFactory;
                var objectDefinition = (RootObjectDefinition)new DefaultObjectDefinitionFactory().CreateObjectDefinition(definition, null, AppDomain.CurrentDomain);
                // Registered as a prototype, so each GetObject builds a fresh object and two Adds
                // of one definition give two objects with two ids.
                objectDefinition.IsSingleton = false;
                registry.RegisterObjectDefinition(definition, objectDefinition);
            }
            T item = ApplicationContext.GetObject(definition) as T;
            if (item == null)
            {
                throw new InvalidOperationException(string.Format("'{0}' does not make a {1}.", definition, typeof(T).Name));
            }
            return Add(item);
        }

        public string Add(T item)
        {
            // A new GUID is made on every call, so adding the same item twice stores it under two
            // ids.
            string id = Guid.NewGuid().ToString();
            objects[id] = item;
            return id;
        }

        public T Get(string id)
        {
            T item;
            // A null or unknown id gives null instead of throwing.
            return id != null && objects.TryGetValue(id, out item) ? item : null;
        }
    }
}

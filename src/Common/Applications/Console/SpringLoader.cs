/*
 * Adds object definitions to a Spring application context at run time, given an object id and a
 * type name. Spring supplies the context through IApplicationContextAware. The two-argument
 * overload registers singletons, and the three-argument one lets the caller choose.
 */
using System;
using Spring.Context;
using Spring.Objects.Factory;
using Spring.Objects.Factory.Config;
using Spring.Context.Support;
using Spring.Objects.Support;
using Spring.Objects.Factory.Support;
using Spring.Objects.Factory.Xml;

namespace Common.Applications.Console
{
    public class SpringLoader : IApplicationContextAware
    {
        private IApplicationContext applicationContext;

        public IApplicationContext ApplicationContext
        {
            get { return this.applicationContext; }
            set { this.applicationContext = value; }
        }

        public void RegisterObjectDefinition(string id, string type)
        {
            RegisterObjectDefinition(id, type, true);
        }

        /// <summary>
        /// Does nothing unless the context is configurable, its object factory accepts
        /// registrations, and the id is not yet defined, so a second call with the same id keeps
        /// the first definition.
        /// </summary>
        public void RegisterObjectDefinition(string id, string type, bool isSingleton)
        {
            var xctx = this.applicationContext as IConfigurableApplicationContext;
            if (null != xctx)
            {
                if (!applicationContext.ContainsObjectDefinition(id))
                {
                    IObjectDefinitionRegistry oreg = xctx.ObjectFactory as IObjectDefinitionRegistry;
                    if (null != oreg)
                    {
                        DefaultObjectDefinitionFactory odf = new DefaultObjectDefinitionFactory();
                        // The type name is resolved in the current AppDomain, and no parent
                        // definition is given.
                        RootObjectDefinition objDef = odf.CreateObjectDefinition(type, null, AppDomain.CurrentDomain) as RootObjectDefinition;
                        if (null != objDef)
                        {
                            objDef.IsSingleton = isSingleton;
                        }
                        oreg.RegisterObjectDefinition(id, objDef);
                    }
                }
            }
        }

    }
}

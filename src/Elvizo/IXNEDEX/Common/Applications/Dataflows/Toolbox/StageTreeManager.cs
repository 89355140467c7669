using System.Collections;
using System;
using System.Configuration;
using System.IO;
using Infragistics.Win.UltraWinTree;
using log4net;
using Spring.Collections.Generic;
using Spring.Context;
using Spring.Core.IO;
using Spring.Objects.Factory.Xml;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Properties;


namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox
{
    /// <summary>
    /// I load the toolbox tree nodes from the WCL XML file
    /// </summary>
    public class StageTreeManager : IApplicationContextAware
    {
        #region Logging Definition

        private static readonly ILog log = LogManager.GetLogger(typeof(StageTreeManager));

        #endregion

        #region IApplicationContextAware Members

        /// <summary>
        /// I hold the context to be used by the class in WCL XML parsing. 
        /// </summary>
        private IApplicationContext applicationContext;

        public IApplicationContext ApplicationContext
        {
            get { return applicationContext; }
            set { applicationContext = value; }
        }

        #endregion

        /// <summary>
        /// I hold the root url for downloading the resource.
        /// </summary>
        private string downloadPrefix = string.Empty;

        /// <summary>
        /// I am the section in the config file that identifies the download suffix.  This should differ by
        /// toolbox control used in the toolboxes.
        /// </summary>
        private string configSection = "elvizo/toolboxSuffix";

        /// <summary>
        /// I am the root node name specified in the WCL XML
        /// </summary>
        private string rootNodeObjectID = "Root";

        /// <summary>
        /// I hold the director the application was started from when building nodes.
        /// </summary>
        private string currentDirectory = string.Empty;

        /// <summary>
        /// I construct the objects and set the downloadSuffix from the configuration file.
        /// </summary>
        public StageTreeManager()
        {
            // Get the current download suffix.
            SetDownloadPrefix();
        }

        /// <summary>
        /// I construct the objects and set the downloadSuffix from the configuration file.
        /// </summary>
        public StageTreeManager(string rootNodeObjectID)
        {
            // Overrides the default "Root" id, so the factory lookup in BuildTreeNodes uses this
            // object id instead. A null or unknown id yields no nodes rather than an error.
            this.rootNodeObjectID = rootNodeObjectID;
            // Get the current download suffix.
            SetDownloadPrefix();
        }
        /// <summary>
        /// I set the download prefix from the configuration file.
        /// </summary>
        private void SetDownloadPrefix()
        {
            // Get the current download suffix.
            downloadPrefix = ConfigurationManager.GetSection(configSection) as string;
            log.DebugFormat("Download prefix set: {0}",downloadPrefix);
        }

        /// <summary>
        /// I Build the tree nodes to be displayed in the TreeControl.
        /// </summary>
        /// <returns>The array of UltraTreeNode objects to be displayed</returns>
        public UltraTreeNode[] BuildTreeNodes()
        {
            log.Debug("BuildTreeNodes started");
            ArrayList nodeList = new ArrayList();
            try
            {
                // Load the XML from the source.
                IResource resource = applicationContext.GetResource(GetBaseAddress());


                XmlObjectFactory factory = null;
                try
                {
                    log.Debug("Constructing object factory");
                    // Construct the factory using the loaded XML
                    factory
                        = new XmlObjectFactory(resource,applicationContext); 
                    log.Debug("Object factory construction complete");
                }
                catch(Exception exc)
                {
                    log.ErrorFormat("Error creating object factory: {0}",exc);
                }
                
                
                // If the factory was initialized... 
                if(factory != null)
                {   // ...get the root node...
                    log.Debug("Getting root node...");
                    // The "as" cast means an object of another type under this id is treated like
                    // a missing root: no nodes are added and no error node is shown.
                    G1Node rootNode = factory.GetObject(rootNodeObjectID) as G1Node;

                    // ...If the root node is to be used...
                    if(rootNode != null)
                    {   // ...build the tree from the foot node.
                        log.Debug("rootNode is not null");

                        // Get the child nodes
                        foreach (G1Node node in rootNode.Nodes)
                        {
                            log.DebugFormat("Adding child node - {0}",node);
                            nodeList.Add(node);
                        }
                    }
                    log.Debug("Root node complete.");

                }
                else
                {   // ...otherwise, build the "Error" node.
                    // The error node is added only when the factory could not be built; a missing
                    // root node leaves the list empty instead.
                    G1Node node = new G1Node(new ErrorNodeStrategy());
                        node.Text = Resources.ConfigError;
                    nodeList.Add(node);

                }
            }
            // If there was an error in constructing the nodes...
            catch(Exception exc)
            {   // ...put it out in the log.
                // Errors are logged and swallowed, so the caller receives whatever nodes were
                // added before the failure, possibly an empty array, and never an exception.
                log.ErrorFormat("Error building nodes: {0}",exc);
            }
            // Cast and return the nodes as an array
            var nodes = nodeList.ToArray(typeof(UltraTreeNode)) as UltraTreeNode[];
            log.Debug("BuildTreeNodes completed");

            return nodes;
        }


        /// <summary>
        /// I get the base address to use in downloading the stage tree XML.
        /// </summary>
        /// <returns></returns>
        private string GetBaseAddress()
        {
            log.Debug("GetBaseAddress");
            // Build the download prefix
            var addressBuilder = new System.Text.StringBuilder();

            // If the current directory is empty or null...
            if(String.IsNullOrEmpty(currentDirectory))
            {   // ...set it.
                // The program's folder, where the toolbox XML ships, whatever folder it was started from.
                currentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            }
        addressBuilder.AppendFormat("file://{0}/{1}",currentDirectory, downloadPrefix);

            // If debug is enabled for logging...
            if(log.IsDebugEnabled)
            {   // ...put out the download location.
                log.Debug(string.Format("Base address for download: {0}",addressBuilder.ToString()));
            }
                
           return addressBuilder.ToString();

        }
        
    }
}

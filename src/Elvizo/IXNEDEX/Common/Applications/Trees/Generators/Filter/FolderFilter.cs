using System;
using System.Collections;

using log4net;

using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;

namespace Elvizo.IXNEDEX.Common.Applications.Trees.Generators.Filter
{
    /// <summary>
    /// A node filter used to create the nodes in the filter section
    /// of the navigation tree. This class is a primer for similar Filter classes.
    /// 
    /// To create a new FolderFilter derived class, look at the build Exercise as a reference.
    /// </summary>
    public abstract class FolderFilter : IChildrenNodeFilter
    {
        /// <summary>
        /// One logger shared by all derived filters, named after this base class.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(FolderFilter));

        /// <summary>
        /// Retrieves the name of the item. Child classes are required to implement
        /// this method.
        /// </summary>
        /// <param name="infoObject"></param>
        /// <returns></returns>
        protected abstract string GetObjectDescriptorName(Object infoObject);

        /// <summary>
        /// Retrieves the name of the item. Child classes are required to implement
        /// this method.
        /// </summary>
        /// <param name="infoObject"></param>
        /// <returns></returns>
        protected abstract string GetObjectName(Object infoObject);

        protected IEventMediator eventMediator;

        /// <summary>
        /// This is the actual data to create the tree from.  This
        /// could be a list of Reachback Stage Information, AAL Activity
        /// Information, etc... The implementor deicdes the source of the 
        /// tree.
        /// </summary>
        protected IDictionary infoMap;

        /// <summary>
        /// The system's Folders as represented in the database.  This is 
        /// used as an index for the navigation tree.
        /// </summary>
        protected FolderCollection folders;

        /// <summary>
        /// Reference to the Node Factory. This constructs the nodes for 
        /// the filter section.
        /// </summary>
        protected AllInfoFactory factory;

        /// <param name="newInfoMap">The information map containing information to build
        /// the tree around.</param>
        /// <param name="newFactory">The node factory responsible for creating the nodes in 
        /// the filter section.</param>
        public FolderFilter(IDictionary newInfoMap, AllInfoFactory newFactory)
        {
            // Both arguments are required; a null map or factory fails here rather than during
            // tree building.
            if (newInfoMap == null)
            {
                throw new ArgumentNullException("newInfoMap");
            }
            if (newFactory == null)
            {
                throw new ArgumentNullException("newFactory");
            }

            infoMap = newInfoMap;
            factory = newFactory;


            log.Debug("Constructed");
        }

        #region IEventSubscriber Members

        /// <summary>
        /// This IEventSubscriber property gets passed to the factory that 
        /// is responsible for creating the nodes.
        /// </summary>
        public IEventMediator EventMediator
        {
            get { return eventMediator; }
            set 
            { 
                eventMediator = value;
                // Forwarded so the factory can pass the mediator to the nodes it creates.
                factory.EventMediator = value;
            }
        }

        #endregion

        #region IChildrenNodeFilter Members

        /// <summary>
        /// Calls the folder service to retrieve all of the defined folders.
        /// Folders repreent the hierarchical structure of the permanent store
        /// that the application saves too.
        /// 
        /// This data is then passed to the AddFolders routine, along with a container
        /// for all items that have been added to the tree.
        /// </summary>
        /// <param name="node"></param>
        public void FilterNodeChildren(G1Node node)
        {
            log.Debug("FilterNodeChildren");

            // Folders are fetched again on every call, so each expansion reflects the current
            // store.
            folders = ServiceFacade.Instance.FolderServices.GetRootFolders();
            // Shared by the folder walk and the loose-item pass; the factory is given it to record
            // what it adds.
            Hashtable added = new Hashtable();
            // Folders go first so items already placed in a folder are skipped below as unfiled.
            AddFolders(node, folders, added);

            //Add the items that are not in any folder.
            foreach (Object infoObject in infoMap.Values)
            {
                // Uses GetObjectName as the key, so it must match the key the factory records in
                // the table.
                if (added.Contains(GetObjectName(infoObject)) == false)
                {
                    // A failure on one item is logged and skipped so the rest of the list still
                    // appears.
                    try
                    {
                        G1Node child = CreateInfoNode(GetObjectDescriptorName(infoObject), added);
                        if (child != null)
                        {
                            // A null child from the factory is simply left out.
                            node.Nodes.Add(child);
                        }
                    }
                    catch (Exception e)
                    {
                        log.ErrorFormat("Error adding node to nav tree: {0} - {1}",
                            GetObjectDescriptorName(infoObject), e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// PreOrder walk of a Folder hierarchy to build a tree node structure
        /// </summary>
        /// <param name="node">
        /// The node to add to from within the tree.
        /// </param>
        /// <param name="childFolders">
        /// The folders to create nodes out of.
        /// </param>
        /// <param name="addedServices">
        /// Prevents duplicate nodes from being created.
        /// </param>
        private void AddFolders(G1Node node, FolderCollection childFolders, Hashtable addedServices)
        {
            log.Debug("AddFolders");

            try
            {
                // One failing folder stops the rest of this level, since the try wraps the whole
                // loop.
                foreach (Folder folder in childFolders)
                {
                    G1Node child = AddChild(folder, addedServices);
                    if (child != null)
                    {
                        node.Nodes.Add(child);
                    }
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("Error adding folder node: {0}", e.Message);
            }
        }


        /// <summary>
        /// Creates a single node out of a folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="addedServices">A container for all items added to the tree.</param>
        private G1Node AddChild(Folder folder, Hashtable addedServices)
        {
            log.Debug("AddChild");

            G1Node child = null;
            if (folder is FolderItem)
            {
                FolderItem folderItem = folder as FolderItem;
                // An item already in the tree is skipped, so an item filed in two folders shows
                // only once.
                if (addedServices.ContainsKey(folderItem.key) == false)
                {
                    child = (G1Node)CreateInfoNode(folderItem.key, addedServices);
                }
            }
            else
            {
                // Folders recurse into their items; a null child also skips its subtree.
                child = CreateFolderNode(folder);
                if (folder.items != null && child != null)
                {
                    AddFolders(child, folder.items, addedServices);
                }
            }

            return child;
        }

        #endregion

        /// <summary>
        /// A command that trickles down through implementation strategies to
        /// create a folder node of the specified type.  Because this is generics,
        /// it is impossible to have a pure virtual factory so we're forced to 
        /// rely on local classes for the construction.  This should be fairly
        /// easily refactored in the future when an elegant solution is created.
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        private G1Node CreateFolderNode(Folder folder)
        {
            log.Debug("CreateFolderNode");

            return (factory.CreateFolderNode(folder));
        }


        /// <summary>
        /// A command that trickles down through implementation strategies to
        /// create an Info node the specified type.  Because this is generics,
        /// it is impossible to have a pure virtual factory so we're forced to 
        /// rely on local classes for the construction.  This should be fairly
        /// easily refactored in the future when an elegant solution is created.
        /// </summary>
        /// <param name="descriptorName">This is the label that shows up in the node.</param>
        /// <param name="addedServices">Hastable containing all objects added to tree. Prevents duplicates.</param>
        private G1Node CreateInfoNode(String descriptorName, Hashtable addedServices)
        {
            log.DebugFormat("CreateInfoNode - {0}", descriptorName);

            return (factory.CreateInfoNode(descriptorName, addedServices));
        }

    }
}

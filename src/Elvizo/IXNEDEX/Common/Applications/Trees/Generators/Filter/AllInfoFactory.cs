using System.Collections;

using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;


namespace Elvizo.IXNEDEX.Common.Applications.Trees.Generators.Filter
{
    /// <summary>
    /// A factory that creates specific G1Nodes.
    /// </summary>
    public abstract class AllInfoFactory
    {
        /// <summary>
        /// Implemented by factory implementors.
        /// <returns>A specific G1Node representing a Folder object.</returns>
        public abstract G1Node CreateFolderNode(Folder folder);

        /// <summary>
        /// Implemented by factory implementors.
        /// <returns>A specific G1Node representing an Info object.</returns>
        public abstract G1Node CreateInfoNode(string descriptorName, Hashtable addedServices);

        /// <summary>
        /// Protected reference to the IEventMediator
        /// </summary>
        protected IEventMediator eventMediator;

        /// <summary>
        /// IEventMediator property created for each node.
        /// </summary>
        public IEventMediator EventMediator
        {
            // FolderFilter sets this when its own mediator is set, so created nodes can be wired
            // to it.
            get { return eventMediator; }
            set { eventMediator = value; }
        }

    }
}

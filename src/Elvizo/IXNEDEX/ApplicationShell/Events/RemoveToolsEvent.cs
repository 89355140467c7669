using System;
using System.Collections.Specialized;

namespace Elvizo.IXNEDEX.ApplicationShell.Events
{

    /// <summary>
    /// This event is raised by the main window's EventHandler in order to 
    /// disable certain tools that can effect the state of the application
    /// and cause unncessary processing. These tools are removed (disabled) 
    /// once a client has logged in.
    /// </summary>
    public class RemoveToolsEvent : AbstractEvent
    {
        /// <summary>
        /// Gets the Tool's Key property
        /// </summary>
        public StringCollection ToolKeys
        {
            // The collection passed to the constructor is returned as is, so callers share one
            // list; edits made by either side are seen by the other.
            get { return toolKeys; }
        }

        private StringCollection toolKeys = new StringCollection();

        /// <summary>
        /// Constructor for RemoveToolsEvent
        /// </summary>
        /// <param name="toolKeys">The keys to remove</param>
        public RemoveToolsEvent(StringCollection toolKeys)
        {
            // This replaces the empty default collection, so passing null leaves ToolKeys null
            // rather than empty.
            this.toolKeys = toolKeys;
        }

    }
}

using System;

using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Controls.Canvas;

using Elvizo.IXNEDEX.Common.Applications.Editing.Canvas;

namespace Elvizo.IXNEDEX.Common.Applications.Editing
{
    /// <summary>
    /// The control that hosts the canvas and the navigation bar for embedded flows.
    /// </summary>
    public interface IEditContextControl
    {
        string Id
        {
            get;
            set;
        }

        IDataflowNode[] DataflowNodes
        {
            get;
            set;
        }

        CanvasControl CanvasControl
        {
            get;
            set;
        }

        /// <summary>
        /// Indicator that the exists an embedded flow
        /// </summary>
        bool HasEmbeddedFlow
        {
            get;
            set;
        }

        /// <summary>
        /// Nulls out all embedded canvas nodes.  For use
        /// for force save of the embedded flow
        /// </summary>
        void ResetLocations();
        /// <summary>
        /// Like ResetLocations; its exact scope is set by the implementation.
        /// </summary>
        void ResetAllLocations();

        /// <summary>
        /// Event to monitor when the NavigationBar selection has changed
        /// </summary>
        event EventHandler NavigationBarSelectedLocationChanged;

        /// <summary>
        /// Name of the currently selected Embedded Flow
        /// </summary>
        string SelectedFlow
        {
            get;
            set;
        }

        /// <summary>
        /// Sets the current navigation bar location 
        /// </summary>
        /// <param name="name"></param>
        void SetNavigationBarSelection(string name);

        BreadCrumbNode SelectedBreadCrumbNode
        {
            get;
            set;
        }

      }
}

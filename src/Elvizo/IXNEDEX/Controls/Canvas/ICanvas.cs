using System;
using System.Drawing;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.ESDCommonUI;
using System.Windows.Forms;
using Elvizo.IXNEDEX.Controls.Canvas.Objects.Descriptors;

namespace Elvizo.IXNEDEX.Controls.Canvas
{
    /// <summary>
    /// This is the canvas that the user will use.  The canvas can have:
    /// - Nodes
    /// - Links
    /// - Groups
    /// </summary>
    public interface ICanvas
	{
		 /// <summary>
		 /// Returns a list of all the canvasObjects in the canvas.
		 /// </summary>
		 /// <returns>An array of canvasObjects.</returns>
		 /// <seealso cref="Elvizo.ESD.Controls.Canvas.Objects.ICanvasObject"/>
		 ICanvasObject[] CanvasObjects { get; }

		 /// <summary>
		 /// Returns an array of the all the selected canvasObjects.
		 /// </summary>
		 /// <returns>An array of canvasObjects.</returns>
		 /// <seealso cref="Elvizo.ESD.Controls.Canvas.Objects.ICanvasObject"/>
		 ICanvasObject[] SelectedCanvasObjects { get; }

        /// <summary>
        /// The ID to this canvas.
        /// </summary>
        string ID { get; }

        /// <summary>
        /// The IEventMediator the canvas will use to notify other components of the actions performed on the canvas.
        /// </summary>
        IEventMediator EventMediator { get; set; }

		/// <summary>
		/// Indicates if the canvas is in read only mode.  
		/// In read only mode the user cannot add objects to the canvas or
		/// move existing objects on the canvas.
		/// </summary>
		bool IsReadOnly { get; set; }

        /// <summary>
        /// Returns the point the user right clicked.
        /// This is only set when the user right clicks on the canvas,
        /// but not on any objects.
        /// </summary>
        Point PointClicked { get; set; }

        /// <summary>
        /// Called when the canvas gets a drop event.
        /// </summary>
        /// <param name="evt"></param>
        void DoDrop(DragEventArgs evt);

        /// <summary>
        /// Shows the context menu with given actionItems.
        /// </summary>
        /// <param name="actionItems">Array of action items for the context menu.</param>
        /// <param name="position">Position on the canvas to show the context menu.</param>
        void ShowContextMenu(ActionItem[] actionItems, System.Drawing.Point position);

        /// <summary>
        /// Creates a canvasNode without a ICanvasNodeDescriptor.
        /// This information should be retrieved and perhaps used
        /// to layout the node's labels.
        /// </summary>
        /// <param name="canvasNodeDescriptor"></param>
        /// <returns></returns>
        ICanvasNode CreateNode(CanvasNodeDescriptor canvasNodeDescriptor);

        /// <summary>
        /// Creates a canvasLink from the fromPort to the toPort.
        /// If either of the ports are null, an ArgumentNullException is thrown.
        /// </summary>
        /// <param name="fromPort"></param>
        /// <param name="toPort"></param>
        /// <returns></returns>
        ICanvasLink CreateLink(ICanvasPort fromPort, ICanvasPort toPort);

        /// <summary>
        /// This checks to see if the linking tried will cause a cycle.
        /// </summary>
        /// <param name="link">Node to check.</param>
        /// <returns>true if this node causes a cycle, false otherwise.</returns>
        bool HasCycle(ICanvasLink link);

        /// <summary>
        /// Adds a canvasObject to the canvas.
        /// </summary>
        /// <param name="canvasObject">Object to add.</param>
        void Add(ICanvasObject canvasObject);

        /// <summary>
        /// Deletes a canvasObject from the canvas.
        /// </summary>
        /// <param name="canvasObject">The canvasObject to delete.</param>
        void Delete(ICanvasObject canvasObject);

        /// <summary>
        /// Clears the canvas of all objects.
        /// </summary>
        void Clear();
        
        /// <summary>
        /// Returns true if the canvas contains the passed in object.
        /// </summary>
        /// <param name="canvasObject">Object to check.</param>
        /// <returns>True if the object exists in this canvas, falase otherwise.</returns>
        bool Contains(ICanvasObject canvasObject);

        /// <summary>
        /// Makes a ICanvasObject visible in the canvas.
        /// </summary>
        /// <param name="canvasObject">Canvas object to make visible.</param>
        void MakeVisible(ICanvasObject canvasObject);

        /// <summary>
        /// Displays a temporary message on the status label on the diagram.
        /// </summary>
        /// <param name="message">The message to display.</param>
        void DisplayStatusMessage(string message);
    }
}

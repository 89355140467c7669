using Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Common.Applications.Editing
{
    /// <summary>
    /// The <code>IModelViewAssociation</code> represents the methods necessary for
    /// associating graphical objects residing on a canvas with non-graphical objects in 
    /// a client instance.  These methods support classes that implement <code>ICanvasObject</code>
    /// as well as list items used in various tree and list controls.
    /// </summary>
    public interface IModelViewAssociation
    {
        /// <summary>
        /// Associates a canvas object with a non-graphical (model) object.  This operation is one to one, so
        /// each time this method is called the current mapping (or mappings) are removed first.
        /// </summary>
        /// <param name="canvasLink">The canvas object to map.</param>
        /// <param name="modelObject">The model object to map.</param>
        void AddAssociation(ICanvasLink canvasLink, object modelObject);

        /// <summary>
        /// Associates a canvas object with a non-graphical (model) object.  This operation is one to one, so
        /// each time this method is called the current mapping (or mappings) are removed first.
        /// </summary>
        /// <param name="canvasNode">The canvas object to map.</param>
        /// <param name="modelObject">The model object to map.</param>
        void AddAssociation(ICanvasNode canvasNode, object modelObject);

        /// <summary>
        /// Associates a canvas object with a non-graphical (model) object.  This operation is one to one, so
        /// each time this method is called the current mapping (or mappings) are removed first.
        /// </summary>
        /// <param name="canvasPort">The canvas object to map.</param>
        /// <param name="modelObject">The model object to map.</param>
        void AddAssociation(ICanvasPort canvasPort, object modelObject);

        /// <summary>
        /// Associates a canvas object with a non-graphical (model) object.  This operation is one to one, so
        /// each time this method is called the current mapping (or mappings) are removed first.
        /// </summary>
        /// <param name="canvasInspectionPoint">The canvas object to map.</param>
        /// <param name="modelObject">The model object to map.</param>
        void AddAssociation(ICanvasInspectionPoint canvasInspectionPoint, object modelObject);

        /// <summary>
        /// Gets a mapped canvas object with the given model object.
        /// </summary>
        /// <param name="modelObject">The model object.</param>
        /// <returns>A mapped canvas object, null otherwise.</returns>
        ICanvasObject GetAssociatedCanvasObject(object modelObject);

        /// <summary>
        /// Gets a mapped model object with the given canvas object.
        /// </summary>
        /// <param name="canvasObject">The canvas object.</param>
        /// <returns>A mapped model object, null otherwise.</returns>
        object GetAssociatedModelObject(ICanvasObject canvasObject);

        /// <summary>
        /// Determines whether the given canvas object has a mapping.
        /// </summary>
        /// <param name="canvasObject">The canvas object.</param>
        bool IsAssociatedCanvasObject(ICanvasObject canvasObject);

        /// <summary>
        /// Determines whether the given model object has a mapping.
        /// </summary>
        /// <param name="modelObject">The model object.</param>
        bool IsAssociatedModelObject(object modelObject);

        /// <summary>
        /// Removes a mapping with the given canvas link.
        /// </summary>
        /// <param name="canvasLink">The canvas link.</param>
        /// <param name="modelObject">The model object.</param>
        void RemoveAssociation(ICanvasLink canvasLink, object modelObject);

        /// <summary>
        /// Removes a mapping with the given canvas node.
        /// </summary>
        /// <param name="canvasNode">The canvas node.</param>
        /// <param name="modelObject">The model object.</param>
        void RemoveAssociation(ICanvasNode canvasNode, object modelObject);

        /// <summary>
        /// Removes a mapping with the given canvas port.
        /// </summary>
        /// <param name="canvasPort">The canvas port.</param>
        /// <param name="modelObject">The model object.</param>
        void RemoveAssociation(ICanvasPort canvasPort, object modelObject);

        /// <summary>
        /// Removes a mapping with the given canvas inspection point.
        /// </summary>
        /// <param name="canvasInspectionPoint">The canvas port.</param>
        /// <param name="modelObject">The model object.</param>
        void RemoveAssociation(ICanvasInspectionPoint canvasInspectionPoint, object modelObject);

        /// <summary>
        /// Clears all mapping.
        /// </summary>
        void Clear();
    }
}

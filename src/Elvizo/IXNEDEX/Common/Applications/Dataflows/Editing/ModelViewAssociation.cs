/*
 * Keeps a two-way map between canvas objects and the dataflow objects they show. Every add writes
 * both dictionaries and every remove clears both keys, so a lookup works from either side. All the
 * typed AddAssociation and RemoveAssociation overloads go through the same two private helpers.
 * The lookups and checks answer null or false for a null argument rather than pass it to a
 * dictionary.
 */
using System.Collections.Generic;
using Elvizo.IXNEDEX.Common.Applications.Editing;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing
{
    /// <summary>Which canvas object shows which object of the dataflow, both ways.</summary>
    public class ModelViewAssociation : IModelViewAssociation
    {
        /// <summary>
        /// Keyed by canvas object. The mirror below is keyed by model object, so model objects are
        /// compared by their own Equals and GetHashCode.
        /// </summary>
        private readonly Dictionary<ICanvasObject, object> models = new Dictionary<ICanvasObject, object>();
        private readonly Dictionary<object, ICanvasObject> views = new Dictionary<object, ICanvasObject>();

        /// <summary>
        /// Indexer assignment overwrites a key already present instead of throwing, so adding
        /// either side again replaces that side's entry. A null model throws from the views
        /// indexer.
        /// </summary>
        private void Add(ICanvasObject canvasObject, object modelObject)
        {
            models[canvasObject] = modelObject;
            views[modelObject] = canvasObject;
        }

        /// <summary>
        /// Each key is removed on its own, whether or not the two were paired; a key that is not
        /// present is ignored.
        /// </summary>
        private void Remove(ICanvasObject canvasObject, object modelObject)
        {
            models.Remove(canvasObject);
            views.Remove(modelObject);
        }

        public void AddAssociation(ICanvasLink canvasLink, object modelObject) { Add(canvasLink, modelObject); }

        public void AddAssociation(ICanvasNode canvasNode, object modelObject) { Add(canvasNode, modelObject); }

        public void AddAssociation(ICanvasPort canvasPort, object modelObject) { Add(canvasPort, modelObject); }

        public void AddAssociation(ICanvasInspectionPoint canvasInspectionPoint, object modelObject) { Add(canvasInspectionPoint, modelObject); }

        public ICanvasObject GetAssociatedCanvasObject(object modelObject)
        {
            ICanvasObject canvasObject;
            // The null check comes first because Dictionary.TryGetValue throws on a null key;
            // IsAssociated... below guards for the same reason.
            return modelObject != null && views.TryGetValue(modelObject, out canvasObject) ? canvasObject : null;
        }

        public object GetAssociatedModelObject(ICanvasObject canvasObject)
        {
            object modelObject;
            return canvasObject != null && models.TryGetValue(canvasObject, out modelObject) ? modelObject : null;
        }

        public bool IsAssociatedCanvasObject(ICanvasObject canvasObject) { return canvasObject != null && models.ContainsKey(canvasObject); }

        public bool IsAssociatedModelObject(object modelObject) { return modelObject != null && views.ContainsKey(modelObject); }

        public void RemoveAssociation(ICanvasLink canvasLink, object modelObject) { Remove(canvasLink, modelObject); }

        public void RemoveAssociation(ICanvasNode canvasNode, object modelObject) { Remove(canvasNode, modelObject); }

        public void RemoveAssociation(ICanvasPort canvasPort, object modelObject) { Remove(canvasPort, modelObject); }

        public void RemoveAssociation(ICanvasInspectionPoint canvasInspectionPoint, object modelObject) { Remove(canvasInspectionPoint, modelObject); }

        public void Clear()
        {
            models.Clear();
            views.Clear();
        }
    }
}

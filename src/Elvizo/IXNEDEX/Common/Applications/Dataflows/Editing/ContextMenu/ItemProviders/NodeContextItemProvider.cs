/*
 * Builds the context-menu entries for a single dataflow node or for a canvas selection of several
 * objects. CanGet decides whether an object is handled here. GetActionItems then wraps the object
 * in a NodeContextActions, whose handlers the menu entries call. A read-only canvas drops the
 * entries that change the flow, and reports are left to their own provider.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.Clipboard;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.ContextMenu.Actions;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Dataflows;
using Elvizo.IXNEDEX.Dataflows.Reports;
using Elvizo.IXNEDEX.Dataflows.Stages;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.ContextMenu.ItemProviders
{
    /// <summary>
    /// The menu of a stage or built-in input or output (options, copy, delete) and of a selection
    /// of several canvas objects (copy, group the stages into an embedded flow).
    /// </summary>
    public class NodeContextItemProvider : IDataflowContextItemProvider
    {
        public IEventMediator EventMediator { get; set; }

        public StageClipboardHelper ClipboardHelper { get; set; }

        public bool CanGet(object o, DataflowController controller)
        {
            // A report is an AbstractDataflowNode too, so it is excluded explicitly; any canvas
            // selection array is accepted here, even one without stages.
            return (o is AbstractDataflowNode && !(o is Report)) || o is ICanvasObject[];
        }

        public ICollection GetActionItems(object o, DataflowController controller)
        {
            bool readOnly = controller.Canvas.IsReadOnly;
            List<ActionItem> items = new List<ActionItem>();
            AbstractDataflowNode node = o as AbstractDataflowNode;
            if (node != null)
            {
                // CanvasNode is the canvas object drawn for this model node, found through the
                // controller's model-view association; it is null if that object isn't a
                // CanvasNode.
                NodeContextActions actions = new NodeContextActions(node)
                {
                    EventMediator = EventMediator,
                    ClipboardHelper = ClipboardHelper,
                    CanvasNode = controller.ModelViewAssociation.GetAssociatedCanvasObject(node) as CanvasNode
                };
                items.Add(ContextItems.Item("Node.Options", "Options...", "edit.png", actions.OnNodeOptions));
                // Only stages get Copy; other nodes get Options and, on a writable canvas, Delete.
                if (node is Stage)
                {
                    items.Add(ContextItems.Item("Node.Copy", "Copy", "copy.png", actions.OnCopyStage));
                }
                if (!readOnly)
                {
                    items.Add(ContextItems.Item("Node.Delete", "Delete", "environment_delete.png", actions.OnDeleteStage));
                }
                return items;
            }

            ICanvasObject[] selection = (ICanvasObject[])o;
            // Both tables are keyed by canvas object ID, so a repeated object just overwrites its
            // entry. A node whose model isn't a Stage, or a link whose model isn't a Channel, is
            // left out.
            Hashtable nodesToStages = new Hashtable();
            Hashtable linksToChannels = new Hashtable();
            foreach (ICanvasObject canvasObject in selection)
            {
                object model = controller.ModelViewAssociation.GetAssociatedModelObject(canvasObject);
                if (canvasObject is ICanvasNode && model is Stage)
                {
                    nodesToStages[canvasObject.ID] = model;
                }
                else if (canvasObject is ICanvasLink && model is Channel)
                {
                    linksToChannels[canvasObject.ID] = model;
                }
            }
            // A selection holding links or other objects but no stage yields an empty list, not
            // Copy or Embed entries.
            if (nodesToStages.Count == 0)
            {
                return items;
            }
            NodeContextActions selectionActions = new NodeContextActions
            {
                EventMediator = EventMediator,
                ClipboardHelper = ClipboardHelper,
                CanvasObjects = selection,
                NodesToStages = nodesToStages,
                NodesToChannels = linksToChannels,
                CanvasId = controller.Canvas.ID,
                FlowId = controller.FlowID
            };
            items.Add(ContextItems.Item("Selection.Copy", "Copy", "copy.png", selectionActions.OnCopyItems));
            // Copy is offered even on a read-only canvas; grouping into an embedded flow is
            // offered only when the canvas is writable.
            if (!readOnly)
            {
                items.Add(ContextItems.Item("Selection.Embed", "Group Stages into Embedded Flow", "component.png", selectionActions.OnNewEmbeddedFlow));
            }
            return items;
        }
    }
}

/*
 * Builds the context menu for a channel or an inspection point on the dataflow canvas. CanGet
 * accepts both kinds of object, and GetActionItems branches on the type: an inspection point gets
 * only Delete, and a channel gets Edit plus, on an editable canvas, Add Inspection Point and
 * Delete.
 */
using System.Collections;
using System.Collections.Generic;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.ContextMenu.Actions;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.InspectionPoint;
using Elvizo.IXNEDEX.Dataflows;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.ContextMenu.ItemProviders
{
    /// <summary>The menu of a channel (edit, add an inspection point, delete) and of an inspection point (delete).</summary>
    public class ChannelContextItemProvider : IDataflowContextItemProvider
    {
        public IEventMediator EventMediator { get; set; }

        public bool CanGet(object o, DataflowController controller)
        {
            return o is Channel || o is InspectionPoint;
        }

        public ICollection GetActionItems(object o, DataflowController controller)
        {
            // The controller's canvas must be present here, because it decides whether the entries
            // that change the dataflow are offered.
            bool readOnly = controller.Canvas.IsReadOnly;
            List<ActionItem> items = new List<ActionItem>();
            InspectionPoint point = o as InspectionPoint;
            // An inspection point is handled first and returns on its own; on a read-only canvas
            // its list is empty.
            if (point != null)
            {
                InspectionPointContextActions pointActions = new InspectionPointContextActions(point) { EventMediator = EventMediator };
                if (!readOnly)
                {
                    items.Add(ContextItems.Item("InspectionPoint.Delete", "Delete Inspection Point", "environment_delete.png", pointActions.OnDeleteInspectionPoint));
                }
                return items;
            }
            ChannelContextActions actions = new ChannelContextActions((Channel)o) { EventMediator = EventMediator };
            // Edit is offered even on a read-only canvas; only adding and deleting depend on it
            // being editable.
            items.Add(ContextItems.Item("Channel.Edit", "Edit Channel...", "edit.png", actions.OnEditChannel));
            if (!readOnly)
            {
                items.Add(ContextItems.Item("Channel.AddInspectionPoint", "Add Inspection Point", "table_view.png", actions.OnAddInspectionPoint));
                items.Add(ContextItems.Item("Channel.Delete", "Delete Channel", "environment_delete.png", actions.OnDeleteChannel));
            }
            return items;
        }
    }
}

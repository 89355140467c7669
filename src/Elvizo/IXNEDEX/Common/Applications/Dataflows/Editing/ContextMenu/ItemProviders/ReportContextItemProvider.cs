/*
 * Supplies a report's context menu through a ReportContextActions built around the report: Options
 * always, Delete only when the canvas is writable.
 */
using System.Collections;
using System.Collections.Generic;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.ContextMenu.Actions;
using Elvizo.IXNEDEX.Dataflows.Reports;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.ContextMenu.ItemProviders
{
    /// <summary>The menu of a report: options, delete.</summary>
    public class ReportContextItemProvider : IDataflowContextItemProvider
    {
        public IEventMediator EventMediator { get; set; }

        public bool CanGet(object o, DataflowController controller)
        {
            return o is Report;
        }

        public ICollection GetActionItems(object o, DataflowController controller)
        {
            // The direct cast relies on CanGet having accepted only Reports.
            ReportContextActions actions = new ReportContextActions((Report)o) { EventMediator = EventMediator };
            List<ActionItem> items = new List<ActionItem> { ContextItems.Item("Report.Options", "Options...", "edit.png", actions.OnNodeOptions) };
            // On a read-only canvas the menu keeps Options alone.
            if (!controller.Canvas.IsReadOnly)
            {
                items.Add(ContextItems.Item("Report.Delete", "Delete", "environment_delete.png", actions.OnDeleteReport));
            }
            return items;
        }
    }
}

/*
 * Adds the entries particular to stages that contain a flow: an embedded flow's stage, or a stage
 * whose metadata marks it as a subflow. A StageContextActions built with the stage and the
 * controller handles each entry.
 */
using System.Collections;
using System.Collections.Generic;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.ContextMenu.Actions;
using Elvizo.IXNEDEX.Dataflows.Stages;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.ContextMenu.ItemProviders
{
    /// <summary>The entries of a user service's stage (open its dataflow) and of an embedded flow's stage (open, ungroup).</summary>
    public class StageContextItemProvider : IDataflowContextItemProvider
    {
        public IEventMediator EventMediator { get; set; }

        public bool CanGet(object o, DataflowController controller)
        {
            Stage stage = o as Stage;
            // The null check on StageMetadata means a stage without metadata is accepted only when
            // it is an embedded flow, and it doesn't throw.
            return stage != null && (stage.IsEmbeddedFlow || (stage.StageMetadata != null && stage.StageMetadata.IsSubflow));
        }

        public ICollection GetActionItems(object o, DataflowController controller)
        {
            Stage stage = (Stage)o;
            StageContextActions actions = new StageContextActions(stage) { EventMediator = EventMediator, Controller = controller };
            List<ActionItem> items = new List<ActionItem>();
            // The embedded case is tested first, so a stage that is both embedded and marked as a
            // subflow gets the embedded entries. Ungrouping changes the holding flow, so it is
            // left out on a read-only canvas.
            if (stage.IsEmbeddedFlow)
            {
                items.Add(ContextItems.Item("Stage.OpenEmbeddedFlow", "Open Embedded Flow", "component.png", actions.OnOpenEmbeddedflow));
                if (!controller.Canvas.IsReadOnly)
                {
                    items.Add(ContextItems.Item("Stage.UngroupEmbeddedFlow", "Ungroup Embedded Flow", "window_split_hor.png", actions.OnUngroupEmbeddedflow));
                }
            }
            else
            {
                items.Add(ContextItems.Item("Stage.OpenSubflow", "Open Dataflow", "document.png", actions.OnOpenSubflow));
            }
            return items;
        }
    }
}

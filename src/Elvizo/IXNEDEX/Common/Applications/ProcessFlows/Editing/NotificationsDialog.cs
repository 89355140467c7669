/*
 * Builds the possible notifications for a process flow and shows them as a checked list in an
 * OK/Cancel dialog. On OK it writes the checked ones back to the metadata as
 * NotificationDefinition ids. Cancel leaves the metadata as it was and returns false.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Notifications;
using Elvizo.IXNEDEX.ProcessFlows;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Common.Applications.ProcessFlows.Editing
{
    /// <summary>
    /// The notifications of a process flow, chosen from the process-flow events (and, for the
    /// completed event, its outcomes) in a checked list; each chosen one is kept by its id.
    /// </summary>
    internal static class NotificationsDialog
    {
        /// <returns>Whether the user changed the flow's notifications.</returns>
        public static bool Edit(CommonEditorDialogFactory dialogs, ProcessFlowMetadata metadata)
        {
            // Each choice pairs the id stored in the metadata with the label shown. An event with
            // no filters gives one choice keyed by its name. An event with filters gives only one
            // choice per filter, keyed "name: expression".
            var choices = new List<KeyValuePair<string, string>>();
            foreach (NotificationEvent notificationEvent in new ProcessFlowNotificationUIListProvider().NotificationEvents)
            {
                if (notificationEvent.Filters.Length == 0)
                {
                    choices.Add(new KeyValuePair<string, string>(notificationEvent.Name, notificationEvent.Label));
                }
                foreach (NotificationEventFilter filter in notificationEvent.Filters)
                {
                    choices.Add(new KeyValuePair<string, string>(notificationEvent.Name + ": " + filter.GetExpression(), notificationEvent.Label + ": " + filter.Label));
                }
            }
            // A null Notifications array counts as none chosen.
            var chosen = new HashSet<string>((metadata.Notifications ?? new NotificationDefinition[0]).Select(n => n.id));
            var list = new CheckedListBox { CheckOnClick = true, Width = 360, Height = 120 };
            foreach (KeyValuePair<string, string> choice in choices)
            {
                // Items are added in the same order as the choices, so item i of the list is
                // choice i; the reading of checked items below relies on that.
                list.Items.Add(choice.Value, chosen.Contains(choice.Key));
            }
            using (CommonEditorDialog dialog = dialogs.CreateCommonEditorDialog(list, "Notifications", EditorButtons.OKCancel))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
            }
            NotificationDefinition[] notifications = choices.Where((c, i) => list.GetItemChecked(i)).Select(c => new NotificationDefinition { id = c.Key }).ToArray();
            // Old ids are taken in choice order and only where they match a choice, so their order
            // in the metadata plays no part. An old id that matches no choice is left out of the
            // comparison, and the list written back holds checked choices only.
            bool changed = !notifications.Select(n => n.id).SequenceEqual(choices.Select(c => c.Key).Where(chosen.Contains));
            metadata.Notifications = notifications;
            return changed;
        }
    }
}

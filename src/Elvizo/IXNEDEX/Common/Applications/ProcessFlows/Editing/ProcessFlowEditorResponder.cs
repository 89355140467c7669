/*
 * Runs one designer action when its tool is clicked: the command string fixed at construction
 * decides whether the editor starts a new flow or edits its notifications, and any other string
 * makes the click do nothing.
 */
using Elvizo.IXNEDEX.ApplicationShell.Tools;

namespace Elvizo.IXNEDEX.Common.Applications.ProcessFlows.Editing
{
    /// <summary>A File-menu command of the process-flow designer: New or Notifications.</summary>
    public class ProcessFlowEditorResponder : NullToolResponder
    {
        private readonly ProcessFlowEditor editor;
        private readonly string command;

        public ProcessFlowEditorResponder(ProcessFlowEditor editor, string command)
        {
            this.editor = editor;
            this.command = command;
        }

        public override void OnClick(object sender)
        {
            // Matching is exact and case-sensitive, so a command such as "new" matches neither
            // case.
            switch (command)
            {
                case "New":
                    editor.New();
                    break;
                case "Notifications":
                    editor.EditNotifications();
                    break;
            }
        }
    }
}

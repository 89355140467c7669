using System.Linq;
using System.Windows.Forms;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.ApplicationShell.Tools;
using Elvizo.IXNEDEX.Common.Applications.ProcessFlows.Editing;
using Elvizo.IXNEDEX.SAL;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing
{
    /// <summary>
    /// A File-menu command on flows of both kinds: New Dataflow, Open (the server's process
    /// flows and dataflows in one list), Save and Close (of the active flow window).
    /// </summary>
    public class FlowCommandResponder : NullToolResponder
    {
        private const string ProcessFlowPrefix = "Process flow: ";
        private const string DataflowPrefix = "Dataflow: ";
        private readonly ProcessFlowEditor processFlowEditor;
        private readonly DataflowEditor dataflowEditor;
        private readonly string command;

        public FlowCommandResponder(ProcessFlowEditor processFlowEditor, DataflowEditor dataflowEditor, string command)
        {
            this.processFlowEditor = processFlowEditor;
            this.dataflowEditor = dataflowEditor;
            this.command = command;
        }

        public override void OnClick(object sender)
        {
            switch (command)
            {
                case "NewDataflow":
                    dataflowEditor.New();
                    break;
                case "Open":
                    Open();
                    break;
                case "Save":
                    if (!processFlowEditor.Save())
                    {
                        dataflowEditor.Save();
                    }
                    break;
                case "Close":
                    if (!processFlowEditor.Close())
                    {
                        dataflowEditor.Close();
                    }
                    break;
            }
        }

        private void Open()
        {
            var list = new ListBox { Width = 320, Height = 200 };
            list.Items.AddRange(ServiceFacade.Instance.ProcessflowService.GetProcessFlowIDs().Select(id => ProcessFlowPrefix + id)
                .Concat(ServiceFacade.Instance.DataFlowService.GetDataflowIDs().Select(id => DataflowPrefix + id)).ToArray<object>());
            using (CommonEditorDialog dialog = dataflowEditor.CommonEditorDialogFactory.CreateCommonEditorDialog(list, "Open", EditorButtons.OKCancel))
            {
                if (dialog.ShowDialog() != DialogResult.OK || list.SelectedItem == null)
                {
                    return;
                }
            }
            string chosen = (string)list.SelectedItem;
            if (chosen.StartsWith(ProcessFlowPrefix))
            {
                processFlowEditor.Open(chosen.Substring(ProcessFlowPrefix.Length));
            }
            else
            {
                dataflowEditor.Open(chosen.Substring(DataflowPrefix.Length));
            }
        }
    }
}

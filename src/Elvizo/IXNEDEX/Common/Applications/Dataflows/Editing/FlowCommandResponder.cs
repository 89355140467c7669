/*
 * Carries out one shell command, fixed at construction, for whichever flow window is active.
 * OnClick dispatches on the command string. Save and Close try the process flow editor first and
 * fall back to the dataflow editor. Inspect and Properties are raised as events for
 * DataflowEditor's subscriptions, while Run, Validate and Export act on the active window's
 * EditingContext. Open and Import reach the server through ServiceFacade and open each flow in the
 * editor of its kind.
 */
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Events;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Common.Applications.Analysis.Interfaces;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.ApplicationShell.Tools;
using Elvizo.IXNEDEX.CM;
using Elvizo.IXNEDEX.Common.Applications.Editing;
using Elvizo.IXNEDEX.Common.Applications.Editing.Events;
using Elvizo.IXNEDEX.Common.Applications.Editing.Flows;
using Elvizo.IXNEDEX.Common.Applications.ProcessFlows.Editing;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;
using MessageBox = Elvizo.IXNEDEX.CM.MessageBox;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing
{
    /// <summary>
    /// A File-menu command on flows of both kinds: New Dataflow, Open (the server's process
    /// flows and dataflows in one list), Save, Close, Validate, Run, Properties and Export (of the
    /// active flow window) and Import (flow files into the server, then opened).
    /// </summary>
    public class FlowCommandResponder : NullToolResponder
    {
        /// <summary>
        /// The prefixes label each entry of the Open list with its flow kind, and Open strips them
        /// again to get the ID.
        /// </summary>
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

        /// <summary>Told of each job that Run submits, so that the open analysis tools learn of its end.</summary>
        public IAnalysisToolController AnalysisToolController { get; set; }

        public override void OnClick(object sender)
        {
            // A command string not listed here does nothing.
            switch (command)
            {
                case "NewDataflow":
                    dataflowEditor.New();
                    break;
                case "Open":
                    Open();
                    break;
                case "Save":
                    // The dataflow editor is called only when the process flow editor's call
                    // returns false.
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
                case "Validate":
                    if (ActiveContext != null)
                    {
                        // Validation runs on the active flow of either kind; with no flow window
                        // active, nothing happens.
                        ActiveContext.Validate(true);
                    }
                    break;
                case "Run":
                    Run();
                    break;
                case "Inspect":
                    // Inspection and properties go out as events, which DataflowEditor acts on
                    // only while a dataflow window is active.
                    dataflowEditor.EventMediator.FireEvent(new RunInspectCurrentJobEvent());
                    break;
                case "TypeConversion":
                    dataflowEditor.EditTypeConversionOptions();
                    break;
                case "Properties":
                    dataflowEditor.EventMediator.FireEvent(new ViewFlowPropertiesEvent());
                    break;
                case "Export":
                    Export();
                    break;
                case "Import":
                    Import();
                    break;
            }
        }

        /// <summary>The context of the active flow window of either kind; null when none is active.</summary>
        private EditingContext ActiveContext
        {
            get
            {
                // Each kind of window is tested for its own form type, since the two expose
                // different context types under the same Context name.
                Form active = FlowWindows.Active(dataflowEditor.WindowManager.ParentForm);
                if (active is DataflowEditorForm)
                {
                    return ((DataflowEditorForm)active).Context;
                }
                return active is ProcessFlowEditorForm ? ((ProcessFlowEditorForm)active).Context : null;
            }
        }

        /// <summary>Runs the active flow; a run shows its job's ID and record.</summary>
        private void Run()
        {
            EditingContext context = ActiveContext;
            // Both a missing context and a null result from Run show nothing, as does a failed
            // run. On success the analysis tool controller, when set, learns the execution ID
            // before the job is fetched for the message.
            RunResults results = context == null ? null : context.Run();
            if (results != null && results.Success)
            {
                AnalysisToolController?.OnJobSubmitted(results.ExecutionID);
                MessageBox.Show(Describe(results.ExecutionID, ServiceFacade.Instance.JobService.GetJob(results.ExecutionID)), "Run", MessageButtons.OK, MessageIcon.Information);
            }
        }

        /// <summary>The job's ID, status and counts of records, a failure's message and each activity's status.</summary>
        public static string Describe(string jobId, Job job)
        {
            var text = new StringBuilder();
            text.AppendFormat("Job {0}", jobId);
            // Without a job record only "Job <id>" is returned. Given ID J7, name Load, status
            // Done, 10 processed, 9 succeeded and 1 failed, the text begins "Job J7 (Load) Done."
            // followed on the next line by "Processed: 10, succeeded: 9, failed: 1."
            if (job != null)
            {
                text.AppendFormat(" ({0}) {1}.", job.Name, job.Status).AppendLine();
                text.AppendFormat("Processed: {0}, succeeded: {1}, failed: {2}.", job.Processed, job.Succeeded, job.Failed);
                if (!string.IsNullOrEmpty(job.Message))
                {
                    text.AppendLine().Append(job.Message);
                }
                // Each activity adds a line with its name and status; a null Activities array
                // counts as none.
                foreach (JobActivity activity in job.Activities ?? new JobActivity[0])
                {
                    text.AppendLine().AppendFormat("{0}: {1}", activity.Name, activity.Status);
                }
            }
            return text.ToString();
        }

        /// <summary>Exports the active flow as the server stores it; a flow not yet saved is not stored.</summary>
        private void Export()
        {
            EditingContext context = ActiveContext;
            // A flow not yet saved has no stored copy to export, so the user is warned instead;
            // with no active window nothing happens.
            if (context != null && context.NewFlow)
            {
                MessageBox.Show("Save the flow before exporting it.", "Export", MessageButtons.OK, MessageIcon.Warning);
            }
            else if (context != null)
            {
                context.Export();
            }
        }

        /// <summary>Imports the flow files the user chooses and opens their flows.</summary>
        private void Import()
        {
            // The import runs with the Dataflow flow type, yet each imported flow opens in the
            // editor matching its own FlowType.
            foreach (FlowInfo flow in new FlowFileImportExport(FlowTypes.Flow.Dataflow) { EventMediator = dataflowEditor.EventMediator }.Import())
            {
                if (flow.FlowType == FlowTypes.Flow.ProcessFlow)
                {
                    processFlowEditor.Open(flow.FlowId);
                }
                else
                {
                    dataflowEditor.Open(flow.FlowId);
                }
            }
        }

        private void Open()
        {
            var list = new ListBox { Width = 320, Height = 200 };
            // Process flow IDs are listed first, then dataflow IDs, each with its prefix, so equal
            // IDs of the two kinds stay apart.
            list.Items.AddRange(ServiceFacade.Instance.ProcessflowService.GetProcessFlowIDs().Select(id => ProcessFlowPrefix + id)
                .Concat(ServiceFacade.Instance.DataFlowService.GetDataflowIDs().Select(id => DataflowPrefix + id)).ToArray<object>());
            using (CommonEditorDialog dialog = dataflowEditor.CommonEditorDialogFactory.CreateCommonEditorDialog(list, "Open", EditorButtons.OKCancel))
            {
                // Cancel, or OK with nothing selected, ends without opening anything.
                if (dialog.ShowDialog() != DialogResult.OK || list.SelectedItem == null)
                {
                    return;
                }
            }
            string chosen = (string)list.SelectedItem;
            // The prefix picks the editor, and cutting its length leaves the ID, so "Dataflow:
            // Orders" opens Orders.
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

using Elvizo.IXNEDEX.SAL;

namespace Elvizo.IXNEDEX.Common.Applications.Execution.History
{
    /// <summary>
    /// The "Process Flow History" analysis tool (Spring id "ProcessFlowHistory"): the server's
    /// runs of process flows, newest first, with who started them, their state and times, and the
    /// selected run's activities below, each with its state and comment. It takes no resource bundles.
    /// </summary>
    public class ProcessFlowHistoryTool : HistoryTool
    {
        private readonly ProcessFlowData processFlowData;

        public ProcessFlowHistoryTool() : this(new ProcessFlowData())
        {
        }

        private ProcessFlowHistoryTool(ProcessFlowData processFlowData)
            : base("Process Flow History", "ProcessFlowHistory", "Process_Flow_History.html", processFlowData.InstanceData.Relations["ProcessFlowStatus_ActivityStatus"])
        {
            this.processFlowData = processFlowData;
        }

        public override string[] ResourceTypes
        {
            get { return new string[0]; }
        }

        protected override void LoadRows()
        {
            processFlowData.Load(ServiceFacade.Instance.JobService.GetProcessFlowStatus());
        }
    }
}

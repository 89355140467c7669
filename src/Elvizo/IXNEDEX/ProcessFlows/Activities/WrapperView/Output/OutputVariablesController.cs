/*
 * Output-side variables controller that creates OutputActivityVariable instances and reports
 * Output as its default name. It allows adding variables only when the wrapper model's metadata
 * sets DynamicOutputs, and it offers the same job and browse actions as inputs plus a
 * temporary-file choice.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Services;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Targets;
using Elvizo.IXNEDEX.Controls.FileBrowser;
using Elvizo.IXNEDEX.Managers.Naming;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI;
using Elvizo.IXNEDEX.SAL;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Output
{
    using Properties;
    using Log = log4net;

    public class OutputVariablesController : AbstractVariablesController
    {
        private static readonly Log.ILog log = Log.LogManager.GetLogger(typeof(OutputVariablesController));

        #region Constants

        private const string DEFAULT_OUTPUT_NAME = "Output";

        #endregion

        public OutputVariablesController(INamingManager manager, INameSynchronizer synchronizer)
            : base(manager, synchronizer)
        {
            log.Debug("Constructed");
        }

        /// <summary>
        /// Actions come in this order: base job actions, the file-server browse, then a
        /// server-managed temporary file. Unlike the input controller, there is no upstream
        /// reference.
        /// </summary>
        public override List<VariableChoiceAction> GetFileActions(IActivityVariable activityVariable)
        {
            List<VariableChoiceAction> actions = new List<VariableChoiceAction>();
            CheckJobActions(actions);
            VariableChoiceAction browserAction = VariableChoiceActionHelper.CreateBrowseServerAction(BrowseFileServers);
            actions.Add(browserAction);
            VariableChoiceAction tempFileAction = VariableChoiceActionHelper.CreateTempFileAction();
            actions.Add(tempFileAction);
            return actions;
        }

        protected override IActivityVariable CreateActivityVariable()
        {
            return new OutputActivityVariable();
        }

        protected override string GetDefaultName()
        {
            return DEFAULT_OUTPUT_NAME;
        }

        public override bool AllowAdd
        {
            get
            {
                return activityWrapperModel.Metadata.DynamicOutputs;
            }
        }

    }
}

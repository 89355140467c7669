/*
 * Input-side variables controller that supplies the actions offered for choosing a variable's
 * file, creates InputActivityVariable instances and reports Input as its default name. Besides the
 * base job actions and the file-server browse, it can offer a reference to a variable of an
 * upstream activity. That variable is chosen in a modal dialog whose OK press is cancelled until a
 * variable is selected. Whether inputs may be added comes from the wrapper model's metadata.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Services;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Targets;
using Elvizo.IXNEDEX.Controls.FileBrowser;
using Elvizo.IXNEDEX.Managers.Naming;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Browser;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Input
{
    using Properties;
    using Log = log4net;

    public class InputVariablesController : AbstractVariablesController
    {
        private static readonly Log.ILog log = Log.LogManager.GetLogger(typeof(InputVariablesController));

        #region Constants

        private const string DEFAULT_INPUT_NAME = "Input";
        private const string BROWSE_UPSTREAM_ACTIVITIES = "Browse Upstream Activities";
        private const string SELECT_VARIABLE_TEXT = "You must select a variable from the available upstream activities.";
        private const string SELECT_VARIABLE_CAPTION = "Select Variable";
        private const string NO_ACTIVITY = "There are no upstream activities to select from.";

        #endregion

        /// <summary>
        /// Holds the browser from the most recent upstream dialog so OnDialogButtonClick can read
        /// its selection; Dispose releases it.
        /// </summary>
        private ActivityBrowserControl browserControl;
        #region Constructor
        
        public InputVariablesController(INamingManager manager, INameSynchronizer synchronizer)
            : base(manager, synchronizer)
        {
            log.Debug("Constructed");
        }
        #endregion

        /// <summary>
        /// Actions come in this order: base job actions from CheckJobActions, the server browse,
        /// then the upstream reference, which is added only when both activityBrowser and
        /// editorDialogFactory are set.
        /// </summary>
        public override List<VariableChoiceAction> GetFileActions(IActivityVariable activityVariable)
        {
            List<VariableChoiceAction> actions = new List<VariableChoiceAction>();
            CheckJobActions(actions);
            VariableChoiceAction browserAction = VariableChoiceActionHelper.CreateBrowseServerAction(BrowseFileServers);
            actions.Add(browserAction);
            if (activityBrowser != null && editorDialogFactory != null)
            {
                VariableChoiceAction refUpstreamAction =
                    new VariableChoiceAction(Resources.ReferenceUpstreamFile, OnReferenceUpstreamActivityVariable);
                actions.Add(refUpstreamAction);
            }
            return actions;
        }

        // Reference upstream activity
        private IVariableTarget OnReferenceUpstreamActivityVariable(bool browseFileServer)
        {
            IVariableTarget result = null;
            // With no upstream activities, a message box is shown instead and null is returned.
            if (activityBrowser.BrowseUpstreamActivities().Count > 0)
            {
                browserControl = new ActivityBrowserControl();
                browserControl.ActivityBrowser = activityBrowser;
                ICommonEditorDialog dialog = 
                    editorDialogFactory.CreateEditorDialog(browserControl, 
                    BROWSE_UPSTREAM_ACTIVITIES, 
                    EditorButtons.OkCancel);
                // The handler is attached only for the dialog's lifetime and detached before the
                // dialog is disposed.
                dialog.ButtonClicked += new CommonEditorEventHandler(OnDialogButtonClick);
                if (dialog.ShowDialog() == EditorResult.OK)
                {
                    // Only an OK result yields a target, and Cancel returns null. The click
                    // handler sets Cancel on an OK press with no selection, so this branch expects
                    // SelectedVariable to be set.
                    result = new UpstreamReferenceTarget(browserControl.SelectedVariable);
                }
                dialog.ButtonClicked -= new CommonEditorEventHandler(OnDialogButtonClick);
                dialog.Dispose();
            }
            else
            {
                MessageBox.Show(NO_ACTIVITY, DEFAULT_INPUT_NAME, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            return result;
        }

        private void OnDialogButtonClick(object sender, CommonEditorEventArg e)
        {
            // Sets Cancel on the event and shows an error when OK is pressed with nothing
            // selected; Cancel presses pass through untouched.
            if (e.ButtonClicked == EditorResult.OK && browserControl.SelectedVariable == null)
            {
                e.Cancel = true;
                MessageBox.Show(SELECT_VARIABLE_TEXT, SELECT_VARIABLE_CAPTION,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        protected override IActivityVariable CreateActivityVariable()
        {
            return new InputActivityVariable();
        }

        protected override string GetDefaultName()
        {
            return DEFAULT_INPUT_NAME;
        }

        /// <summary>
        /// Adding inputs is allowed only when the wrapper model's metadata declares DynamicInputs.
        /// </summary>
        public override bool AllowAdd
        {
            get
            {
                return activityWrapperModel.Metadata.DynamicInputs;
            }
        }

        /// <summary>
        /// Disposes the retained browser control before the base class cleanup.
        /// </summary>
        public override void Dispose()
        {
            if (browserControl != null)
            {
                browserControl.Dispose();
                browserControl = null;
            }
            base.Dispose();
        }

    }
}

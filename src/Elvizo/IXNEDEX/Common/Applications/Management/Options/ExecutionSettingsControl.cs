/*
 * Edits the execution timeout and stores it under a fixed settings key; the editor shows whole
 * seconds, while the property and the stored value are in milliseconds.
 */
using System.Windows.Forms;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;

namespace Elvizo.IXNEDEX.Common.Applications.Management.Options
{
    public partial class ExecutionSettingsControl : UserControl, IToolOptions
    {
        private const string ExecutionTimeoutString = "EXECUTION_TIMEOUT";

        public ExecutionSettingsControl()
        {
            InitializeComponent();

            Text = Properties.Resources.TitleString;
        }

        /// <summary>
        /// ExecutionTimeout property.
        /// Returns refresh time inteval value in milliseconds.
        /// </summary>
        public int ExecutionTimeout
        {
            get { return ((int) refreshIntervalNumericEditor.Value) * 1000; }
            // Integer division drops the remainder, so setting 1500 shows 1 and reads back as
            // 1000.
            set { refreshIntervalNumericEditor.Value = value/1000; }
        }

        #region Implementation of IToolOptions

        public void SaveOptions()
        {
            Settings.SaveSetting(ExecutionTimeoutString, ExecutionTimeout);
        }

        public void LoadOptions()
        {
            // With no stored value, the default of 30000 shows as 30 in the editor.
            ExecutionTimeout = Settings.LoadIntSetting(ExecutionTimeoutString, 30000);
        }

        #endregion
    }
}

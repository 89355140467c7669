/*
 * Lets the user choose between web help and local help, and stores that choice in the shared
 * Settings store under WEB_HELP. LoadOptions reads HasLocalHelp to enable or disable the local
 * option before picking which radio button to check. SaveOptions writes back only whether the web
 * option is checked.
 */
namespace Elvizo.IXNEDEX.Common.Applications.Management.Help
{
    using System.Windows.Forms;

    using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;

    public partial class ManageHelpSettingsControl : UserControl
    {
        private const string HelpSettingString = "WEB_HELP";
        private const string LocalHelpSettingString = "HasLocalHelp";

        public ManageHelpSettingsControl()
        {
            this.InitializeComponent();
        }

        #region Public Methods

        public void SaveOptions()
        {
            Settings.SaveSetting(HelpSettingString, this.webHelpRadioButton.Checked);
        }

        public void LoadOptions()
        {
            bool hasLocalHelp = Settings.LoadBoolSetting(LocalHelpSettingString, false);
            this.localHelpRadioButton.Enabled = hasLocalHelp;
            this.localHelpDescriptionLabel.Enabled = hasLocalHelp;

            bool webHelp = Settings.LoadBoolSetting(HelpSettingString, true);
            // Web help is checked unless local help exists and the saved flag is false. For
            // example, if HasLocalHelp is false and WEB_HELP is false, the web option is still
            // selected.
            if (hasLocalHelp && !webHelp)
            {
                this.localHelpRadioButton.Checked = true;
            }
            else
            {
                this.webHelpRadioButton.Checked = true;
            }
        }

        #endregion
    }
}

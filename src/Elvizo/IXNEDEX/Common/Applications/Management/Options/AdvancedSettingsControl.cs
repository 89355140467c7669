/*
 * Offers one action that deletes the locally cached descriptor files and the stored preferences,
 * then tells the user to restart. The control has nothing for the options dialog to load or save.
 * Its button is enabled only while there is something to clear, and that state is worked out again
 * after construction and after every clear attempt.
 */
using System;
using System.Windows.Forms;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.Core;
using log4net;
using Elvizo.IXNEDEX.Common.Applications.Management.Properties;

namespace Elvizo.IXNEDEX.Common.Applications.Management.Options
{
    public partial class AdvancedSettingsControl : UserControl, IToolOptions
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(AdvancedSettingsControl));
        private readonly IPreferencesRepository preferences = new PreferencesRepository();

        public AdvancedSettingsControl()
        {
            InitializeComponent();

            Text = Resources.AdvancedSettingsCaption;

            SetButtonState();
        }

        #region Implementation of IToolOptions

        /// <summary>
        /// See <see cref="IToolOptions"/>.
        /// </summary>
        public void SaveOptions()
        {
            // no op
        }

        /// <summary>
        /// See <see cref="IToolOptions"/>.
        /// </summary>
        public void LoadOptions()
        {
            // no op
        }

        #endregion

        private void SetButtonState()
        {
            var my = ApplicationPaths.DescriptorFiles;
            // The button is enabled when at least one descriptor file exists or the preferences
            // store holds anything; a null file list counts as nothing cached.
            clearCacheButton.Enabled = ((my != null && my.Length > 0) || !preferences.IsEmpty);
        }

        private void clearCacheButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Files are deleted before preferences, so if the deletion throws, ClearAll is
                // skipped and the preferences stay.
                ApplicationPaths.DeleteDescriptorFiles();
                preferences.ClearAll();
                var result = System.Windows.Forms.MessageBox.Show(Resources.RestartApplication, Resources.ClearCacheCaption,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                var result = System.Windows.Forms.MessageBox.Show(string.Format(Resources.ClearCacheError,ex.Message),
                    Resources.ClearCacheCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                log.WarnFormat(Resources.ClearCacheError, ex);
            }

            // This runs after both success and failure, so after a partial clear the button shows
            // whatever is still left.
            SetButtonState();
        }
    }

}
